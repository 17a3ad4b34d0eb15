/*
 * Asks for a coupon code and sends it to the server on OK. On success it shows a notice and passes
 * the entered code back as the OK result.
 */
using System.Collections.Generic;
using UnityEngine;

public class CouponPopControl : PopupControl
{
    public TextMesh m_TitleText;
    public TextMesh m_MainText;
    public TextMesh m_SubText;
    public TextLabel m_InputText;
    public TextLabel m_DefaultText;

    public tk2dUIItem m_BtnOK;
    public tk2dUIItem m_BtnCancel;

    public override void initPopUp(PopupData _popupData)
    {
        base.initPopUp(_popupData);

        m_BtnOK.OnClick += TouchOkButton;
        m_BtnCancel.OnClick += TouchNoButton;

        m_TitleText.text= _popupData.title;
        m_MainText.text = _popupData.infotext;
        m_SubText.text = _popupData.subtext;

        // The input box's placeholder is replaced only when a non-empty default is given;
        // otherwise the prefab text stays.
        if ( _popupData.InputBoxDefaultText != string.Empty )
        {
            m_DefaultText.text = _popupData.InputBoxDefaultText;    
        }
    }

    public override void TouchOkButton()
    {
        // An empty entry is ignored and nothing is sent.
        if (string.IsNullOrEmpty(m_InputText.text)) return;

		NetManager.instance.SendGetCouponReward(m_InputText.text, GetCouponRewardReceive);
    }

    private void GetCouponRewardReceive(Dictionary<string, object> data)
    {
        PopUpManager.instance.addTimePopDialog(TextData.PopUpText[43]);

        // The OK result carries the code that was redeemed.
        sendPopResult(PopResult.OK, m_InputText.text);
    }
}
