/*
 * Holds the client-side state of rank battles and ranking boards in one lazily created instance.
 * Server replies arrive as dictionaries and are parsed through JsonDecode into my rank, the daily
 * and reset counts, the opponent list and the cool time, which is also kept in PlayerPrefs. A
 * battle runs in order: startRankBattle, then recive_RankFight, which switches Main to
 * LoadUserBattle, then endRankBattle. The success or error callback of endRankBattle refetches the
 * opponent list. Ranking pages are cached per tab key built by getRankKey, and each list is
 * stamped with its fetch time so haveRanking can tell when it needs refreshing.
 */
using System;
using System.Collections.Generic;

public class RankBattleManager
{
    #region Signleton class

    /// <summary>
    /// Created on the first read of instance; the private constructor keeps other code from making
    /// a second one.
    /// </summary>
    private static RankBattleManager m_pMain = null;
    public static RankBattleManager instance
    {
        get
        {
            if (m_pMain == null)
            {
                m_pMain = new RankBattleManager();
            }
            return m_pMain;
        }
    }

    private RankBattleManager()
    {
    }
    #endregion

    private RankUserData m_pMyRankBattleData;
    private int m_nDayRankCnt;
    private DateTime m_BattleCoolTime;

    /// <summary>
    /// Opponents offered for battle. updateRankUserBattleList replaces them all, and
    /// removeRankUserData drops one once a fight starts.
    /// </summary>
    private List<RankUserData> m_RankBattleList = new List<RankUserData>();

    /// <summary>
    /// Number returned by the server when a fight starts; endRankBattle sends it back to close that
    /// fight.
    /// </summary>
    private int m_nPtnNum;
    private bool m_bWinner;

    private int m_RsRkCnt;
    private int m_nTopRkIdx;

    private string BattleTimeStr = "UBT";

    private RankUserData m_pBattleUser;

    private int m_nUpgradeClsCnt;

    public bool[] m_nUpgradeClsResult = new bool[3];

    /// <summary>
    /// Snapshots taken in recive_RankFightEnd before the new values overwrite them, so before and
    /// after can be compared.
    /// </summary>
    public int m_nBeforRankNum;
    public int m_nBeforTopRkIdx;

    public int m_nRewardGoBell;
    public int m_nRewardActPw;

    private RankUserData m_pRankUIUserData;

    //<int, List<RankData>> --> RankTab Key, RankList
    private Dictionary<int, List<RankingData>> RankingListDic = new Dictionary<int, List<RankingData>>();
    //<int, DateTime> --> RankTab Key, lastUpdate Time
    private Dictionary<int, DateTime> RankingTimeListDic = new Dictionary<int, DateTime>();

    /// <summary>
    /// Set in setRankUserBattleData to the parsed server reset stamp plus 24 hours.
    /// </summary>
    private DateTime m_RankResetTime;

    public List<RankHisData> RankHisList = new List<RankHisData>();
    public DateTime rankResetTime
    {
        get { return m_RankResetTime; }
        set { m_RankResetTime = value; }
    }

    /// <summary>
    /// Parses the reply the same way as setRankUserBattleData, then closes the current UI and opens
    /// the rank battle main menu.
    /// </summary>
    public void setRankUserBattleDataOpenUI(Dictionary<string, object> _data)
    {
        setRankUserBattleData(_data);
        UIManager.instance.Dismiss_UI();
        UIManager.instance.addUIMenu(UI_InfoType.RankBattle_Main);
    }

