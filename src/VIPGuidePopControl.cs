/*
 * Shows a VIP message from the popup's subtext, with a button that opens the VIP benefit guide and
 * then closes this popup.
 */
using UnityEngine;

public class VIPGuidePopControl : PopupControl
{
    public TextLabel m_MainText;
    public tk2dUIItem m_VIPGuideBtn;
    public tk2dUIItem m_ExitBtn;

    public override void initPopUp(PopupData _popupData)
    {
        base.initPopUp(_popupData);

        m_VIPGuideBtn.OnClick += VIPGuide;
        m_ExitBtn.OnClick += TouchNoButton;

        m_MainText.text = _popupData.subtext;
                
        BringIn();
    }

    void VIPGuide()
    {
        PopUpManager.instance.addPopDialog(PopUpUI.VIPBenefitGuide2, null);
        TouchNoButton();
    }
}
