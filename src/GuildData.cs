/*
 * Turns server dictionaries into a guild's state and keeps derived totals current. The
 * two-argument constructor reads summary fields and a list of short member records, recording
 * whether the guild is an enemy. The one-argument constructor reads full guild details and builds
 * each member with leader flags. It also decodes a bit mask into per-member first-placement flags,
 * sorts the members, sums their unit power into the total battle point and copies the
 * encouragement IDs. That same constructor writes block totals and the guild battle time window
 * into the GuildManager singleton, so creating it changes manager state. rankPoint is recomputed
 * on every read, while the update methods overwrite single fields after later server replies.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildData
{
    private int m_nGuildIndex = 0;
    private string m_sGuildName = "";
    private string m_sGuildInfo = "";
    private string m_sGuildNotice = "";
    private int m_nGuildRankNum = 0;
    private int m_nGuildRankPoint = 0;
    private int m_nTotalBattlePoint = 0;
    private int m_nJoinType = 0;
    private int m_nLimitLevel = 0;
    private long m_lLeaderUserID = 0; // 길드 관리자 ID
    /// <summary>
    /// The one-argument constructor always adds exactly two IDs here. isSubLeader reads indexes 0
    /// and 1, so a shorter list assigned through subLeaderUserID makes that property throw.
    /// </summary>
    List<long> m_aSubLeaderUserID = new List<long>(); // 길드 부관리자 ID
    List<long> m_EncourageIDList = new List<long>();//격려사용자리스트
    List<GuildUserData> m_GuildUserList = new List<GuildUserData>();
    private int m_DivideBlkCo = 0;
    private int m_nEncouragePoint = 0;
    private int m_nBattleMemberCount = 0;
    private int m_nPtnNum = 0;
    private bool m_bEnemy = false;

    public GuildData()
    {
    }
    /// <summary>
    /// Each element of the VgdInfo list is itself a positional list, turned into a member by the
    /// short GuildUserData constructor. Those members get no leader flags, no list index and no
    /// user ID beyond the default 0.
    /// </summary>
    public GuildData(Dictionary<string, object> _data, bool _bEnemy)
    {
        m_nPtnNum = JsonDecode.toInt(JsonKey.PtnNum, _data);
        m_nGuildIndex = JsonDecode.toInt(JsonKey.GudIdx, _data);
        m_nGuildRankNum = JsonDecode.toInt(JsonKey.GudRk, _data);
        m_nTotalBattlePoint = JsonDecode.toInt(JsonKey.GudMonFP, _data);
        m_sGuildName = JsonDecode.toString(JsonKey.GudNm, _data);
        m_nBattleMemberCount = JsonDecode.toInt(JsonKey.GudMonNum, _data);
        m_nGuildRankPoint = JsonDecode.toInt(JsonKey.GudP, _data);

        List<object> listUser = JsonDecode.toList(JsonKey.VgdInfo, _data);
        for (int i = 0; i < listUser.Count; i++)
        {
            List<object> dataUser = (List<object>)listUser[i];
            m_GuildUserList.Add(new GuildUserData(dataUser));
        }
        m_bEnemy = _bEnemy;
    }

    public GuildData(Dictionary<string, object> data)
    {
        m_sGuildName = JsonDecode.toString(JsonKey.GudNm, data);
        m_sGuildInfo = JsonDecode.toString(JsonKey.GudDec, data);
        m_sGuildNotice = JsonDecode.toString(JsonKey.GudNoti, data);
        m_nGuildRankNum = JsonDecode.toInt(JsonKey.GudRk, data);
        m_nGuildRankPoint = JsonDecode.toInt(JsonKey.GudP, data);
        int makeBlk = 0, lootBlk = 0, lostBlk = 0;
        // CheckDecode fills the locals by reference, and they start at 0 for a missing key. The
        // results go straight into GuildManager, so the manager's previous block totals are
        // replaced on every construction.
        JsonDecode.CheckDecode(ref makeBlk, JsonKey.TotDayGudP, data);
        JsonDecode.CheckDecode(ref lootBlk, JsonKey.TotGetGudP, data);
        JsonDecode.CheckDecode(ref lostBlk, JsonKey.TotLosGudP, data);
        GuildManager.instance.makeBlk = makeBlk;
        GuildManager.instance.lootBlk = lootBlk;
        GuildManager.instance.lostBlk = lostBlk;
        m_nJoinType = JsonDecode.toInt(JsonKey.NowJoinFlg, data);
        m_nLimitLevel = JsonDecode.toInt(JsonKey.MinUserLv, data);
        m_lLeaderUserID = JsonDecode.toLong(JsonKey.GudUserID, data);
        m_aSubLeaderUserID.Add(JsonDecode.toLong(JsonKey.Sub1UserID, data));
        m_aSubLeaderUserID.Add(JsonDecode.toLong(JsonKey.Sub2UserID, data));
        // vagData is a bit mask with one bit per member slot; it is decoded just below.
        int vagData = JsonDecode.toInt(JsonKey.VgdLst, data);
        m_DivideBlkCo = JsonDecode.toInt(JsonKey.RefBlkCo, data);

        List<bool> divList = new List<bool>();
        // Bit i maps to slot i + 1, and only the low 15 bits are read. For example, vagData = 5
        // (binary 101) marks slots 1 and 3 as first.
        for(int i = 0; i < 15; ++i)
        {
            int chkVal = vagData & (1 << i);
            divList.Add(chkVal == 0 ? false : true);
        }

        List<object> listUser = JsonDecode.toList(JsonKey.GudMemLst, data);
        for (int i = 0; i < listUser.Count; i++)
        {
            GuildUserData guildUserData = new GuildUserData((List<object>)listUser[i], m_lLeaderUserID, m_aSubLeaderUserID);
            m_GuildUserList.Add(guildUserData);
            // guildListIndex is 1-based, so slot 1 reads divList[0]. Any index outside 1 to 15
            // throws when the flag is set.
            guildUserData.guildUnitData.bFirst = divList[(guildUserData.guildListIndex - 1)];
        }
        // Sorting and the power sum run only after every member has been added. As a result,
        // totalBattlePoint here always comes from member unit power, never from a server field.
        m_GuildUserList.Sort(new GuildMemberCompare());
        calc_MyGuildPower();
        m_nEncouragePoint = JsonDecode.toInt(JsonKey.GudWspP, data);
        List<object> ec = JsonDecode.toList(JsonKey.EncgLst, data);
        for (int i = 0; i < ec.Count; ++i)
        {
            this.m_EncourageIDList.Add(System.Convert.ToInt64(ec[i]));
        }

        // Both times default to midnight today and the type defaults to 127. A missing BefDate,
        // WtLst or NxtDate key therefore still passes defined values to GuildManager.
        System.DateTime preTime = new System.DateTime(TimeManager.instance.Now.Year, TimeManager.instance.Now.Month, TimeManager.instance.Now.Day, 0, 0, 0);
        System.DateTime nextTime = new System.DateTime(TimeManager.instance.Now.Year, TimeManager.instance.Now.Month, TimeManager.instance.Now.Day, 0, 0, 0);
        int type = 127;
        if (data.ContainsKey(JsonKey.BefDate))
        {
            preTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.BefDate, data));
        }
        if (data.ContainsKey(JsonKey.WtLst))
        {
            type = JsonDecode.toInt(JsonKey.WtLst, data);
        }
        if (data.ContainsKey(JsonKey.NxtDate))
        {
            nextTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.NxtDate, data));
        }
        // This runs last, after the rest of the guild data has been set, and resets the manager's
        // battle time from the values chosen above.
        GuildManager.instance.reset_GuildBattleTime(type, preTime, nextTime);
    }

    public int guildIndex { get { return m_nGuildIndex; } }
    public string name { get { return m_sGuildName; } }
    public string info { get { return m_sGuildInfo; } }
    public string notice { get { return m_sGuildNotice; } }
    public int rankNum { get { return m_nGuildRankNum; } }
    /// <summary>
    /// Evaluated on each read, so the value can change with the clock and with guild battle time
    /// even when no field changes.
    /// </summary>
    public int rankPoint { get { return calc_GuildPoint(); } }
    public int totalBattlePoint { get { return m_nTotalBattlePoint; } }
    public int joinType { get { return m_nJoinType; } }
    public int limitLevel { get { return m_nLimitLevel; } }
    public bool isLeader { get { return m_lLeaderUserID == UserMain.instance.UserID; } }
    /// <summary>
    /// Compares the current user against the first two sub-leader entries only.
    /// </summary>
    public bool isSubLeader { get { return (m_aSubLeaderUserID[0] == UserMain.instance.UserID || m_aSubLeaderUserID[1] == UserMain.instance.UserID); } }
    public int divideBlkCo { get { return m_DivideBlkCo; } } // 분배 가능 블랙코인
    public int encouragePoint { get { return m_nEncouragePoint; } } // 격려 가능 포인트
    public List<long> encourageList { get { return m_EncourageIDList; } } //격려 사용 리스트
    public int encourageUseCnt { get { return m_EncourageIDList.Count; } }//격려 사용 수
    public List<GuildUserData> guildUserList { get { return m_GuildUserList; } }
    public List<long> subLeaderUserID { get { return m_aSubLeaderUserID; } set { m_aSubLeaderUserID = value; } }

    public int battleMemberCount { get { return this.m_nBattleMemberCount; } }
    public int ptnNum { get { return this.m_nPtnNum; } }
    public bool bEnemy { get { return this.m_bEnemy; } }

    /// <summary>
    /// Linear search returning the first member with a matching ID, or null when none matches.
    /// Members from the summary constructor all hold user ID 0.
    /// </summary>
    public GuildUserData get_GuildUserData(long _nUserID)
    {
        for (int i = 0; i < m_GuildUserList.Count; i++)
        {
            if (m_GuildUserList[i].userID == _nUserID)
            {
                return m_GuildUserList[i];
            }
        }
        return null;
    }

    public GuildUserData get_MyGuildUserData()
    {
        for (int i = 0; i < m_GuildUserList.Count; i++)
        {
            if (m_GuildUserList[i].userID == UserMain.instance.UserID)
            {
                return m_GuildUserList[i];
            }
        }
        return null;
    }

    int calc_GuildPoint()
    {
        // Outside guild battle time the point total is live: each member's block coin count, which
        // depends on the current time, is added together. During battle time the value last stored
        // from the server or from update_GuildPoint is returned.
        if (GuildManager.instance.check_GuildBattleTime() == false)
        {
            int sum = 0;
            for (int i = 0; i < m_GuildUserList.Count; ++i)
            {
                sum += m_GuildUserList[i].get_BlkCoCount();
            }
            return sum;
        }
        //그게 아니면 서버에서 받은 데이터
        return this.m_nGuildRankPoint;
    }

    void calc_MyGuildPower()
    {
        // Resets before summing, so calling it again does not double the total. An empty member
        // list gives 0.
        m_nTotalBattlePoint = 0;
        for (int i = 0; i < m_GuildUserList.Count; i++)
        {
            m_nTotalBattlePoint += m_GuildUserList[i].guildUnitData.unitData.power;
        }
    }

    public void update_GuildName(string _name)
    {
        m_sGuildName = _name;
    }

    public void update_GuildOption(string _intro, string _notice, int _joinType, int _minLv)
    {
        m_sGuildInfo = _intro;
        m_sGuildNotice = _notice;
        m_nJoinType = _joinType;
        m_nLimitLevel = _minLv;
    }

    public void update_GuildPoint(int _point)
    {
        m_nGuildRankPoint = _point;
    }
    public void update_DivideBlkCoComplete()
    {
        this.m_DivideBlkCo = 0; // 한번만 하기때문에
    }
    public void update_EncouragePoint(int _point)
    {
        this.m_nEncouragePoint = _point;
    }
    /// <summary>
    /// Merges new IDs into the list and skips any that are already present. Because each added ID
    /// is checked against the growing list, duplicates inside _list are added once. For example,
    /// existing [9] merged with [7, 7, 9] gives [9, 7].
    /// </summary>
    public void update_EncourageList(List<object> _list)
    {
        bool bAdd = false;
        for (int i = 0; i < _list.Count; i++)
        {
            bAdd = true;
            for (int k = 0; k < this.m_EncourageIDList.Count; k++)
            {
                if (System.Convert.ToInt64(_list[i]) == this.m_EncourageIDList[k])
                {
                    bAdd = false;
                    break;
                }
            }
            if (bAdd)
            {
                this.m_EncourageIDList.Add(System.Convert.ToInt64(_list[i]));
            }
        }
    }
}
