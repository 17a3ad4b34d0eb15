/*
 * Shows a menu with two entries, m_RealRaid and m_Pvp, each switched on or off by week and hour
 * bitmasks checked through TimeManager. On the first BringIn, init merges the raid table's masks,
 * sets both entries' on/off state and countdown text, registers the buttons with the tutorial and
 * hooks their clicks. Update then re-runs the raid check once per second unless a table row made
 * the raid always open.
 */
using UnityEngine;
using System;

public class NetworkDungeonMain : UIBase 
{
    enum OpenState
    {
        Close = 0,
        Open = 1,
        AlwaysOpen = 2,
    }

    public NetDungeonMenuListItem m_RealRaid;
    public NetDungeonMenuListItem m_Pvp;
    
    /// <summary>
    /// Target time for the countdown text: the closing time while open, the next opening time while
    /// closed. Both check_RealRaidOpen and check_PvpOpen write it, so it holds the result of
    /// whichever check ran last.
    /// </summary>
    DateTime m_CheckTime;
    OpenState m_RealRaidOpenState;

    /// <summary>
    /// Seconds left until the next raid check. It starts at zero, so the first Update already runs
    /// the check; after that it is reset to one second.
    /// </summary>
    float m_fRefreshTime;
    int m_nMergeWeek;
    int m_nMergeHour;

    OpenState m_RealPvpOpenState;

    public override void BringIn()
    {
        base.BringIn();
        UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_WtBell);
        UIManager.instance.hide_BotBtn(true);

        // The guard keeps init, and the click handlers it adds, from running again each time the
        // UI is brought back in.
        if ( m_bInit == false )
        {
            m_bInit = true;
            init();
        }
    }

    public override void Save_UI()
    {
        m_SaveFormData = new UISaveForm(m_uiInfoType, 0, SortType.Max, null, null, Vector3.zero);
        
        GameData.UISaveQueue.Add(m_uiInfoType, m_SaveFormData);
    }

    public override void Load_UI()
    {
        base.Load_UI();		
    }

    public void Update()
    {
        if(m_RealRaidOpenState != OpenState.AlwaysOpen)
        {
            m_fRefreshTime -= Time.deltaTime;
            if(m_fRefreshTime < 0.0f)
            {
                m_fRefreshTime = 1.0f;
                check_RealRaidOpen();
            }
        }
    }
	
    void init()
    {
        m_RealRaid.m_InfoText.text = TextData.RaidText[3];
        m_Pvp.m_InfoText.text = TextData.RaidText[4];

        set_MergeValue();

        m_RealRaid.set_OnOff( check_RealRaidOpen() );
        m_Pvp.set_OnOff( check_PvpOpen() );

        TutoManager.instance.BtnAdd((int)TUTOBTN.RealRaidBTN, m_RealRaid.m_Btn.gameObject).ChangeArrowPos = new Vector3(0, 0, -300);
        TutoManager.instance.BtnAdd((int)TUTOBTN.PVPBTN, m_Pvp.m_Btn.gameObject).ChangeArrowPos = new Vector3(0, 0, -300);
        
        m_RealRaid.m_Btn.OnClick += RealRaidBtnUI;
        m_Pvp.m_Btn.OnClick += PvpBtnUI;
    }

    void set_MergeValue()
    {
        // Week and hour masks are ORed over all raid table rows, so a bit counts as open if any
        // row sets it. For example, week values 0b0011 and 0b0100 merge to 0b0111. A row with both
        // values zero marks the raid AlwaysOpen and ends the loop.
        m_nMergeWeek = 0;
        m_nMergeHour = 0;

        foreach( var d in TableDataManager.instance.get_RealRaidTableDic() )
        {
            RealRaidTableData realRaidTableData = d.Value;

            if(realRaidTableData.weekValue == 0 && realRaidTableData.hourValue == 0)
            {
                m_RealRaidOpenState = OpenState.AlwaysOpen;
                break;
            }

            m_nMergeWeek |= realRaidTableData.weekValue;
            m_nMergeHour |= realRaidTableData.hourValue;
        }
    }

    bool check_RealRaidOpen()
    {
        // AlwaysOpen hides the countdown text and skips the schedule lookup entirely.
        if( m_RealRaidOpenState == OpenState.AlwaysOpen )
        {
            m_RealRaid.m_TimeText.gameObject.SetActive(false);
            return true;
        }

        if( TimeManager.instance.checkDayWeekHourBit(m_nMergeWeek, m_nMergeHour) )
        {
            m_RealRaidOpenState = OpenState.Open;
            m_CheckTime = TimeManager.instance.checkDayWeekHourCloseTime(m_nMergeWeek, m_nMergeHour);
        }
        else
        {
            m_RealRaidOpenState = OpenState.Close;
            m_CheckTime = TimeManager.instance.checkDayWeekHourOpenTime(m_nMergeWeek, m_nMergeHour);
        }

        m_RealRaid.m_TimeText.text = TimeManager.instance.getCountDownText(m_CheckTime);
        // True for both Open and AlwaysOpen.
        return (m_RealRaidOpenState != OpenState.Close);
    }

    bool check_PvpOpen()
    {
        RealRaidTableData realRaidTableData = TableDataManager.instance.pRealPVPTableData;
        
        // With no PvP table row, the entry stays off and neither the state nor the countdown text
        // is touched.
        if(realRaidTableData == null) return false;

        if( TimeManager.instance.checkDayWeekHourBit(realRaidTableData.weekValue, realRaidTableData.hourValue) )
        {
            m_RealPvpOpenState = OpenState.Open;
            m_CheckTime = TimeManager.instance.checkDayWeekHourCloseTime(realRaidTableData.weekValue, realRaidTableData.hourValue);
        }
        else
        {
            m_RealPvpOpenState = OpenState.Close;
            m_CheckTime = TimeManager.instance.checkDayWeekHourOpenTime(realRaidTableData.weekValue, realRaidTableData.hourValue);
        }

        m_Pvp.m_TimeText.text = TimeManager.instance.getCountDownText(m_CheckTime);
        return (m_RealPvpOpenState != OpenState.Close);
    }

    void RealRaidBtnUI()
    {
        UIManager.instance.Dismiss_UI();
        UIManager.instance.addUIMenu(UI_InfoType.RealRaidMainUI);
    }

    void PvpBtnUI()
    {
        // Cleared before party setup opens, so this button leads to a match that is not flagged
        // friendly.
        ThreeBattleManager.instance.FriendlyMatch = false;
        UIManager.instance.Dismiss_UI();
        UIManager.instance.addUIMenu(UI_InfoType.ThreeBattle_SetParty);
    }
}
