/*
 * Holds the current guild raid's state and rebuilds it from server dictionaries through
 * upDateData, which the constructor also calls. upDateData reads counters and stage indexes, loads
 * the raid and boss tables for the open stage, and turns the per-user damage map into a rank list
 * sorted by damage. It then sets the raid's start and end times from fixed hours relative to the
 * current server time. The time checks, boss HP, progress and clear state all read the fields set
 * there, and the leader lookup goes through GuildManager's guild member list. upDateDmg changes
 * only the damage map, leaving the rank list and total damage as they were until the next server
 * update.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildRaidData
{
    public int RaidEnterCnt = 0;                            // 현재입장 인원수
    public int ClrStgIdx = 0;            // 클리어 한 최고스테이지 단계
    public int OpenStgIdx = 0;
    public int TotalDmg = 0;                                // 총 데미지
    public long JinUserID = 0;                              // 진 사용자
    public int SetStgIdx = 0;

    private GuildRaidTableData m_pRaidTable;
    private UnitTableData m_pBossUnitTable;

    public System.DateTime raidStartTime;
    public System.DateTime raidEndTime;

    public int RaidEnterMemCnt = 0;

    /// <summary>
    /// Keys are user IDs as strings and values are damage amounts stored as object. upDateData
    /// replaces the whole map, while upDateDmg adds to single entries.
    /// </summary>
    private Dictionary<string, object> RaidDmgLst = new Dictionary<string, object>(); // 누적 데미지 리스트
    public List<GuildRaidRankData> RaidDmgRankList = new List<GuildRaidRankData>();

    public GuildRaidData(Dictionary<string, object> _pData)
    {
        upDateData(_pData);
    }

    /// <summary>
    /// Taken from the table loaded for OpenStgIdx, so it reflects the open stage rather than
    /// SetStgIdx.
    /// </summary>
    public int BossHp
    {
        get
        {
            return m_pRaidTable.BossMaxHP;
        }
    }

    /// <summary>
    /// Searches GuildManager's own guild members for JinUserID and returns null when no member
    /// matches.
    /// </summary>
    public GuildUserData get_JinUser()
    {
        for (int i = 0; i < GuildManager.instance.myGuildData.guildUserList.Count; i++)
        {
            if (GuildManager.instance.myGuildData.guildUserList[i].userID == JinUserID)
            {
                return GuildManager.instance.myGuildData.guildUserList[i];
            }
        }
        return null;
    }

    public bool check_GuildRaidTime()
    {
        // The window is half-open: the start time counts as inside and the end time does not.
        if (raidStartTime <= TimeManager.instance.Now && TimeManager.instance.Now < raidEndTime)
        {
            return true;
        }
        return false;
    }

    public bool check_GuildRaidWaitRewardTime()
    {
        // Because raidEndTime already includes the reward wait, this is true only during the final
        // GUILDRAID_REWARDWAITMIN minutes after the nominal last hour.
        if (raidEndTime.AddMinutes(-DefineClass.GUILDRAID_REWARDWAITMIN) <= TimeManager.instance.Now && TimeManager.instance.Now < raidEndTime)
        {
            return true;
        }
        return false;
    }

    public bool check_RaidOpen(int _raidStageIdx)
    {
        // An index with no table entry counts as closed.
        GuildRaidTableData checkTable = TableDataManager.instance.get_GuildRaidTableData(_raidStageIdx);
        if (checkTable == null)
        {
            return false;
        }
        //길드 전투력을 체크 하고 
        //이전스테이지 이거나, 클리어한 스테이지 인덱스 보다 작거나 같다면 오픈된 스테이지 입니다.
        if (GuildManager.instance.myGuildData.totalBattlePoint >= checkTable.ClrBattlePoint
            || _raidStageIdx <= ClrStgIdx)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only when the current user has an entry and its damage is above zero. An entry of 0
    /// counts as not having attacked.
    /// </summary>
    bool find_MyDamage()
    {
        if (RaidDmgLst.ContainsKey(UserMain.instance.UserID.ToString()))
        {
            if (System.Convert.ToInt64(RaidDmgLst[UserMain.instance.UserID.ToString()]) > 0)
            {
                return true;
            }
        }
        return false;
    }

    public void upDateData(Dictionary<string, object> _pData)
    {
        // RaidEnterCnt, JinUserID, TotalDmg and RaidEnterMemCnt are set on every call. The stage
        // indexes keep their previous values when their keys are absent.
        JsonDecode.Decode(ref RaidEnterCnt, JsonKey.RaidEnterCnt, _pData);
        if (_pData.ContainsKey(JsonKey.ClrStgIdx))
        {
            JsonDecode.Decode(ref ClrStgIdx, JsonKey.ClrStgIdx, _pData);
        }
        if (_pData.ContainsKey(JsonKey.OpenStgIdx))
        {
            JsonDecode.Decode(ref OpenStgIdx, JsonKey.OpenStgIdx, _pData);
        }
        // The table must exist for OpenStgIdx, since the next line dereferences it.
        m_pRaidTable = TableDataManager.instance.get_GuildRaidTableData(OpenStgIdx);
        m_pBossUnitTable = TableDataManager.instance.get_UnitTable(m_pRaidTable.BossMonIdx);

        JsonDecode.Decode(ref JinUserID, JsonKey.RaidUserID, _pData);
        if (_pData.ContainsKey(JsonKey.SetStgIdx))
        {
            JsonDecode.Decode(ref SetStgIdx, JsonKey.SetStgIdx, _pData);
        }
        TotalDmg = 0;
        if (_pData.ContainsKey(JsonKey.RaidDmg))
        {
            JsonDecode.Decode(ref TotalDmg, JsonKey.RaidDmg, _pData);
        }
        // The count resets to 0 even when no damage list arrives, but the rank list then keeps its
        // old entries.
        RaidEnterMemCnt = 0;
        if (_pData.ContainsKey(JsonKey.RaidDmgLst))
        {
            RaidDmgLst = JsonDecode.toDic(JsonKey.RaidDmgLst, _pData);
            RaidDmgRankList.Clear();
            Dictionary<string, object>.Enumerator en = RaidDmgLst.GetEnumerator();
            GuildRaidRankData gData = null;
            while (en.MoveNext())
            {
                // Keys are user IDs as strings, read as long to match user IDs elsewhere.
                gData = new GuildRaidRankData(System.Convert.ToInt64(en.Current.Key), System.Convert.ToInt32(en.Current.Value));
                RaidDmgRankList.Add(gData);
                if (gData.Damage > 0)
                {
                    RaidEnterMemCnt++;
                }
            }
            // Sorts the list in descending order of damage.
            RaidDmgRankList.Sort(
                delegate (GuildRaidRankData _a, GuildRaidRankData _b)
                {
                    return _b.Damage.CompareTo(_a.Damage);
                }
            );
            // Tied damage shares a rank and the next rank skips ahead. For example, damages 500,
            // 300, 300, 100 get ranks 1, 2, 2, 4.
            int nRank = 1;
            for (int i = 0; i < RaidDmgRankList.Count; i++)
            {
                RaidDmgRankList[i].Rank = nRank;
                if (i < RaidDmgRankList.Count - 1)
                {
                    if (RaidDmgRankList[i].Damage > RaidDmgRankList[i + 1].Damage)
                    {
                        nRank = i + 2;
                    }
                }
            }
        }

        int preStartHour = 24;
        int preEndHour = -1;
        int hourWeek = TableDataManager.instance.get_WorldTableData(TableDataManager.instance.get_StageTableData(OpenStgIdx).stageData.worldIndex).hourValue;
        System.DateTime serverTime = TimeManager.instance.Now;

        for (int i = 0; i < 24; ++i)
        {//총24칸
            if ((hourWeek & TimeManager.instance.get_HourBit(i)) != 0)
            {
                if (preStartHour > i)
                {
                    preStartHour = i;
                }
                if (preEndHour < i)
                {
                    preEndHour = i;
                }
            }
		}

		// The window hours come from DefineClass constants. The end hour is the last whole hour,
		// so the end time becomes that hour's :59:59 plus the reward wait.
		preStartHour = DefineClass.GUILDRAID_STARTTIME;
		preEndHour = DefineClass.GUILDRAID_ENDTIME - 1;

        //현재 시간단에서 preStartHour로 시간 설정
        raidStartTime = new System.DateTime(serverTime.Year, serverTime.Month, serverTime.Day, preStartHour, 0, 0);
        raidEndTime = new System.DateTime(serverTime.Year, serverTime.Month, serverTime.Day, preEndHour, 59, 59);
        raidEndTime = raidEndTime.AddMinutes(DefineClass.GUILDRAID_REWARDWAITMIN);

        //0시대 처리
        if (preEndHour == 23)
        {
            // In the first five minutes after midnight, both times move back a day. This makes the
            // previous day's window, whose end plus reward wait can run past midnight, the one
            // that the time checks see.
            if (serverTime.Hour == 0 && serverTime.Minute <= 4 && serverTime.Second <= 59)
            {
                raidStartTime = raidStartTime.AddHours(-24);
                raidEndTime = raidEndTime.AddHours(-24);
            }
        }
        else
        { //같은날 이면 24정기 되는건 +1일 하죠 23시 59분 지나면
          //하루의 시간단에서 preStartHour보다 크다면 현재시간도 1일 증가
            if (serverTime > raidEndTime)
            {
                // Once today's window, including the reward wait, has passed, the next day's
                // window is used.
                raidStartTime = raidStartTime.AddHours(24);
                raidEndTime = raidEndTime.AddHours(24);
            }
        }
    }

    public GuildRaidTableData raidTable         { get { return m_pRaidTable; } }
    public UnitTableData unitTable              { get { return m_pBossUnitTable; } }

    public void upDateData(int _nEnterCnt, int _nBossHP)                        // 로컬 갱신 데이터
    {
        this.RaidEnterCnt = _nEnterCnt;
    }

    /// <summary>
    /// Adds damage to one user's running total. TotalDmg, RaidDmgRankList and RaidEnterMemCnt are
    /// not recomputed here.
    /// </summary>
    public void upDateDmg(string _userID, int nAddDmg)
    {
        if (RaidDmgLst == null)
        {
            RaidDmgLst = new Dictionary<string, object>();
            RaidDmgLst.Add(_userID, nAddDmg);
        }
        else
        {
            // A user with no entry yet gets a new entry holding this damage.
            if (RaidDmgLst.ContainsKey(_userID))
            {
                RaidDmgLst[_userID] = System.Convert.ToInt32(RaidDmgLst[_userID]) + nAddDmg;
            }
            else
            {
                RaidDmgLst.Add(_userID, nAddDmg);
            }
        }
    }

    public float raidProgressValue
    {
        get
        {
            // A fraction of boss HP. For example, 2500 damage against 10000 HP gives 0.25, and the
            // value can exceed 1 once damage passes the boss's HP.
            return ((float)TotalDmg / (float)BossHp);
        }
    }

    public bool isStgOpen(int nStgIDX)                      // 스테이지 오픈
    {
        return false;
    }

    public bool isRaidClear()
    {
        return (this.BossHp <= this.TotalDmg);
    }
}

public class GuildRaidRankData
{
    /// <summary>
    /// Assigned by upDateData after sorting, and stays 0 until then.
    /// </summary>
    public int Rank = 0;
    public long UserID = 0;
    public int Damage = 0;
    public GuildRaidRankData(long _nUserID, int _nDamage)
    {
        UserID = _nUserID;
        Damage = _nDamage;
    }
}
