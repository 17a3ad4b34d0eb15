/*
 * Shows the player's profile window with nickname, team level and experience, max unit level, user
 * ID and portrait, plus buttons to change the nickname, portrait or frame and to close. BringIn
 * fills the texts and builds a new portrait icon each time the window opens. refreshValue redraws
 * the nickname and the portrait when user data has changed. The thumbnail list is fetched on the
 * first portrait or frame request and then reused. On close, backPopUp frees the portrait and
 * sends user info if the portrait or frame differs from the values seen at open.
 */
using UnityEngine;
using System.Collections.Generic;

public class User_InfoWindow : UIBase 
{
    private UserMain m_pUser;
    private User_IconObj m_UserIcon;
    
    public Transform m_UserIconTr;
    public TextReSize m_UserNickName;
    
    public TextMesh m_TeamLv;
    public TextMesh m_TeamExp;
    public TextMesh m_MaxUnitLv;
    public TextMesh m_TeamID;

    public tk2dUIItem m_ChangeNickNameBtn;
    public tk2dUIItem m_ChangeCharacter;
    public tk2dUIItem m_ChangeBorder;
    public tk2dUIItem m_OutBtn;
    public tk2dUIItem m_Mask;
    public GameObject m_Window;
    
    private bool m_bThumbListGet = false;
    private tk2dUIItem m_selectItem;
    private int m_nThumbnailIDX;
    private int m_nFrameIDX;
    private GameObject m_pInfoWindowObj;
    private int m_nIconID;
    private int m_nFrameID;

    //--------------------------------------------------------------------------------------
    public override void BringIn()
    {
        base.BringIn();

        // Handlers are attached only on the first BringIn, so reopening the window adds no
        // duplicate subscriptions.
        if (!m_bInit)
        {
            m_ChangeNickNameBtn.OnClick += pop_ChangeNickName;
            m_ChangeCharacter.OnClickUIItem += pop_ChangeThumbnail;
            m_ChangeBorder.OnClickUIItem += pop_ChangeThumbnail;
            m_OutBtn.OnClick += OutEvent;
            m_Mask.OnClick += OutEvent;
            
            m_bInit = true;
        }

        m_pUser = UserMain.instance;
        
        m_UserNickName.text = m_pUser.playerNickName;

        // Portrait and frame at open time, compared in backPopUp to decide whether to send an
        // update.
        m_nThumbnailIDX = m_pUser.RepMonIdx;
        m_nFrameIDX = m_pUser.FrmIdx;

        m_TeamLv.text = string.Format("{0} {1} : {2}", TextData.GlovalText[14], TextData.GlovalText[15], m_pUser.playerLv);
        m_TeamExp.text = string.Format("{0} {1} : {2}", TextData.GlovalText[14], TextData.GlovalText[6], m_pUser.playerExp);
        // The max unit level line shows playerLv.
        m_MaxUnitLv.text = string.Format("{0} {1} {2} : {3}", TextData.GlovalText[3], TextData.UnitUIText[4], TextData.GlovalText[15], m_pUser.playerLv);
        m_TeamID.text = string.Format("{0} ID : {1}", TextData.GlovalText[14], m_pUser.UserID);

        // A new icon object is made on every BringIn, and backPopUp destroys it.
        m_UserIcon = UIManager.instance.MakeUserIconObj(m_UserIconTr, Vector3.zero);
        make_UserPic();

        // Scales the window from DefineClass.g0_1Vector up to full size with a spring over 0.3
        // seconds.
        AnimateScale.Do(m_Window, EZAnimation.ANIM_MODE.FromTo, DefineClass.g0_1Vector, Vector3.one, EZAnimation.spring, 0.3f,
           0, null, null);
	}        
    
    public override void backPopUp()
    {
        base.backPopUp();
        if (m_UserIcon != null)
        {
            m_UserIcon.Release_Asset();

            //이미지 메모리 해제
            Destroy(m_UserIcon.gameObject);
        }

        if (m_nThumbnailIDX != UserMain.instance.RepMonIdx || m_nFrameIDX != UserMain.instance.FrmIdx)
        {
            NetManager.instance.SendSetUserInfo(SupportLanguage.Max, null);
        }
    }

    public override void refreshValue()
    {
        base.refreshValue();
        
        if (m_UserNickName.text != m_pUser.playerNickName)
        {
            m_UserNickName.text = m_pUser.playerNickName;
        }

        // m_nIconID and m_nFrameID record what the icon currently shows; a mismatch means a
        // sub-window changed it, so the old asset is released before redrawing.
        if (m_nIconID != m_pUser.RepMonIdx || m_nFrameID != m_pUser.FrmIdx)
        {
            m_UserIcon.Release_Asset();
            make_UserPic();
        }
    }
    
    private void reciveThumbnailList(Dictionary<string, object> _pData)
    {
        // After the list is stored, m_bThumbListGet skips the request on later clicks.
        UserMain.instance.setHaveThumbnailList(_pData);

        m_bThumbListGet = true;
        openThumbnailChangeUI();
    }

    private void pop_ChangeThumbnail(tk2dUIItem _item)
    {
        // Kept so openThumbnailChangeUI, which may run later from the network callback, knows
        // which button was pressed.
        m_selectItem = _item;

        if (!m_bThumbListGet)
        {
            NetManager.instance.GetThumbnailList(reciveThumbnailList);
        }
        else
        {
            openThumbnailChangeUI();
        }
    }

    private void openThumbnailChangeUI()
    {
        // The character button opens the character chooser, and any other item opens the frame
        // chooser.
        if (m_selectItem == m_ChangeCharacter)
        {
            pop_ChangeCharacter();
        }
        else
        {
            pop_ChangeFrame();
        }
    }

    private void pop_ChangeNickName()
    {
        // Opens only when TimeManager allows a nickname change; otherwise the click does nothing.
        if (TimeManager.instance.isNickChange())
            UIManager.instance.addUIMenu(UI_InfoType.ChangeNickName_Window);
    }

    private void pop_ChangeCharacter()
    {
        UIManager.instance.addUIMenu(UI_InfoType.ChangeCharacter_Window);
    }

    private void pop_ChangeFrame()
    {
        UIManager.instance.addUIMenu(UI_InfoType.ChangeFrame_Window);
    }
    
    private void make_UserPic()
    {
        m_nIconID = m_pUser.RepMonIdx;
        m_nFrameID = m_pUser.FrmIdx;

        // Passing no callback leaves the portrait untappable.
        m_UserIcon.set_UserIcon(m_pUser.RepMonIdx, m_pUser.FrmIdx, 1f, false, null);
    }

    private void OutEvent()
    {
        // Releases this UI, then brings the UI underneath back.
        UIManager.instance.release_UI();
        UIManager.instance.BringIn_UI();
    }
}
