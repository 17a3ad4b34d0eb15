/*
 * Shows a post together with its sender's info and lets the player permit or reject it. initPopUp
 * unpacks the post, the sender data and a result delegate into set_Post, which fills the texts and
 * plays a spring scale-in. Both buttons send the same server request, differing only in the last
 * argument. The reply shows a matching message, reports Yes to the delegate and closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;


public class Post_BroInviteWindow : PopupControl 
{
    private PostData m_PostData;
    private BroData m_BroData;

    public GameObject m_Window;
    public BroInfo m_BroInfo;

    public TextMesh m_TitleText;
    public TextLabel m_MainText;

    public tk2dUIItem m_PermitBtn;
    public tk2dUIItem m_RejectBtn;
    public tk2dUIItem m_BackBtn;

    public tk2dUIItem m_OutRectBtn;

    PopupResultDelegate m_Del;
    /// <summary>
    /// Set to 1 by the permit button and 0 by the reject button. It is kept in a field so
    /// InviteEventReceive can pick its message once the reply arrives.
    /// </summary>
    int flag;

    void Start()
    {
        m_PermitBtn.OnClickUIItem += InviteEvent;
        m_RejectBtn.OnClickUIItem += InviteEvent;

        m_OutRectBtn.OnClick += OutEvent;
        m_BackBtn.OnClick += OutEvent;
    }
    
    public override void initPopUp(PopupData _popupData)
    {
        base.initPopUp(_popupData);
        set_Post((PostData)m_pPopupData.popupObj, (BroData)m_pPopupData.popupObj2, m_pPopupData.del);
    }

    public void set_Post(PostData _postData, BroData _broData, PopupResultDelegate _del)
    {
        m_PostData = _postData;
        m_BroData = _broData;
        m_Del = _del;

        m_BroInfo.set_Data(m_BroData);
        m_TitleText.text = m_PostData.tableData.title;
        m_MainText.text = string.Format(TextData.BroUIText[18], m_PostData.sendName);

        AnimateScale.Do(m_Window, EZAnimation.ANIM_MODE.FromTo, DefineClass.g0_1Vector, Vector3.one,
            new EZAnimation.Interpolator(EZAnimation.spring), 0.3f, 0, null, null);
    }

    void InviteEvent(tk2dUIItem _btn)
    {
        if (_btn == m_PermitBtn)
        {
            flag = 1;
        }
        else if (_btn == m_RejectBtn)
        {
            flag = 0;
        }

        NetManager.instance.GetAddedItem(m_PostData.postIDX, m_PostData.cTime.Month, InviteEventReceive, flag);
    }

    void InviteEventReceive(Dictionary<string, object> data)
    {
        if (flag == 1)
        {
            PopUpManager.instance.addTimePopDialog(string.Format(TextData.BroUIText[19], m_PostData.sendName));

            SoundManager.instance.playFxSound(SoundIndex.Star_result);
        }
        else
        {
            PopUpManager.instance.addTimePopDialog(TextData.BroUIText[20]);
        }

        m_Del.Invoke(PopResult.Yes, null);
        OutEvent();
    }
    
    /// <summary>
    /// Releases the sender info view before the popup itself, then brings the underlying UI back
    /// in.
    /// </summary>
    void OutEvent()
    {
        m_BroInfo.Release();
        Release();
        UIManager.instance.BringIn_UI();
    }
}
