using UnityEngine;

/// <summary>
/// 언어 선택 팝업. 버튼은 SupportLanguage 순서이며, 예를 누르면 고른 언어를 Main 에 저장한다.
/// 텍스트는 재시작(restartGame(true)) 때 새 언어로 다시 읽는다.
/// </summary>
public class LanguagePopControl : PopupControl
{
    public tk2dUIItem[] m_LanguageBtns;
    public tk2dUIItem m_BtnYes;
    public tk2dUIItem m_BtnNo;
    public TextMesh m_TitleText;
    public TextLabel m_MainText;

    private SupportLanguage m_SelectLanguage;

    public override void initPopUp(PopupData _popupData)
    {
        base.initPopUp(_popupData);
        m_SelectLanguage = Main.instance.supportLanguage;

        for (int i = 0; i < m_LanguageBtns.Length; i++)
            m_LanguageBtns[i].OnClickUIItem += TouchLanguageBtn;
        m_BtnYes.OnClick += TouchYesButton;
        m_BtnNo.OnClick += TouchNoButton;

        m_TitleText.text = _popupData.title;
        m_MainText.text = _popupData.subtext;
        BringIn();
    }

    void TouchLanguageBtn(tk2dUIItem _item)
    {
        m_SelectLanguage = (SupportLanguage)System.Array.IndexOf(m_LanguageBtns, _item);
    }

    public override void TouchYesButton()
    {
        Main.instance.setLanguage(m_SelectLanguage);
        base.TouchYesButton();
    }
}
