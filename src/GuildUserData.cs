/*
 * Represents one guild member parsed from a positional server list, with their placed unit and
 * block coin output. The short constructor reads only a nickname and unit summary. The full
 * constructor reads the member's IDs, unit, levels, kill counts and times, then sets the my-unit,
 * leader and sub-leader flags. Block coin counts are computed from the dispatch time,
 * GuildManager's previous battle end time, and the unit's power and level. update_ContriPer turns
 * those counts, or the server's make and loot totals, into a contribution percentage.
 */
using System.Collections.Generic;

// 서버에서 받아오는 길드원 정보
public class GuildUserData
{
    private long m_lUserID = 0;
    private int m_nGuildListIndex = 0;
    private string m_sUserNick = "";
    private int m_nUserLv = 0;
    private int m_nUserVIPLv = 0;
    private int m_nTodayKillCnt = 0;
    private int m_nTotalKillCnt = 0;
    private bool m_bLeader = false;
    private bool m_bSubLeader = false;
    private bool m_bMyUnit = false;
    private System.DateTime m_LastJoinTime = new System.DateTime(0);

    private GuildUnitData m_GuildUnitData = null;

    /// <summary>
    /// A flat amount added to the computed block coins, but only for a dispatch made after the
    /// previous guild battle ended.
    /// </summary>
    private int m_BaseBlkCo = 0;

    private System.DateTime m_DispatchTime = new System.DateTime(0);
    private int m_nMakeBlk = 0;
    private int m_nLootBlk = 0;
    private float m_fContriPer = 0;
    /// <summary>
    /// Recomputed at the start of every get_CalBlkCo call.
    /// </summary>
    private float divValue;

    public GuildUserData()
    {
    }

    public GuildUserData(List<object> _data)
    {
        int nCnt = 0;
        m_sUserNick = System.Convert.ToString(_data[nCnt++]);
        int nMonIdx = System.Convert.ToInt32(_data[nCnt++]);
        int nMonPow = System.Convert.ToInt32(_data[nCnt++]);
        int nEvoIdx = System.Convert.ToInt32(_data[nCnt++]);
        int nPetLevelPt = System.Convert.ToInt32(_data[nCnt++]);
        // Members built here keep user ID 0, and their unit is always flagged first.
        m_GuildUnitData = new GuildUnitData(true, nMonIdx, nMonPow, nEvoIdx, nPetLevelPt);
    }

    public GuildUserData(List<object> data, long _leaderID, List<long> _subLeaderID)
    {
        int nCnt = 0;
        // Reads 17 entries in a fixed order; the two date strings are parsed by
        // TimeManager.ParseExact.
        m_lUserID = System.Convert.ToInt64(data[nCnt++]);
        m_nGuildListIndex = System.Convert.ToInt32(data[nCnt++]);
        m_BaseBlkCo = System.Convert.ToInt32(data[nCnt++]);          // 시간당 획득 블랙코인
        m_sUserNick = System.Convert.ToString(data[nCnt++]);

        int nMonIdx = System.Convert.ToInt32(data[nCnt++]);
        int nMonLv = System.Convert.ToInt32(data[nCnt++]);              //몬스터의 레벨 확인하여 블랙 코인 계산
        int nMonPower = System.Convert.ToInt32(data[nCnt++]);
        int nEvoIdx = System.Convert.ToInt32(data[nCnt++]);
        int nPetLevelPt = System.Convert.ToInt32(data[nCnt++]);
        m_GuildUnitData = new GuildUnitData();
        guildUnitData.unitData = new UnitData(nMonIdx, nMonLv, nMonPower, nEvoIdx, nPetLevelPt);
        m_nUserVIPLv = System.Convert.ToInt32(data[nCnt++]);
        m_nUserLv = System.Convert.ToInt32(data[nCnt++]);
        m_nTodayKillCnt = System.Convert.ToInt32(data[nCnt++]);
        m_LastJoinTime = TimeManager.instance.ParseExact(System.Convert.ToString(data[nCnt++]));

        m_nTotalKillCnt = System.Convert.ToInt32(data[nCnt++]);
        m_DispatchTime = TimeManager.instance.ParseExact(System.Convert.ToString(data[nCnt++]));

        m_nMakeBlk = System.Convert.ToInt32(data[nCnt++]);
        m_nLootBlk = System.Convert.ToInt32(data[nCnt++]);

        m_bMyUnit = (m_lUserID == UserMain.instance.UserID);
        // Must run after m_lUserID is read, since both comparisons use it.
        set_LeaderInfo(_leaderID, _subLeaderID);
    }

    public long userID { get { return m_lUserID; } }
    public int guildListIndex { get { return m_nGuildListIndex; } }
    public string userNick { get { return m_sUserNick; } }
    public int userLv { get { return m_nUserLv; } }
    public int userVIPLv { get { return m_nUserVIPLv; } }
    public int todayKillCnt { get { return m_nTodayKillCnt; } }

    public int totalKillCnt { get { return m_nTotalKillCnt; } }
    public GuildUnitData guildUnitData { get { return m_GuildUnitData; } }
    public bool bLeader { get { return m_bLeader; } }
    public bool bSubLeader { get { return m_bSubLeader; } set { m_bSubLeader = value; } }
    public bool bMyUnit { get { return m_bMyUnit; } }
    public System.DateTime lastLoginTime { get { return m_LastJoinTime; } }
    public System.DateTime dispatchTime { get { return m_DispatchTime; } }

    public int makeBlk { get { return m_nMakeBlk; } }
    public int lootBlk { get { return m_nLootBlk; } }
    public float contriPer { get { return m_fContriPer; } }

