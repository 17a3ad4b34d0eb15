/*
 * Shows a ranked opponent's profile popup. BringIn wires the close button and static titles once.
 * On every entry it clears any earlier icons and rebuilds the view from RankBattleManager's
 * UIRankUIUserData. set_UserData fills the text fields, builds the user icon and lays out up to
 * five unit icons centred under m_FirstTeamTr. CloseBtnUI runs Release to destroy the user icon
 * and every unit icon, then calls UIManager's release_UI and BringIn_UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankBattleEnemyInfo : UIBase
{
    public Transform m_UnitIconTrans;
    public TextMesh m_userName;
    public TextMesh m_userLv;
    public TextMesh m_guildTitle;
    public TextMesh m_userRankTitle;
    public TextMesh m_userMonFPTitle;

    public TextMesh m_guildName;
    public TextMesh m_userRank;
    public TextMesh m_userMonFP;

    public TextMesh m_TeamTitleText;
    
    public Transform m_FirstTeamTr;

    public tk2dUIItem m_CloseBtn;
    
    User_IconObj m_pUserInfoIcon;

    RankUserData m_pRankUserData;
    List<Unit_IconObj> m_UnitIconList = new List<Unit_IconObj>();

    /// <summary>
    /// Shared spawn position for unit icons. make_UnitIcon changes only x, so every icon keeps y 0
    /// and z -10.
    /// </summary>
    Vector3 listPos = new Vector3(0, 0, -10);

    public override void BringIn()
    {
        base.BringIn();

        if (m_bInit == false)
        {
            m_bInit = true;

            m_CloseBtn.OnClick += CloseBtnUI;

            m_TeamTitleText.text = TextData.TitleText[29];
            m_guildTitle.text = TextData.UIInfoText[69];
            m_userRankTitle.text = TextData.RankBattleUIText[3];
            m_userMonFPTitle.text = TextData.RankBattleUIText[7];
        }

        // Filled on every BringIn, from the user set in
        // RankBattleManager.UIRankUIUserData.
        if (m_pUserInfoIcon != null) Release();
        set_UserData(RankBattleManager.instance.UIRankUIUserData);
    }

    void set_UserData(RankUserData _userData)
    {
        m_pRankUserData = _userData;
        
        m_userLv.text = m_pRankUserData.UserLv.ToString();
        m_userName.text = m_pRankUserData.NkNm;

        m_guildName.text = string.IsNullOrEmpty(m_pRankUserData.GuildNm) ? TextData.GlovalText[47] : m_pRankUserData.GuildNm;
        m_userRank.text = m_pRankUserData.RkNum.ToString();
        m_userMonFP.text = m_pRankUserData.MonFP.ToString();

        set_LoadImg();

        int unitCnt = m_pRankUserData.unitList.Count;
        
        // Only the first five units of the opponent's list are shown, however many the list holds.
        if (unitCnt > 5)
        {
            unitCnt = 5;
        }

        float unitGap = 115;
        // Centres the row on zero with 115 units between icons. For example, 3 units give
        // startPosX = (3-1)*115*0.5 = 115, so icons sit at 115, 0 and -115, placed right to left
        // in list order.
        float startPosX = (unitCnt - 1) * unitGap * 0.5f;
        
        for (int i = 0; i < unitCnt; i++)
        { 
            make_UnitIcon(m_pRankUserData.unitList[i], startPosX + (i * -unitGap));
        }
    }
    
    void make_UnitIcon(UnitData _data, float xPos)
    {
        listPos.x = xPos;
        Unit_IconObj ic = UIManager.instance.MakeUnitIconObj(m_FirstTeamTr, listPos);

		ic.set_UnitData(_data);
        m_UnitIconList.Add(ic);
    }

    void set_LoadImg()
    {
        // The icon is built only when absent. Release sets it to null, so each BringIn after a
        // Release creates a fresh one.
        if (m_pUserInfoIcon == null)
        {
			m_pUserInfoIcon = UIManager.instance.MakeUserIconObj(m_UnitIconTrans, Vector3.zero);
		}
        
        m_pUserInfoIcon.set_UserIcon(m_pRankUserData.RepMonIdx, m_pRankUserData.FrmIdx);
    }
    
    /// <summary>
    /// Called from the close button; icons are released, destroyed and removed from m_UnitIconList.
    /// </summary>
    void Release()
    {
        // There is no null check here. BringIn checks before calling, and the close button is
        // wired only in BringIn, which builds the user icon before returning.
        m_pUserInfoIcon.Release_Asset();
        Destroy(m_pUserInfoIcon.gameObject);
        m_pUserInfoIcon = null;
        
        for (int i = 0; i < m_UnitIconList.Count; i++)
        {
            m_UnitIconList[i].Release();
            Destroy(m_UnitIconList[i].gameObject);
        }
        m_UnitIconList.Clear();
    }

    void CloseBtnUI()
    {
        Release();
        UIManager.instance.release_UI();
        UIManager.instance.BringIn_UI();
    }
}
