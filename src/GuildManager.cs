/*
 * Keeps the client's guild state in one lazily created instance: the player's guild, the current
 * opponent, unit lists, last battle results and guild boss raid data. load_MyGuildData asks
 * NetManager for the guild; the success callback rebuilds the guild data and joins the socket
 * channel by guild name, and the result callback clears the guild index on code 809. The timestamp
 * checks and time-window checks feed flags that check_Alarm combines. The raid setters other than
 * the dictionary overload need that overload to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildManager
{
    private GuildData m_MyGuildData;        // 내 길드의 정보
    private GuildData m_EnemyGuildData;     // 상대 길드 정보

    /// <summary>
    /// Exposed by reference through battleEnemyList, so callers edit this list directly.
    /// </summary>
    private List<GuildData> m_BattleEnemyList = new List<GuildData>();        // 현재 대전 중인 상대들정보

	/// <summary>
	/// Set only by check_UpdateGuildData, and cleared only through the isNewRequest setter.
	/// </summary>
	private bool m_bIsNewRequest;           // 새로운 길드 요청이 있습니다.

    private bool m_bBossRaidReward = false;
	int m_nGuildBattleCount;
    int m_nGetBlackCoin;    // 길드전 결과 획득 코인
    int m_nGetGuildPoint;   // 길드전 결과 획득 포인트
    int m_nMakeBlk;     // 만들었던 길드 블럭
    int m_nLootBlk;     // 파괴한 길드 블럭
    int m_nLostBlk;     // 잃은 길드 블럭

    System.DateTime m_PreGuildBattleEndTime;     // 이전의 길드대전이 끝났던 시간
    System.DateTime m_NextGuildBattleStartTime;  // 다음의 길드대전이 시작되는 시간

    /// <summary>
    /// Passed to TimeManager.checkDayWeekHourBit to decide whether today has a guild battle.
    /// </summary>
    int m_GuildBattleWeekValue;                  // 길드 대전이 열릴 시간들

    List<GuildUnitData> m_MyTeamGuildUnitList = new List<GuildUnitData>();          // 내 길드의 유닛들
    List<GuildUnitData> m_EnemyTeamGuildUnitList = new List<GuildUnitData>();       // 상대 길드의 유닛들

    /// <summary>
    /// Stays null until the dictionary overload of set_GuildRaidData runs.
    /// </summary>
    private GuildRaidData m_pGuildRaidData = null;
    
    /// <summary>
    /// Private, so instances come only from the instance property, which creates one on first
    /// access.
    /// </summary>
    GuildManager()
    {
        m_MyGuildData = new GuildData();
        m_EnemyGuildData = new GuildData();
    }

    static GuildManager m_pMain = null;
    public static GuildManager instance
    {
        get
        {
            if(m_pMain == null)
            {
                m_pMain = new GuildManager();
            }

            return m_pMain;
        }
    }

    /// <summary>
    /// Set on the first call to check_GuildBossRaidTime. From then on that call's raidStartTime and
    /// raidEndTime are reused.
    /// </summary>
    bool bCheckGuildBossTime = false;
    System.DateTime raidStartTime;
    System.DateTime raidEndTime;

    public System.DateTime preGuildBattleEndTime
    {
        get { return m_PreGuildBattleEndTime; }
    }

    public System.DateTime nextGuildBattleStartTime
    {
        get { return m_NextGuildBattleStartTime; }
    }

    public int guildBattleWeekValue
    {
        get { return m_GuildBattleWeekValue; }
        set { m_GuildBattleWeekValue = value; }
    }

    public List<GuildData> battleEnemyList
    {
        get { return m_BattleEnemyList; }
    }

    public int guildBattleCount
    {
        set { m_nGuildBattleCount = value; }
        get { return m_nGuildBattleCount; }
    }

    public GuildData myGuildData
    {
        get { return m_MyGuildData; }
    }

    // 내 길드의 정보를 불러옵니다.
    public void load_MyGuildData()
    {
        // GuildDataLoadReceive handles success and GuildLoadResultReceive handles the result code.
        NetManager.instance.SendGuildInfo(UserMain.instance.GuildIdx, GuildDataLoadReceive, GuildLoadResultReceive);
    }

    public void GuildDataLoadReceive(Dictionary<string, System.Object> data)
    {
        m_MyGuildData = new GuildData(data);
        // Runs after m_MyGuildData is replaced, because the join uses the new guild's name.
        if (NetSockets.instance.ConnectCheck() == true)
        {
            NetSockets.instance.SendGuildJoin(m_MyGuildData.name);
        }
    }
    void GuildLoadResultReceive(Dictionary<string, System.Object> data)
    {
        int result = JsonDecode.toInt(JsonKey.ResultCode, data);
        // The existing comment covers this code. Resetting GuildIdx to 0 and rebuilding the UI
        // drops the player back to a no-guild state.
        if (result == 809)
        {
            // 길드 정보를 로드했을때 길드가 없음
            UserMain.instance.GuildIdx = 0;
            UIManager.instance.release_UI();
            UIManager.instance.BringIn_UI();
        }
    }

    /// <summary>
    /// Needs at least three entries. Index 0 is ignored, and indexes 1 and 2 are parsed with
    /// TimeManager.ParseExact.
    /// </summary>
    public void check_UpdateGuildData(List<System.Object> _timeData)
    {
       // _timeData[1] 저장된 시간
       // _timeData[2] 세팅된 시간
			System.DateTime saveTime = TimeManager.instance.ParseExact(System.Convert.ToString(_timeData[1]));
			System.DateTime updateTime = TimeManager.instance.ParseExact(System.Convert.ToString(_timeData[2]));

			// Only ever sets the flag. An equal or earlier saved time leaves any earlier true
			// value in place.
			if(saveTime > updateTime)
			{
				m_bIsNewRequest = true;
			}
    }

	public void check_BossRaidReward(List<System.Object> _timeData)
	{
		// _timeData[1] 저장된 시간
		// _timeData[2] 세팅된 시간
		System.DateTime saveTime = TimeManager.instance.ParseExact(System.Convert.ToString(_timeData[1]));
		System.DateTime updateTime = TimeManager.instance.ParseExact(System.Convert.ToString(_timeData[2]));
		
		// Only the day-of-month is compared, so the saved time must be later and fall on the same
		// day number. For example, the 5th at 10:00 against the 5th at 09:00 sets the flag.
		if(saveTime > updateTime && saveTime.Day == updateTime.Day)
		{
			m_bBossRaidReward = true;
		}
	}

    // 길드이름을 변경합니다...
    public void update_MyGuildName(string _name)
    {
        m_MyGuildData.update_GuildName(_name);
    }

    // 길드의 정보를 변경합니다.
    public void update_MyGuildOption(string _intro, string _notice, int _joinType, int _minLv)
    {
        m_MyGuildData.update_GuildOption(_intro, _notice, _joinType, _minLv);
    }

    public GuildData enemyGuildData
    {
        set { m_EnemyGuildData = value; }
        get { return m_EnemyGuildData; }
    }

    public List<GuildUnitData> myGuildUnitList
    {
        set { m_MyTeamGuildUnitList = value; }
        get { return m_MyTeamGuildUnitList; }
    }

    public List<GuildUnitData> enemyGuildUnitList
    {
        set { m_EnemyTeamGuildUnitList = value; }
        get { return m_EnemyTeamGuildUnitList; }
    }

    public GuildUserData getGuildMemberData(long _UserID)
    {
        return myGuildData.get_GuildUserData(_UserID);
    }

    public int getBlackCoin
    {
        set { m_nGetBlackCoin = value; }
        get { return m_nGetBlackCoin; }
    }

    public int getGuildPoint
    {
        set { m_nGetGuildPoint = value; }
        get { return m_nGetGuildPoint; }
    }

    public int makeBlk
    {
        set { m_nMakeBlk = value; }
        get { return m_nMakeBlk; }
    }

    public int lootBlk
    {
        set { m_nLootBlk = value; }
        get { return m_nLootBlk; }
    }

    public int lostBlk
    {
        set { m_nLostBlk = value; }
        get { return m_nLostBlk; }
    }

    public bool isNewRequest
    {
        set { m_bIsNewRequest = value; }
        get { return m_bIsNewRequest; }
    }

	public bool isBossRaidReward
	{
		set { m_bBossRaidReward = value; }
		get { return m_bBossRaidReward; }
	}
    public GuildRaidData guildRaidData
    {
        get 
        {
            return m_pGuildRaidData;
        }
    }

    // 길드보스 데이터
    public void set_GuildRaidData(Dictionary<string, System.Object> _pData)
    {
        // The first call builds the raid data. Later calls update that same object in place.
        if (m_pGuildRaidData == null)
        {
            m_pGuildRaidData = new GuildRaidData(_pData);
        }
        else
        {
            m_pGuildRaidData.upDateData(_pData);
        }
    }

    /// <summary>
    /// Assumes the dictionary overload has already created m_pGuildRaidData.
    /// </summary>
    public void set_GuildRaidData(int _nEnterCnt, int _nBossHP)
    {
        m_pGuildRaidData.upDateData(_nEnterCnt, _nBossHP);
    }

    /// <summary>
    /// Applies the server data first and then records nDmg under the current user's ID as a string.
    /// </summary>
    public void set_GuildRaidResult(int nDmg, Dictionary<string, System.Object> _pData)
    {
        m_pGuildRaidData.upDateData(_pData);
        m_pGuildRaidData.upDateDmg(UserMain.instance.UserID.ToString(), nDmg);
    }

    public void reset_GuildBattleTime(int _weekValue, System.DateTime _preEndBattleTime, System.DateTime _nextStartBattleTime)
    {
        m_PreGuildBattleEndTime = _preEndBattleTime;
        // The given start is shifted by GuildBattleStartHour hours. A date at midnight with a
        // start hour of 20 becomes 20:00 that day.
        m_NextGuildBattleStartTime = _nextStartBattleTime.AddHours(DefineClass.GuildBattleStartHour);
        m_GuildBattleWeekValue = _weekValue;
    }

    /// <summary>
    /// Returns true while TimeManager.Now lies in the raid window, start inclusive and end
    /// exclusive.
    /// </summary>
    public bool check_GuildBossRaidTime()
    {
        // The window is built only once, from the day of the first call.
        if(!bCheckGuildBossTime)
        {
            bCheckGuildBossTime = true;

            System.DateTime CurrentTime = TimeManager.instance.Now;
            int nStart = DefineClass.GUILDRAID_STARTTIME;
            // The end is the last second of the hour before GUILDRAID_ENDTIME, pushed later by
            // GUILDRAID_REWARDWAITMIN minutes. With start 12, end 14 and a wait of 5, the window
            // is 12:00:00 to 14:04:59.
            int nEnd = DefineClass.GUILDRAID_ENDTIME - 1;
            raidStartTime = new System.DateTime(CurrentTime.Year, CurrentTime.Month, CurrentTime.Day, nStart, 0, 0);
            raidEndTime = new System.DateTime(CurrentTime.Year, CurrentTime.Month, CurrentTime.Day, nEnd, 59, 59);
            raidEndTime = raidEndTime.AddMinutes(DefineClass.GUILDRAID_REWARDWAITMIN);
            // When the raid ends at midnight, the reward wait runs into the next day. A first call
            // made between 00:00 and 00:04:59 therefore moves the window back to yesterday.
            if (nEnd == 23)
            {
                if(CurrentTime.Hour == 0 && CurrentTime.Minute <= 4 && CurrentTime.Second <= 59)
                {
                    raidStartTime = raidStartTime.AddHours(-24.0f);
                    raidEndTime = raidEndTime.AddHours(-24.0f);
                }
            }
            else
            {
                // Once today's window has fully passed, the window moves to tomorrow. In the
                // example, a call at 15:00 gives tomorrow 12:00 to 14:04:59.
                if(CurrentTime > raidEndTime)
                {
                    raidStartTime = raidStartTime.AddHours(24.0f);
                    raidEndTime = raidEndTime.AddHours(24.0f);
                }
            }
        }

        if(raidStartTime <= TimeManager.instance.Now && TimeManager.instance.Now < raidEndTime)
        {
            return true;
        }

        return false;
    }

    // 길드 대전 시간 체크..    
    public bool check_GuildBattleTime()
    {
        // The day must pass the week-value check, and then the hour must be at least
        // GuildBattleStartHour and below GuildBattleEndHour. With 12 and 22, hour 21 passes and
        // hour 22 fails.
        if(TimeManager.instance.checkDayWeekHourBit(guildBattleWeekValue, 0))
        {
            if(DefineClass.GuildBattleStartHour <= TimeManager.instance.Now.Hour)
            {
                if(TimeManager.instance.Now.Hour < DefineClass.GuildBattleEndHour)
                {
                   return true;
                }
                else
                {
                    // 시간이 지났습니다.
                    return false;
                }
            }
            else
            {
                // 아직 시작 전입니다.
                return false;
            }
        }
        else
        {
            // 금일은 대전이 없습니다.
            return false;
        }
    }

    // 대전가능인지 체크
    public bool check_GuildBattle()
    {
        // Attempts are checked before time, so running out of attempts shows its alert even
        // outside battle hours.
        if(instance.guildBattleCount <= 0)
        {
            PopUpManager.instance.addAlertPopDialog(TextData.StageUIText[26]);
            // 도전횟수가 전부 소진되었습니다.
            return false;
        }

        if(!check_GuildBattleTime())
        {
            PopUpManager.instance.addAlertPopDialog(TextData.GuildUIText[68]);
            // 대전시간이 아닙니다.
            return false;
        }
        return true;
    }

    /// <summary>
    /// The body is empty, so received data is ignored.
    /// </summary>
    public void receive_BldAlcFightStart(Dictionary<string, System.Object> _pData)
    {
    }

    /// <summary>
    /// Returns true if any of three things holds: a new request is pending, a battle is open with
    /// attempts left, or a raid reward is waiting.
    /// </summary>
    public bool check_Alarm()
    {
        if (instance.m_bIsNewRequest)
            return true;

        if(check_GuildBattleTime() && guildBattleCount > 0)
            return true;

		if(instance.m_bBossRaidReward)
			return true;

        return false;
    }
}
