using UnityEngine;

/// <summary>
/// 팝업의 기본 클래스. PopUpManager 가 만들고 popupID 를 넣은 뒤 initPopUp 을 부른다.
/// 결과는 한 번만 보내고, 팝업을 닫은 다음 여는 쪽의 PopupResultDelegate 로 전달한다.
/// </summary>
public class PopupControl : MonoBehaviour
{
    protected PopupData m_pPopupData = null;

    protected bool m_bInit = false;

    private PopUpUI m_PopupID = PopUpUI.None;

    private bool m_bSendResult = false;

    public PopUpUI popupID
    {
        get { return m_PopupID; }
        set { m_PopupID = value; }
    }

    public virtual void initPopUp(PopupData _popupData)
    {
        m_pPopupData = _popupData;
    }

    public virtual void BringIn()
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
    }

    /// <summary>
    /// 위에 다른 팝업이 열리면 가려둔다.
    /// </summary>
    public virtual void Dismiss()
    {
        gameObject.SetActive(false);
    }

    public virtual void Release()
    {
        PopUpManager.instance.removePopUp(this);
        Destroy(gameObject);
    }

    public virtual void TouchOkButton()
    {
        sendPopResult(PopResult.OK, null);
    }

    public virtual void TouchYesButton()
    {
        sendPopResult(PopResult.Yes, null);
    }

    public virtual void TouchNoButton()
    {
        sendPopResult(PopResult.No, null);
    }

    /// <summary>
    /// 기기 뒤로가기: 선택 팝업은 아니오, 그 밖에는 확인.
    /// </summary>
    public virtual void TouchBackButton()
    {
        if (m_pPopupData != null && m_pPopupData.type == PopupType.Choise)
            TouchNoButton();
        else
            TouchOkButton();
    }

    protected void sendPopResult(PopResult _result, object _param)
    {
        if (m_bSendResult) return;
        m_bSendResult = true;

        Release();

        if (m_pPopupData != null && m_pPopupData.del != null)
            m_pPopupData.del(_result, _param);
    }
}