    // 관리자 정보 갱신
    void set_LeaderInfo(long _leaderID, List<long> _subLeaderID)
    {
        // Both flags are recomputed from scratch, and an empty sub-leader list leaves the member
        // as a non-sub-leader.
        m_bLeader = (_leaderID == m_lUserID);
        m_bSubLeader = false;

        for (int i = 0; i < _subLeaderID.Count; ++i)
        {
            if (_subLeaderID[i] == m_lUserID)
            {
                m_bSubLeader = true;
                break;
            }
        }
    }

    // 로컬 갱신 데이터
    public void update_DispatchTime(System.DateTime _time)
    {
        m_DispatchTime = _time;
    }

    public int get_BlkCoCount()
    {
        return get_BlkCoCount(false);
    }

    public int get_BlkCoCount(bool _bNowUnitMake)
    {
        System.DateTime checkTime = TimeManager.instance.Now;

        if (GuildManager.instance.check_GuildBattleTime())
        {
            // During guild battle time, counting stops at today's battle start hour.
            checkTime = new System.DateTime(checkTime.Year, checkTime.Month, checkTime.Day, DefineClass.GuildBattleStartHour, 0, 0);
        }

        // A unit dispatched after the previous battle ended counts hours from its dispatch and
        // adds the base amount. Otherwise it counts from the battle end, with no base amount.
        if (m_DispatchTime > GuildManager.instance.preGuildBattleEndTime) //배치가 이번시프트에서 한것
        {
            System.TimeSpan checkTimeSpan = checkTime - m_DispatchTime;

            // Whole hours only. For example, 3 hours 40 minutes counts as 3.
            double nHourTotal = System.Math.Truncate(checkTimeSpan.TotalHours);

            // Passing true leaves out the base amount, so only the time-based coins are returned.
            int temp = _bNowUnitMake == true ? 0 : m_BaseBlkCo;
            return temp + get_CalBlkCo((int)nHourTotal, guildUnitData.unitData.power, guildUnitData.unitData.level);
        }
        else//배치가 전 시프트에 해놓은것
        {
            System.TimeSpan checkTimeSpan = checkTime - GuildManager.instance.preGuildBattleEndTime;

            double nHourTotal = System.Math.Truncate(checkTimeSpan.TotalHours);

            return get_CalBlkCo((int)nHourTotal, guildUnitData.unitData.power, guildUnitData.unitData.level);
        }
    }

    int get_CalBlkCo(int _timeHour, int power, int unitLevel)
    {
        // The coins are power × hours × the level tier's value ÷ GuildBlackCoinDivValue, cut
        // toward zero. Tiers are matched in ascending order, so level 40 uses the 45 tier and any
        // level above 75 uses the 99 tier.
        divValue = 1f / DefineClass.GuildBlackCoinDivValue;
        if (unitLevel <= 28) return ((int)(power * _timeHour * DefineClass.GuildBlackCoin28DivValue * divValue));
        if (unitLevel <= 37) return ((int)(power * _timeHour * DefineClass.GuildBlackCoin37DivValue * divValue));
        if (unitLevel <= 45) return ((int)(power * _timeHour * DefineClass.GuildBlackCoin45DivValue * divValue));
        if (unitLevel <= 60) return ((int)(power * _timeHour * DefineClass.GuildBlackCoin60DivValue * divValue));
        if (unitLevel <= 75) return ((int)(power * _timeHour * DefineClass.GuildBlackCoin75DivValue * divValue));
        return ((int)(power * _timeHour * DefineClass.GuildBlackCoin99DivValue * divValue));
    }

    public int get_DefenceTime()
    {   //유닛이 없으면 0 반환
        if (m_GuildUnitData.unitData.unitTableID == 0) return 0;

        // Whole hours since dispatch, cut toward zero.
        System.TimeSpan checkTimeSpan = TimeManager.instance.Now - m_DispatchTime;

        double nHourTotal = System.Math.Truncate(checkTimeSpan.TotalHours);
        return (int)nHourTotal;
    }
    public void update_ContriPer(bool _bGuildBattleTime, int _totalMakeNum, int _totalLootNum)
    {
        if (_bGuildBattleTime) // 길드 배틀 상태일땐
        {
            // During battle time, the share is this member's make plus loot over the guild totals.
            // For example, 30 + 20 out of 200 gives 25, and totals of 0 or less give 0 so no
            // division by zero occurs.
            if (_totalMakeNum + _totalLootNum <= 0)
            {
                m_fContriPer = 0;
            }
            else
            {
                m_fContriPer = ((float)(this.makeBlk + this.lootBlk) / (float)(_totalMakeNum + _totalLootNum) * 100);
            }
        }
        else
        {
            UnityEngine.Debug.LogError("GuildManager.instance.myGuildData.rankPoint:" + GuildManager.instance.myGuildData.rankPoint);
            UnityEngine.Debug.LogError("get_BlkCoCount() :" + get_BlkCoCount());
            // Outside battle time, the share is this member's live coin count over the guild's
            // rankPoint. When the guild is also outside battle time, rankPoint is the sum of all
            // members' counts, so this is the member's percentage of that sum.
            if (GuildManager.instance.myGuildData.rankPoint <= 0)
            {
                m_fContriPer = 0;
            }
            else
            {
                m_fContriPer = ((float)get_BlkCoCount() / (float)GuildManager.instance.myGuildData.rankPoint * 100);
            }
            UnityEngine.Debug.LogError("m_fContriPer:" + m_fContriPer);
        }
    }
}
