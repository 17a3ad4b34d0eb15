/*
 * One pooled rival row. setRankUserData shows a rank user's name, level, rank, monster power and
 * icon, and does nothing when handed the same object again. The challenge button checks remaining
 * daily entries and then the cooldown. If the rival's party isn't loaded it fetches it from the
 * server first, then stores the rival as battleEnemyUser and opens the battle-enter UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankBattle_RivalListItem : MonoBehaviour {
    public Transform m_UnitIconTrans;
    public TextReSize m_userName;
    public TextMesh m_userLv;
    public TextMesh m_userTier;
    public TextMesh m_userMonFP;
    
    public tk2dUIItem m_Btn_Challenge;

    RankUserData m_pData;
    User_IconObj m_pUserInfoIcon;

    void Start()
    {
        m_Btn_Challenge.OnClick += click_ChallengeBtn;
    }

    public void Release()
    {
        // Frees only the icon's asset and drops the reference. The icon object is not destroyed,
        // and the next set_LoadImg creates a new one.
        if (m_pUserInfoIcon != null)
        {
            m_pUserInfoIcon.Release_Asset();
        }

        m_pUserInfoIcon = null;
    }

    public RankUserData userData
    {
        get
        { 
            return m_pData;
        }
    }

    public void setRankUserData(RankUserData _pData)
    {
        // This is reference equality, so a different object with identical values still redraws
        // the row.
        if (m_pData != _pData)
        {
            m_pData = _pData;  
            set_LoadImg();

            m_userName.text = m_pData.NkNm;

            m_userLv.text = m_pData.UserLv.ToString();
            m_userTier.text = string.Format(TextData.StatInfoText[12], JsonKey.Rank, m_pData.RkNum);
            m_userMonFP.text = string.Format(TextData.StatInfoText[12], TextData.RankBattleUIText[7], m_pData.MonFP);
        }
    }

    void set_LoadImg()
    {
        // An existing icon is kept, but its asset is released before the new icon is set.
        if (m_pUserInfoIcon == null)
        {
			m_pUserInfoIcon = UIManager.instance.MakeUserIconObj(m_UnitIconTrans, Vector3.zero);
        }
        else
        {
            m_pUserInfoIcon.Release_Asset();
        }
        
        m_pUserInfoIcon.set_UserIcon(m_pData.RepMonIdx, m_pData.FrmIdx);
    }

    void click_ChallengeBtn()
    {
        // Entries are checked before the cooldown, so with none left the cooldown message never
        // appears.
        if (RankBattleManager.instance.todayBattleCnt <= 0)
        {
            PopUpManager.instance.addTimePopDialog(TextData.RankBattleUIText[13]);
        }
        else if (RankBattleManager.instance.BattleCoolTime > TimeManager.instance.Now)
        { 
            //리젠타임대기
            PopUpManager.instance.addTimePopDialog(TextData.RankBattleUIText[14] + TimeManager.instance.getCountDownText(RankBattleManager.instance.BattleCoolTime));
        }
        else
        {
            if (m_pData.haveUnitData == true)
            {
                setRankBattleEnter();
            }
            else
            {
                // The party in slot 0 is requested by UserID. The reply fills m_pData through
                // setUnitData before entering.
                NetManager.instance.GetPartyInfo(m_pData.UserID, 0, recivePartyData);
            }
        }
    }

    void recivePartyData(Dictionary<string, object> _pData)
    {
        m_pData.setUnitData(_pData);
        setRankBattleEnter();
    }

    void setRankBattleEnter()
    {
        // The chosen rival is stored on the manager before this UI is dismissed and the enter
        // screen opens.
        RankBattleManager.instance.battleEnemyUser = m_pData;
        
        UIManager.instance.Dismiss_UI();
        
		UIManager.instance.hide_TopUI(true);
        UIManager.instance.addUIMenu(UI_InfoType.RankBattle_GameEnter);
    }
}