    public void setRankUserBattleData(Dictionary<string, object> _data)
    {
        m_RankBattleList.Clear();

        int nRkNum = JsonDecode.toInt(JsonKey.RkNum, _data);

        m_RsRkCnt = JsonDecode.toInt(JsonKey.FreeRsCnt, _data);
        m_nTopRkIdx = JsonDecode.toInt(JsonKey.TopRkIdx, _data);

        m_RankResetTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.RkRsTm, _data));
        m_RankResetTime = m_RankResetTime.AddHours(24);

        // My entry holds only the user ID and rank number; the rest of the reply fills the
        // counters and the opponent list.
        m_pMyRankBattleData = new RankUserData(UserMain.instance.UserID, nRkNum);

        m_nDayRankCnt = JsonDecode.toInt(JsonKey.DayRkCnt, _data);

        // The stored cool time is reloaded only while battles remain today. Once the daily maximum
        // is reached, m_BattleCoolTime keeps whatever value it already had.
        if (m_nDayRankCnt < DefineClass.Max_DayUserBattleCnt)
        {
            if (UnityEngine.PlayerPrefs.HasKey(BattleTimeStr))
            {
                string _timeStr = UnityEngine.PlayerPrefs.GetString(BattleTimeStr);
                m_BattleCoolTime = TimeManager.instance.ParseExact(_timeStr);
            }
        }

        updateRankUserBattleList(JsonDecode.toList(JsonKey.PtnRkInfos, _data));
    }

    /// <summary>
    /// Clearing the timestamps makes haveRanking return false for every tab until updateRankList
    /// refills it. Deleting the key stops the cool time from being restored by the next
    /// setRankUserBattleData.
    /// </summary>
    public void removeBattleTimeKey()
    {
        RankingTimeListDic.Clear();
        UnityEngine.PlayerPrefs.DeleteKey(BattleTimeStr);
    }

    /// <summary>
    /// Sets the cool time nMin minutes from now and stores it under BattleTimeStr in TimeManager's
    /// m_sTimeParser format; setRankUserBattleData reads that string back with ParseExact. A fight
    /// start passes gRankBattle_MINITE, and both reset replies pass its negative, which puts the
    /// time in the past.
    /// </summary>
    private void saveRankBattleTime(int nMin)
    {
        m_BattleCoolTime = TimeManager.instance.Now.AddMinutes(nMin);
        UnityEngine.PlayerPrefs.SetString(BattleTimeStr, m_BattleCoolTime.ToString(TimeManager.instance.m_sTimeParser));
    }

    // 대전 횟수 초기화 했을때
    public void setResetCntData(Dictionary<string, object> _data)
    {
        // Places the cool time as far before now as a fight start places it after now.
        saveRankBattleTime(-DefineClass.gRankBattle_MINITE);

        m_RsRkCnt = JsonDecode.toInt(JsonKey.RsRkCnt, _data);
        m_nDayRankCnt = JsonDecode.toInt(JsonKey.DayRkCnt, _data);

        // 차감
        UserMain.instance.updateSeverPoint((MoneyType)JsonDecode.toInt(JsonKey.ItTp, _data), JsonDecode.toLong(JsonKey.ItNum, _data));
    }


    // 쿨타임 초기화 했을때
    public void setResetCoolData(Dictionary<string, object> _data)
    {
        // Only the cool time is pushed back here. The daily counters stay as they were, and the
        // GoBell value from the reply is handed to updateSeverPoint.
        saveRankBattleTime(-DefineClass.gRankBattle_MINITE);

        UserMain.instance.updateSeverPoint(MoneyType.GoBell, JsonDecode.toInt(JsonKey.GoBell, _data));
    }

    private void upgradeBattleResultLog(int nWinLose)
    {
        m_nUpgradeClsCnt = nWinLose >> 3;

        int nRestUpgradeClsCnt = nWinLose - (m_nUpgradeClsCnt << 3);

        int[] n2SquareRoot = new int[] { 0, 1, 2, 4, 8 };
        for (int ii = 1; ii <= m_nUpgradeClsCnt; ++ii)
        {
            m_nUpgradeClsResult[ii - 1] = ((nRestUpgradeClsCnt & n2SquareRoot[ii]) == 0) ? false : true;
        }
    }

    #region getProperty
    public RankUserData myRankData
    {
        get { return m_pMyRankBattleData; }
    }

    public int todayBattleCnt
    {
        get { return m_nDayRankCnt; }
        set { m_nDayRankCnt = value; }
    }

    public int todayResetBattleCnt
    {
        get { return m_RsRkCnt; }
    }

    public DateTime BattleCoolTime
    {
        get { return m_BattleCoolTime; }
    }

    public int upBattleCnt
    {
        get { return m_nUpgradeClsCnt; }
    }

    public List<RankUserData> rankUserList
    {
        get { return m_RankBattleList; }
    }

    /// <summary>
    /// True when the top rank index received after the last fight is smaller than the one saved
    /// just before it. recive_RankFightEnd sets both values, so the result only means something
    /// after a fight ends.
    /// </summary>
    public bool isBestRank
    {
        get { return m_nTopRkIdx < m_nBeforTopRkIdx; }
    }
    #endregion

    #region UserRankBattleData 관련
    public int getRankUserBattleListCount()
    {
        return m_RankBattleList.Count;
    }

    /// <summary>
    /// Each element of _data must itself be a List&lt;object&gt; that RankUserData can parse, or
    /// the cast throws. An empty list leaves no opponents.
    /// </summary>
    public void updateRankUserBattleList(List<object> _data)
    {
        m_RankBattleList.Clear();
        for (int ii = 0; ii < _data.Count; ++ii)
        {
            m_RankBattleList.Add(new RankUserData((List<object>)_data[ii]));
        }
    }

    /// <summary>
    /// Null entries and entries not in the list are ignored; matching uses List.Contains, so it
    /// follows the equality of RankUserData.
    /// </summary>
    public void removeRankUserData(RankUserData _pData)
    {
        if (_pData != null)
        {
            if (m_RankBattleList.Contains(_pData))
                m_RankBattleList.Remove(_pData);
        }
    }

    /// <summary>
    /// The prefab group is ClsID / 5 clamped to 0..5, and the mark inside it is 4 - ClsID % 5,
    /// except group 0, which always uses mark 4. ClsID 7 gives RankMark_1 with mark 2, ClsID 3
    /// gives RankMark_0 with mark 4, and ClsID 31 clamps to RankMark_5 with mark 3. Returns null
    /// when the table has no row for _RkNum.
    /// </summary>
    public UnityEngine.GameObject getRankMarkObj(int _RkNum)
    {
        UserBattleTableData _pData = TableDataManager.instance.getUserBattleTable(_RkNum);
        if (_pData == null)
            return null;

        int _img = UnityEngine.Mathf.Clamp(_pData.ClsID / 5, 0, 5);

        UnityEngine.GameObject _pObj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI_RH/RankBattleUI/RankMark_" + _img)) as UnityEngine.GameObject;

        _pObj.GetComponent<RankBattleIcon>().setRankMark(_img == 0 ? 4 : 4 - _pData.ClsID % 5);
        return _pObj;
    }

    /// <summary>
    /// Returns an empty string rather than null when no table row exists for _RkNum.
    /// </summary>
    public string getRankClassUIStr(int _RkNum)
    {
        UserBattleTableData _pData = TableDataManager.instance.getUserBattleTable(_RkNum);
        if (_pData == null)
        {
            return string.Empty;
        }

        return _pData.RkNm;
    }
    #endregion

    public RankUserData battleEnemyUser
    {
        get { return m_pBattleUser; }
        set { m_pBattleUser = value; }
    }

    /// <summary>
    /// battleEnemyUser must be set before this call. Its ID, rank number and MonFP are sent, and
    /// the reply goes to recive_RankFight.
    /// </summary>
    public void startRankBattle()
    {
        NetManager.instance.Send_RankFight(battleEnemyUser.UserID, battleEnemyUser.RkNum, battleEnemyUser.MonFP, recive_RankFight);
    }

    //대전 후의 대전 리스트 갱신해주고 시간 저장 로비로
    private void recive_RankFight(Dictionary<string, object> _pData)
    {
        // The cool time starts here, so it counts from the fight start. The opponent is removed so
        // it is no longer offered until the list is refetched.
        saveRankBattleTime(DefineClass.gRankBattle_MINITE);

        m_nDayRankCnt = JsonDecode.toInt(JsonKey.DayRkCnt, _pData);
        m_nPtnNum = JsonDecode.toInt(JsonKey.PtnNum, _pData);

        removeRankUserData(battleEnemyUser);

        // Saves the UI stack, shows loading and releases all UI before Main switches to the battle
        // load state.
        UserBattleRun();
    }

    // 대전 종료 됐을때
    public void endRankBattle(bool bWin)
    {
        // m_bWinner is kept for recive_RankFightEnd, which uses it to pick the win or lose screen.
        m_bWinner = bWin;
        NetManager.instance.Send_RankFightEnd(m_nPtnNum, bWin, recive_RankFightEnd, recive_RankFightError);
    }

    /// <summary>
    /// When the end report fails, the opponent list is discarded and refetched. Whether that
    /// refetch succeeds or fails, the battle is released and Main goes to EndGame.
    /// </summary>
    private void recive_RankFightError(Dictionary<string, object> _pData)
    {
        m_RankBattleList.Clear();
        NetManager.instance.Send_getRankMatchUsers(reciveError_RankUserList, allError);
    }

    private void reciveError_RankUserList(Dictionary<string, object> _pData)
    {
        instance.updateRankUserBattleList(JsonDecode.toList(JsonKey.PtnRkInfos, _pData));

        BattleManager.instance.set_BattleState(BattleState.ReleaseBattle);
        Main.instance.set_State(MainState.EndGame);
    }

    private void allError(Dictionary<string, object> _pData)
    {
        BattleManager.instance.set_BattleState(BattleState.ReleaseBattle);
        Main.instance.set_State(MainState.EndGame);
    }

    private void recive_RankFightEnd(Dictionary<string, object> _pData)
    {
        // Both before-values must be read here, before m_nTopRkIdx and the rank data are
        // overwritten below.
        m_nBeforRankNum = m_pMyRankBattleData.RkNum;
        m_nBeforTopRkIdx = m_nTopRkIdx;
        int nNewRankNum = JsonDecode.toInt(JsonKey.RkNum, _pData);

        // The tutorial flag is set only for a win when the server reports MaxScvWin as 1.
        if (m_bWinner && (JsonDecode.toInt(JsonKey.MaxScvWin, _pData) == 1))
        {
            TutoManager.instance.firstRankWin = true;
        }

        // 보상 골드
        m_nRewardGoBell = JsonDecode.toInt(JsonKey.GoBell, _pData);

        // 보상 행동력
        int nPre = (int)UserMain.instance.playerPoint(MoneyType.ActPw);
        // The reward shown is the rise over the points held before. With 10 before and 25 from the
        // server, m_nRewardActPw ends at 15. The value from the reply goes to updateSeverPoint
        // before the subtraction.
        m_nRewardActPw = JsonDecode.toInt(JsonKey.ActPw, _pData);
        UserMain.instance.updateSeverPoint(MoneyType.ActPw, m_nRewardActPw);
        m_nRewardActPw = m_nRewardActPw - nPre;

        m_nTopRkIdx = JsonDecode.toInt(JsonKey.TopRkIdx, _pData);

        m_pMyRankBattleData.setRankData(nNewRankNum);

        // Unlike the error path, this path leaves the battle state alone. It opens the win or lose
        // screen, then refetches opponents into recive_RankUserList.
        UIManager.instance.addUIMenu(m_bWinner ? UI_InfoType.PvPWin : UI_InfoType.PvPLose);

        m_RankBattleList.Clear();
        NetManager.instance.Send_getRankMatchUsers(recive_RankUserList);

    }

    // 업데이트된 리스트를 받아서 저장.
    private void recive_RankUserList(Dictionary<string, object> _pData)
    {
        instance.updateRankUserBattleList(JsonDecode.toList(JsonKey.PtnRkInfos, _pData));
    }

    private void UserBattleRun()
    {
        UIManager.instance.save_UI();
        UIManager.instance.showLoading(true);
        UIManager.instance.hide_BotBtn(true);
        UIManager.instance.release_AllUI();
        Main.instance.set_State(MainState.LoadUserBattle);
    }


    #region Ranking Page
    /// <summary>
    /// Appends server rows after the own row that updateRankList may already have added. A row
    /// whose rank equals nMyRank is skipped so the player appears only once; with TOP100, nMyRank
    /// is -1, so no real rank matches it. Parsing stops once the list holds 100 entries, own row
    /// included, so with an own row at most 99 server rows are added.
    /// </summary>
    private void setParsingRank(List<RankingData> _pPoint, Dictionary<string, object> _pData, int nMyRank)
    {
        List<object> _values = (List<object>)JsonDecode.toDic(JsonKey.RnRkLst, _pData)[JsonKey.Data];

        RankingData _pDdata = null;

        for (int ii = 0; ii < _values.Count; ++ii)
        {
            _pDdata = new RankingData((List<object>)_values[ii]);

            if (_pDdata.UserRk != nMyRank)
            {
                // MyRank가 리스트에 이미 있으면 추가 안함
                _pPoint.Add(_pDdata);
            }

            if (_pPoint.Count >= 100)
                break;
        }
    }

    /// <summary>
    /// Uses the same 100-entry cap. Every row goes through the guild constructor and is tagged with
    /// the GudRkFlg value from the reply.
    /// </summary>
    private void setParsingGuildRank(List<RankingData> _pPoint, Dictionary<string, object> _pData)
    {
        List<object> _values = JsonDecode.toList(JsonKey.GudLst, _pData);
        int nRankFlag = JsonDecode.toInt(JsonKey.GudRkFlg, _pData);
        RankingData _pDdata = null;

        for (int ii = 0; ii < _values.Count; ++ii)
        {
            _pDdata = new RankingData((List<object>)_values[ii], true, nRankFlag);
            
            _pPoint.Add(_pDdata);

            if (_pPoint.Count >= 100)
                break;
        }
    }

    /// <summary>
    /// Packs both tab types into one cache key, with the main type shifted above the low four bits.
    /// Main 2 with small tab 3 gives (2 &lt;&lt; 4) + 3 = 35. Small tab values must stay below 16,
    /// or keys of different main types collide.
    /// </summary>
    public int getRankKey(RankingTabType _mainType, RankingSmallTabType _tabType)
    {
        return ((int)_mainType << 4) + (int)_tabType;
    }

    /// <summary>
    /// Throws KeyNotFoundException when updateRankList has not yet stored this key.
    /// </summary>
    public List<RankingData> getRankList(RankingTabType _mainType, RankingSmallTabType _tabType)
    {
        int nKey = getRankKey(_mainType, _tabType);
        return RankingListDic[nKey];
    }

    /// <summary>
    /// A cached list is fresh only when both dictionaries hold the key, the list is not empty and
    /// its age is within a limit. The limit is 2 minutes when main and small tab are both 0, 4
    /// minutes for Guild and 15 minutes otherwise. A list fetched 3 minutes ago is stale on tab 0/0
    /// but fresh on a non-guild tab.
    /// </summary>
    public bool haveRanking(RankingTabType _mainType, RankingSmallTabType _tabType)
    {
        int nKey = getRankKey(_mainType, _tabType);

        if (RankingListDic.ContainsKey(nKey) && RankingTimeListDic.ContainsKey(nKey))
        {
            if (RankingListDic[nKey].Count > 0)
            {
                if ((int)_mainType == 0 && (int)_tabType == 0)
                    return ((TimeManager.instance.Now - RankingTimeListDic[nKey]).TotalMinutes <= 2);
                else if (_mainType == RankingTabType.Guild)
                    return ((TimeManager.instance.Now - RankingTimeListDic[nKey]).TotalMinutes <= 4);
                else
                    return ((TimeManager.instance.Now - RankingTimeListDic[nKey]).TotalMinutes <= 15);
            }
        }

        return false;
    }

    /// <summary>
    /// Stamps the key with the current time, empties or creates its list, then rebuilds it with the
    /// player's own row first and the parsed server rows after it.
    /// </summary>
    public void updateRankList(RankingTabType _mainType, RankingSmallTabType _tabType, Dictionary<string, object> _pData)
    {
        int nKey = getRankKey(_mainType, _tabType);

        if (RankingTimeListDic.ContainsKey(nKey) == false)
        {
            RankingTimeListDic.Add(nKey, TimeManager.instance.Now);
        }
        else
        {
            RankingTimeListDic[nKey] = TimeManager.instance.Now;
        }

        if (RankingListDic.ContainsKey(nKey))
        {
            RankingListDic[nKey].Clear();
        }
        else
        {
            RankingListDic.Add(nKey, new List<RankingData>());
        }

        if (_mainType != RankingTabType.Guild)
        {
            int nMyRank = -1;

            // TOP100 gets no own row; every other small tab puts it at the head of the list.
            if (_tabType != RankingSmallTabType.TOP100)
            {
                // 내 정보 저장
                nMyRank = JsonDecode.toInt(JsonKey.MyRk, _pData);
                int nMyRkVal = JsonDecode.toInt(JsonKey.MyRkVal, _pData);

                // For small tab 0, the server value is replaced by the party power computed
                // locally for the Rank dungeon.
                if((int)_tabType == 0)
                {
                    nMyRkVal = UserMain.instance.get_PartyPower(DungeonType.Rank);
                }

                RankingListDic[nKey].Add(new RankingData(nMyRank, nMyRkVal));
            }

            // Ranking 저장
            setParsingRank(RankingListDic[nKey], _pData, nMyRank);
        }
        else
        {
            // The own guild row is added only when the player has a guild. GudRkFlg selects the
            // fields: 0 reads GudFPRk and GudMonFP, and any other value reads GudRk and GudP. The
            // guild name comes from GuildManager, not from the reply.
            if (UserMain.instance.GuildIdx != 0)
            {
                int nMyRank = 0;
                int nMyPoint = 0;
                int guildIdx = 0;
                string guildName = GuildManager.instance.myGuildData.name;
                int nRankFlag = JsonDecode.toInt(JsonKey.GudRkFlg, _pData);
                if (nRankFlag == 0)
                {
                    guildIdx = JsonDecode.toInt(JsonKey.GudIdx, _pData);
                    nMyRank = JsonDecode.toInt(JsonKey.GudFPRk, _pData);
                    nMyPoint = JsonDecode.toInt(JsonKey.GudMonFP, _pData);
                }
                else
                {
                    guildIdx = JsonDecode.toInt(JsonKey.GudIdx, _pData);
                    nMyRank = JsonDecode.toInt(JsonKey.GudRk, _pData);
                    nMyPoint = JsonDecode.toInt(JsonKey.GudP, _pData);
                }

                RankingListDic[nKey].Add(new RankingData(guildIdx, nMyRank, nMyPoint, guildName, true, nRankFlag));
            }

            setParsingGuildRank(RankingListDic[nKey], _pData);
        }
    }
    #endregion

    // 랭킹전 배틀 기록 받아오는거
    public void setRankHis(Dictionary<string, object> _pData)
    {
        // The history is rebuilt from scratch on each call, from the Data entry inside the RkHis
        // object.
        RankHisList.Clear();
        List<object> _values = (List<object>)JsonDecode.toDic(JsonKey.RkHis, _pData)[JsonKey.Data];

        for(int ii = 0; ii < _values.Count; ++ii)
        {
            RankHisList.Add(new RankHisData((List<object>)_values[ii]));
        }
    }


    public RankUserData UIRankUIUserData
    {
        get { return m_pRankUIUserData; }
        set { m_pRankUIUserData = value; }
    }
}
