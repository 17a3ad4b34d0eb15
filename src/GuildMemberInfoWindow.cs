/*
 * Shows one guild member's profile from GameData.GuildUserData: level line, time since last login,
 * today's and total kill counts, party power and a unit icon. A guild leader can also expel the
 * member. BringIn fills every field once, guarded by m_bInit. The expel button opens a yes/no
 * popup; Yes sends SendGuildOut with the member's userID, and the reply shows a timed popup and
 * then closes the window through OutBtn. backPopUp releases the instantiated icon before the base
 * back handling.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GuildMemberInfoWindow : UIBase
{
    GuildUserData m_UserData;

    GuildUnitIconObj m_GuildUnitIcon;
    public Transform m_GuildUnitIconTr;

    public TextLabel m_TeamLvText;
    public TextLabel m_LastLoginTimeText;
    public TextLabel m_TodayKillCount;
    public TextLabel m_TotalKillCount;
    
    public TextMesh m_PartyPowerText;
    public TextMesh m_PartyPower;
    public GameObject m_PartyPowerIcon;

    public tk2dUIItem m_ExpelBtn;
    public tk2dUIItem m_OutBtn;

    void Start()
    {
        m_ExpelBtn.OnClick += Expel;
        m_OutBtn.OnClick += OutBtn;
    }

    public override void BringIn()
    {
        base.BringIn();

        // Setup runs only on the first BringIn, so later calls keep the texts and icon built from
        // the member data read at that time.
        if (m_bInit == false)
        {
            m_bInit = true;

            transform.localPosition = new Vector3(0f, 0f, -1200f);

            m_UserData = GameData.GuildUserData;

            m_TeamLvText.text = string.Format(TextData.StatInfoText[8], TextData.GuildUIText[20],
                string.Format(TextData.StatInfoText[9], string.Format(TextData.StatInfoText[16], m_UserData.userLv), string.Format(TextData.GuildUIText[18], m_UserData.userVIPLv)));
            m_LastLoginTimeText.text = string.Format(TextData.StatInfoText[8], TextData.GuildUIText[35], LastLoginTimeText());

            m_TodayKillCount.text = string.Format(TextData.StatInfoText[8], TextData.GuildUIText[22],
                string.Format(TextData.StatInfoText[7], m_UserData.todayKillCnt, TextData.GuildUIText[24]));
            m_TotalKillCount.text = string.Format(TextData.StatInfoText[8], TextData.GuildUIText[23],
                string.Format(TextData.StatInfoText[7], m_UserData.totalKillCnt, TextData.GuildUIText[24]));

            m_PartyPowerText.text = TextData.GuildUIText[21];
            m_PartyPower.text = m_UserData.guildUnitData.unitData.power.ToString();
            // The power icon moves 7 units left for each digit after the first, starting from x
            // -24. A power shown as "1234" gives -24 + 3 * -7 = -45.
            m_PartyPowerIcon.transform.localPosition = new Vector3(-24 + (m_PartyPower.text.Length - 1) * -7, 2f, 0f);

            // The icon prefab is loaded from Resources and parented under m_GuildUnitIconTr with
            // unit scale and zero offset, so it takes that anchor's placement.
            GameObject Obj = Instantiate(Resources.Load("UI_RH/ListItem/GuildUnitIconObj")) as GameObject;
            m_GuildUnitIcon = Obj.GetComponent<GuildUnitIconObj>();
            m_GuildUnitIcon.transform.parent = m_GuildUnitIconTr;
            m_GuildUnitIcon.transform.localScale = Vector3.one;
            m_GuildUnitIcon.transform.localPosition = Vector3.zero;

            m_GuildUnitIcon.set_UnitData(m_UserData, GameData.GuildMemberRanking);
            // Turning the component off stops its Unity update callbacks, while the icon object
            // stays active.
            m_GuildUnitIcon.enabled = false;

            // The expel button is shown only when the player is leader of their own guild.
            m_ExpelBtn.gameObject.SetActive(GuildManager.instance.myGuildData.isLeader);
        }
    }

    string LastLoginTimeText()
    {
        // Only the largest whole unit is reported. For 1 day 5 hours it uses the day count; for 3
        // hours 40 minutes it uses 3 with the hour text. Under one minute, or a negative gap,
        // falls through to the fixed GlovalText entry.
        TimeSpan diff = TimeManager.instance.Now - m_UserData.lastLoginTime;

        if (diff.Days >= 1)
            return string.Format(TextData.StatInfoText[0], string.Format(TextData.StatInfoText[7], diff.Days, TextData.TimeText[8]), TextData.TimeText[12]);
        else if (diff.Hours >= 1)
            return string.Format(TextData.StatInfoText[0], string.Format(TextData.StatInfoText[7], diff.Hours, TextData.TimeText[9]), TextData.TimeText[12]);
        else if (diff.Minutes >= 1)
            return string.Format(TextData.StatInfoText[0], string.Format(TextData.StatInfoText[7], diff.Minutes, TextData.TimeText[10]), TextData.TimeText[12]);
        else
            return TextData.GlovalText[48];
    }

    void Expel()
    {
        PopupData data = new PopupData(PopupType.Choise, string.Empty, TextData.PopUpText[79], ExpelPopResult);
        PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, data);
    }

    /// <summary>
    /// Only Yes acts; any other result leaves the member in the guild.
    /// </summary>
    void ExpelPopResult(PopResult _result, object _param)
    {
        switch (_result)
        {
            case PopResult.Yes:
                NetManager.instance.SendGuildOut(m_UserData.userID, ExpelReceive);
                break;
        }
    }

    void ExpelReceive(Dictionary<string, object> data)
    {
        // The reply dictionary is not read here: once this callback runs, the timed popup is shown
        // and the window closes.
        PopUpManager.instance.addTimePopDialog(TextData.PopUpText[80]);
        OutBtn();
    }

    public override void backPopUp()
    {
        Release();
        base.backPopUp();
    }

    void OutBtn()
    {
        UIManager.instance.release_UI();
        UIManager.instance.BringIn_UI();
    }

    /// <summary>
    /// The icon is released but not destroyed here.
    /// </summary>
    void Release()
    {
        if (m_GuildUnitIcon != null)
            m_GuildUnitIcon.Release();
    }
}
