/*
 * Holds the signed-in player's state in one lazily created singleton, UserMain.instance, and keeps
 * it in step with the server. Server replies come in as MiniJSON-style dictionaries and lists.
 * set_UserData and the set_* loaders copy them into the private fields and dictionaries, and
 * updateSeverPoint overwrites single balances with absolute values. Three currencies refill over
 * time from a stored timestamp: WtBell every 5 minutes, SkPo every 10 and PdCnt every 60. Their
 * getters and timer strings first credit the whole periods that have passed. Stage progress, party
 * layouts saved in PlayerPrefs, and the crafting and guide checks all read this shared state.
 * releasePlayerData drops the instance, so the next access builds a fresh one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using MiniJSON;

public class UserMain {

    #region PlayerData

    /// <summary>
    /// Server account id; it is also part of every PlayerPrefs key built below, so local saves are
    /// kept apart per account.
    /// </summary>
    private long m_UserID;
    private string m_UserNickName;
    /// <summary>
    /// Decoded from RepMonIdx in set_UserData and exposed through RepMonIdx.
    /// </summary>
    private int m_UserRepMonIdx;        //대표 몬스터
    /// <summary>
    /// Decoded from BdIdx in set_UserData and exposed through FrmIdx.
    /// </summary>
    private int m_UserFrmIdx;       //테두리           
    /// <summary>
    /// Raised only through updatePlayerLvExp or a full set_UserData. The WtBell cap is looked up
    /// from this level.
    /// </summary>
    private int m_UserLevel;          //LV
    private int m_UserExp;            //Exp
    /// <summary>
    /// Balance fields from m_ActPw to m_PdCnt are read through playerPoint, checked by
    /// checkPlayerPoint, overwritten by updateSeverPoint and shifted by addPlayerPoint.
    /// </summary>
    private int m_ActPw;        //activity Point
    /// <summary>
    /// Gold is the only balance stored as long; the other balances are int, and updateSeverPoint
    /// casts the incoming long down for them.
    /// </summary>
    private long m_Gold;        //Gold
    private int m_GoBell;       //GoblinBell
    private int m_WtBell;       //워터벨
    private int m_SvBell;       //실버벨
    private int m_BlkCo;        //블랙코인
    private int m_RedCo;        //레드코인
    private int m_SkPo;     //skill Point
    private int m_RsWkDgnCnt;       //일일던전 도전횟수
    private int m_RsEquiDgnCnt;     //일일 장비던전 도전횟수
    private int m_RsTmTwrCnt;       //타임타워 도전횟수
    private int m_DwTk;     //골드십자 열쇠
    private int m_DiaDwTk;      //다이아 십자 열쇠
    private int m_EvdafenIDX;      //엘바 인덱스
    private int m_PdCnt;        //앰비션
    private int m_ClrTk;        //엘리트 열쇠
    /// <summary>
    /// Public and decoded straight from TtlFlg in set_UserData.
    /// </summary>
    public int m_TtlFlg;        //타워 매일 보상 수령 체크   
    /// <summary>
    /// Filled from the GudInfo block of set_UserData when present.
    /// </summary>
    private int m_nGuildIDX = 0;    //길드 인덱스 0이면 길드가 없다는 얘기

    //일일 던전 입장 횟수
    private int m_nDailyDungeonCnt = 0;
    /// <summary>
    /// Daily and equipment dungeon entry totals. The server sends them, and
    /// reset_LobbyDungeonEnterCount recomputes them from per-world counts.
    /// </summary>
    private int m_nEquipmentDungeonCnt = 0;

    /// <summary>
    /// Free entry counts that get_RealRaidFreeCnt and get_RealPVPFreeCnt refill to 5 when the
    /// calendar day changes.
    /// </summary>
    private int m_nRealRaidFreeCnt = 0;
    private int m_nRealPVPFreeCnt = 0;

    /// <summary>
    /// Stamps of the last set or refill of the free counts; only their Day component is compared.
    /// </summary>
    private DateTime m_RealRaidFreeCntTime = DateTime.Now;
    /// <summary>
    /// Left at default(DateTime) until set_RealPVPFreeCnt runs, which set_UserData always calls.
    /// </summary>
    private DateTime m_RealPVPFreeCntTime;

    //엘리트 개방 라운드 스테이지
    private int m_NormalStageIndex;     //노말스테이지 인덱스
    /// <summary>
    /// Highest cleared elite stage index; set_StageClear only ever raises it.
    /// </summary>
    private int m_EliteStageIndex;      //엘리트스테이지 인덱스

    /// <summary>
    /// WtBell cap, taken from the experience table row for the current level by
    /// updateMaxWtBellPoint.
    /// </summary>
    private int m_MaxWtBellPoint;       //생기 최대값
    /// <summary>
    /// SkPo cap, taken from the VIP table row for VIPLv by updateMaxSkPo.
    /// </summary>
    private int m_MaxSkPo;      // 스크포최대값

    /// <summary>
    /// VIP level and points are written only by set_UserData and setUserVipData.
    /// </summary>
    private int m_VIPLv;        //vip 레벨
    private int m_VIPPoint;     //vip 포인트

    /// <summary>
    /// Counters below are plain server values with public setters.
    /// </summary>
    private int m_RsWtBellCnt;      //생기 리셋 카운터    

    private int m_GoGsCnt;      //골드구스 구매횟수

    private int m_BuySkPCnt;        //스크포 구매횟수

    /// <summary>
    /// Start of the current WtBell refill period; each 5 minutes past it is worth one point until
    /// the cap is reached.
    /// </summary>
    private DateTime WtBellatime = DateTime.Now;    //생기 리셋 타임
    /// <summary>
    /// Start of the current SkPo refill period, in 10 minute steps.
    /// </summary>
    public DateTime SkPoTime = DateTime.Now;  // 스크포 리셋 타임
    /// <summary>
    /// Start of the current PdCnt refill period, in 60 minute steps.
    /// </summary>
    private DateTime PdCntTime = DateTime.Now;  // 엠비션 리셋 타임

    /// <summary>
    /// Raw string from the server, returned as is by monthPayEndTime.
    /// </summary>
    private string m_MonthPayTime;  //월정액 구매 종료 시간

    /// <summary>
    /// Updated by update_SpDoyeonData; a gauge of 100 or more together with the flag can trigger a
    /// tutorial step.
    /// </summary>
    public int SpDungeonGauge;      // 스폐셜 던전 유물 게이지
    public bool SpDungeonFlag;      // 스폐셜 던전 유물 플래그

    // 뽑기 관련 데이터
    private DateTime m_GoldGachaTime = DateTime.Now;
    /// <summary>
    /// Free draw timers are refreshed only when set_UserData runs with _CashCheck false. A missing
    /// key resets them to TimeManager's current time.
    /// </summary>
    private DateTime m_GoBellGachaTime = DateTime.Now;
    private int m_GachaMileageGauge;
    private int m_SaleGoBellDrawItem;
    private int m_FirstDrawItem;

    /// <summary>
    /// Stays DateTime.MinValue until the MonEv4GageTm key appears in a full set_UserData.
    /// </summary>
    private DateTime m_MonEv4GageTm = DateTime.MinValue; //마일리지 만료 시간
    /// <summary>
    /// Shop close times come from the top-level reply dictionary, not from the UserInfo block.
    /// </summary>
    private DateTime m_GoblinShopCloseTime = DateTime.Now;
    private DateTime m_BlackMarketCloseTime = DateTime.Now;

    private int m_FreeChatCnt;

    /// <summary>
    /// Recreated on every set_UnitData(Dictionary) call and then updated from the UserPols block.
    /// </summary>
    public UnitPolHis m_UnitPolHis;

    /// <summary>
    /// Notification flags are loaded from PlayerPrefs in the constructor and replaced by
    /// set_NotificationOption.
    /// </summary>
    private bool[] m_aSystemOptionArr;
    private bool[] m_aNotificationOptionArr;

    /// <summary>
    /// Filled from the LvPkg key of set_UserData and exposed read-only as lvPkgBuyValue.
    /// </summary>
    private long m_lLvPkgBuyValue;

    /// <summary>
    /// Cached stage indexes of world 1, resolved from the stage table on first use. Zero means not
    /// resolved yet.
    /// </summary>
    private int m_n1World3StageIndex;
    private int m_n1WorldLastStageIndex;
    #endregion




    /// <summary>
    /// Backing field of the instance singleton; releasePlayerData sets it back to null.
    /// </summary>
    private static UserMain m_pUser = null;

    /// <summary>
    /// Keyed by unit table id. Entries may hold only pieces (evolutionNum below 1), and haveUnit
    /// and get_UnitCount skip those.
    /// </summary>
    Dictionary<int, UnitData> m_DicUnitData = new Dictionary<int, UnitData>();  //보유중인 유닛리스트
    /// <summary>
    /// Upgrade and equipment material stacks keyed by material table id. They are rebuilt wholesale
    /// by the set_* loaders and patched by updateSeverPoint.
    /// </summary>
    Dictionary<int, UpgradeUnitMatData> m_DicUpgradeUnitMatData = new Dictionary<int, UpgradeUnitMatData>();
    Dictionary<int, EquipmentMatData> m_DicEquipmentMatData = new Dictionary<int, EquipmentMatData>();
    /// <summary>
    /// Etc item counts keyed by item id. Sellable items, polishing tickets and the level-up items
    /// checked in checkUnitLvUp all live here.
    /// </summary>
    Dictionary<int, int> m_DicEtcItemData = new Dictionary<int, int>();

    List<PostData> m_ListPostData = new List<PostData>();

    /// <summary>
    /// Entry count per world index from set_DungeonData. set_DungeonEnterCount writes one value to
    /// every key that shares the bits above the low 9.
    /// </summary>
    Dictionary<int, int> m_DicDungeonEnterCount = new Dictionary<int, int>();
    /// <summary>
    /// Star count per stage index. A count above zero is what counts as cleared in the unlock and
    /// progress checks.
    /// </summary>
    Dictionary<int, int> m_DicStageStarNumData = new Dictionary<int, int>();
    /// <summary>
    /// Whether the extra reward of a stage has been taken.
    /// </summary>
    Dictionary<int, bool> m_DicStageExtraReward = new Dictionary<int, bool>();
    Dictionary<int, int> m_DicClearCountData = new Dictionary<int, int>();   //엘리트 던전 수행횟수
    Dictionary<int, int> m_DicStageResetCountData = new Dictionary<int, int>();  //엘리트 던전 리섯카운터
    /// <summary>
    /// Bit sets of owned thumbnails, one row per thumbnail type and 64 ids per long.
    /// setHaveThumbnailList replaces this array.
    /// </summary>
    long[,] m_nHaveThumbnails = new long[3, 2]; //3 > 몬스터, 특수배경, 몬스터 배경 / 2 > 2단어

    public NoticeData noticeData = new NoticeData();

    /// <summary>
    /// Raw list from BufEvtLst, handed out unchanged by get_BuffEventData.
    /// </summary>
    List<object> m_BuffEventData = new List<object>();
    #region 업적
    /// <summary>
    /// Achievement progress keyed by achievement index; get_AchieveData searches it by type and
    /// world.
    /// </summary>
    Dictionary<int, AchieveData> m_AchieveDataDic = new Dictionary<int, AchieveData>();
    #endregion


    /// <summary>
    /// The constructor is private, so the only way in is through instance. It reads the saved
    /// notification flags at once, so addLocalTimeNoti has an array to check.
    /// </summary>
    private UserMain()
    {
        NotificationOptionValue = get_NotificationOption();
    }

    #region PlayerData Property

    public long UserID
    {
        get { return m_UserID; }
        set { m_UserID = value; }
    }
    public string SaveTapSlotName
    {
        // PlayerPrefs key per market and user, used by set_UserData to restore the chosen tap
        // skill slot.
        get { return string.Format(TextData.StatInfoText[15], PlatformManager.instance.MarketID, UserID); }
    }
    public string SaveRealRaidName
    {
        get { return string.Format(TextData.StatInfoText[12], PlatformManager.instance.MarketID, UserID); }
    }
    public long lvPkgBuyValue
    {
        get { return m_lLvPkgBuyValue; }
    }
    public string get_SaveLevelPackageName(int _packageIndex)
    {
        // Builds on get_PlayerPrefsSaveName, so the key differs per market, server and user as
        // well as per package.
        return TextData.FormatText(TextData.StatInfoText[44], "LevelPackage", get_PlayerPrefsSaveName(), _packageIndex);
    }
    public string get_GrowPackageSaveName()
    {
        return TextData.FormatText(TextData.StatInfoText[12], "GrowPackage", get_PlayerPrefsSaveName());
    }

    /// <summary>
    /// The grow package popup is shown only when level event data exists, its GwFlg is 0 and
    /// today's value has not been stored under the grow package key.
    /// </summary>
    public bool check_GrowPackagePop()
    {
        LevelEventData _pLev = EventManager.instance.levelEventData;
        if (_pLev == null)
            return false;

        if (_pLev.GwFlg != 0)
            return false;

        if (check_SameTodayValue(get_GrowPackageSaveName()))
            return false;

        return true;
    }

    /// <summary>
    /// True only when the key exists and its stored int equals TimeManager's TodayValue. A missing
    /// key counts as not seen today.
    /// </summary>
    public bool check_SameTodayValue(string _saveKeyName)
    {
        if (PlayerPrefs.HasKey(_saveKeyName) == false)
            return false;

        if (TimeManager.instance.TodayValue == PlayerPrefs.GetInt(_saveKeyName))
            return true;

        return false;
    }

    string get_PlayerPrefsSaveName()
    {
        // Shared key prefix built from market id, server index and user id, so saves do not cross
        // accounts or servers.
        return TextData.FormatText(TextData.StatInfoText[44], PlatformManager.instance.MarketID, URLData.ServerData.Index,UserID);
    }

    #endregion
    public static UserMain instance
    {
        // Lazy creation on first access; later accesses return the same object until
        // releasePlayerData clears it.
        get
        {
            if (m_pUser == null)
                m_pUser = new UserMain();

            return m_pUser;
        }
    }

    /// <summary>
    /// Only the static reference is cleared; objects that still hold the old instance keep its
    /// data.
    /// </summary>
    public void releasePlayerData() { m_pUser = null; }

    /// <summary>
    /// Each row is a [stageIndex, count] list. The dictionary is cleared first and, on a repeated
    /// stage index, the first row wins.
    /// </summary>
    public void set_ClearCount(List<object> stgEnterList)
    {
        m_DicClearCountData.Clear();
        for (int i = 0; i < stgEnterList.Count; i++)
        {
            List<object> stgList = (List<object>)stgEnterList[i];
            int stgIdx = Convert.ToInt32(stgList[0]);
            int clearCnt = Convert.ToInt32(stgList[1]);
            if (m_DicClearCountData.ContainsKey(stgIdx) == false)
            {
                m_DicClearCountData.Add(stgIdx, clearCnt);
            }
        }
    }

    /// <summary>
    /// Same [stageIndex, count] row layout as set_ClearCount, also cleared first with the first
    /// duplicate kept.
    /// </summary>
    public void set_StageResetCount(List<object> stgResetList)
    {
        m_DicStageResetCountData.Clear();
        for (int i = 0; i < stgResetList.Count; i++)
        {
            List<object> stgList = (List<object>)stgResetList[i];
            int stgIdx = Convert.ToInt32(stgList[0]);
            int stgResetCnt = Convert.ToInt32(stgList[1]);
            if (m_DicStageResetCountData.ContainsKey(stgIdx) == false)
            {
                m_DicStageResetCountData.Add(stgIdx, stgResetCnt);
            }
        }
    }

    /// <summary>
    /// Rows are [stageIndex, flag] and a flag of 1 means taken. Add is used, so a repeated stage
    /// index in one list throws.
    /// </summary>
    public void set_StageBonusRewardData(List<object> stgBonusList)
    {
        m_DicStageExtraReward.Clear();
        for (int i = 0; i < stgBonusList.Count; i++)
        {
            List<object> stgList = (List<object>)stgBonusList[i];
            int stageIndex = Convert.ToInt32(stgList[0]);
            bool bBounsReward = (Convert.ToInt32(stgList[1]) == 1);
            m_DicStageExtraReward.Add(stageIndex, bBounsReward);
        }
    }
    #region 업적
    /// <summary>
    /// Inserts or updates one achievement. An existing entry keeps its object and only gets new
    /// reward index and count.
    /// </summary>
    public void set_AchiData(int _achiIndex, int _rwdAchiIndex, int _exeCnt)
    {
        if (m_AchieveDataDic.ContainsKey(_achiIndex))
        {
            m_AchieveDataDic[_achiIndex].rwdIndex = _rwdAchiIndex;
            m_AchieveDataDic[_achiIndex].achieveCnt = _exeCnt;
        }
        else
        {
            m_AchieveDataDic.Add(_achiIndex, new AchieveData(_achiIndex, _rwdAchiIndex, _exeCnt));
        }
    }
    /// <summary>
    /// Adds every AchiLst row with Add and does not clear first. It expects an empty dictionary,
    /// since an index already present throws.
    /// </summary>
    public void set_AchiList(Dictionary<string, object> _data)
    {
        List<object> _pList = JsonDecode.toList(JsonKey.AchiLst, _data);
        for (int i = 0; i < _pList.Count; i++)
        {
            Dictionary<string, object> _pTemp = (Dictionary<string, object>)_pList[i];
            int _achiIndex = JsonDecode.toInt(JsonKey.AchiIdx, _pTemp);
            int _rwdAchiIndex = JsonDecode.toInt(JsonKey.RwdAchiIdx, _pTemp);
            int _exeCnt = JsonDecode.toInt(JsonKey.ExeCnt, _pTemp);

            m_AchieveDataDic.Add(_achiIndex, new AchieveData(_achiIndex, _rwdAchiIndex, _exeCnt));
        }
    }
    #endregion 업적
    /// <summary>
    /// 스테이지 스타 정보 셋팅
    /// </summary>
    public void set_StageStarData(List<object> stageStarList)
    {
        // Rows are [stageIndex, stars]. Clearing first makes the list the full truth, and the
        // first duplicate wins.
        m_DicStageStarNumData.Clear();
        for (int i = 0; i < stageStarList.Count; i++ )
        {
            List<object> stgStarList = (List<object>)stageStarList[i];
            int stageIndex = Convert.ToInt32(stgStarList[0]);
            int starCnt = Convert.ToInt32(stgStarList[1]);
            if (m_DicStageStarNumData.ContainsKey(stageIndex) == false)
            {
                m_DicStageStarNumData.Add(stageIndex, starCnt);
                
            }
        }
    }

    /// <summary>
    /// 서버에서 유저 데이터 가져온 걸 적용
    /// </summary>
    /// <param name="_data"></param>
    public void set_UserData(Dictionary<string, object> _data)
    {
        // After a full decode the local account record is refreshed; this overload always passes
        // _CashCheck false.
        set_UserData(_data, false);
        AccountManager.instance.updateLocalAccInfo(true);
    }

    /// <summary>
    /// Decodes the UserInfo block, plus some top-level keys of _data, into fields and other
    /// managers. With _CashCheck true, the gacha timers, shop close times, mileage expiry and first
    /// draw item are left untouched.
    /// </summary>
    public void set_UserData(Dictionary<string, object> _data, bool _CashCheck)
    {
        Dictionary<string, object> _pTemp = (Dictionary<string, object>)_data[JsonKey.UserInfo];
        JsonDecode.CheckDecode(ref m_UserNickName, JsonKey.NkNm, _pTemp);
        JsonDecode.CheckDecode(ref m_UserLevel, JsonKey.UserLv, _pTemp);
        JsonDecode.CheckDecode(ref m_UserExp, JsonKey.UserExp, _pTemp);
        JsonDecode.CheckDecode(ref m_ActPw, JsonKey.ActPw, _pTemp);
        JsonDecode.Decode(ref m_Gold, JsonKey.Gold, _pTemp);
        JsonDecode.Decode(ref m_GoBell, JsonKey.GoBell, _pTemp);
        JsonDecode.CheckDecode(ref m_WtBell, JsonKey.WtBell, _pTemp);
        JsonDecode.CheckDecode(ref m_SvBell, JsonKey.SvBell, _pTemp);
        JsonDecode.CheckDecode(ref m_BlkCo, JsonKey.BlkCo, _pTemp);
        JsonDecode.CheckDecode(ref m_RedCo, JsonKey.RedCo, _pTemp);
        JsonDecode.CheckDecode(ref m_SkPo, JsonKey.SkPo, _pTemp);
        JsonDecode.CheckDecode(ref m_RsWkDgnCnt, JsonKey.RsWkDgnCt, _pTemp);
        JsonDecode.CheckDecode(ref m_RsEquiDgnCnt, JsonKey.RsEquiDgnCnt, _pTemp);
        JsonDecode.CheckDecode(ref m_RsTmTwrCnt, JsonKey.RsTmTwrCnt, _pTemp);
        JsonDecode.CheckDecode(ref m_DwTk, JsonKey.GoldTwTk, _pTemp);
        JsonDecode.CheckDecode(ref m_DiaDwTk, JsonKey.DiaDwTk, _pTemp);
        JsonDecode.Decode(ref m_ClrTk, JsonKey.ClrTk, _pTemp);
        JsonDecode.CheckDecode(ref m_TtlFlg, JsonKey.TtlFlg, _pTemp);
        JsonDecode.CheckDecode(ref m_EvdafenIDX, JsonKey.EvdafenIdx, _pTemp);

        if (_pTemp.ContainsKey(JsonKey.DayRkCnt))
        {
            RankBattleManager.instance.todayBattleCnt = JsonDecode.toInt(JsonKey.DayRkCnt, _pTemp);
        }

        JsonDecode.CheckDecode(ref m_PdCnt, JsonKey.PdCnt, _pTemp);
        if (_pTemp.ContainsKey(JsonKey.PdTime))
        {
            PdCntTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.PdTime, _pTemp));
        }
        // Must run after UserLv has been decoded above, because the cap is looked up from
        // m_UserLevel.
        updateMaxWtBellPoint();
        if (_pTemp.ContainsKey(JsonKey.WtBellatime))
        {
            WtBellatime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.WtBellatime, _pTemp));
        }
        if (_pTemp.ContainsKey(JsonKey.SkPoTime))
        {
            SkPoTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.SkPoTime, _pTemp));
        }
		
        // Stage progress and profile ids follow; the VIP level read here feeds updateMaxSkPo
        // below.
        JsonDecode.CheckDecode(ref m_NormalStageIndex, JsonKey.StgIdx, _pTemp);
        JsonDecode.CheckDecode(ref m_EliteStageIndex, JsonKey.EltStgIdx, _pTemp);
        JsonDecode.CheckDecode(ref m_UserRepMonIdx, JsonKey.RepMonIdx, _pTemp);
        JsonDecode.CheckDecode(ref m_UserFrmIdx, JsonKey.BdIdx, _pTemp);
        JsonDecode.Decode(ref m_VIPLv, JsonKey.VIPLv, _pTemp);
        JsonDecode.Decode(ref m_VIPPoint, JsonKey.VIPP, _pTemp);
        JsonDecode.CheckDecode(ref m_RsWtBellCnt, JsonKey.RsWtBellCnt, _pTemp);
        JsonDecode.CheckDecode(ref m_GoGsCnt, JsonKey.GoGsCnt, _pTemp);
        JsonDecode.CheckDecode(ref m_BuySkPCnt, JsonKey.BuySkPCnt, _pTemp);
        JsonDecode.CheckDecode(ref GameData.InAppOn, JsonKey.ChShopBlc, _pTemp);
        JsonDecode.CheckDecode(ref DefineClass.FreeCompanyBossFreeResetCount, JsonKey.CmyFreeCnt, _pTemp);
        JsonDecode.CheckDecode(ref DefineClass.FreeCompanyBossResetDia, JsonKey.CmyPrice, _pTemp);
        // Placed after VIPLv is decoded so the SkPo cap matches the new VIP level.
        updateMaxSkPo();
        update_SpDoyeonData(_pTemp);


        if (_pTemp.ContainsKey(JsonKey.TapInfo))
        {
            TapManager.instance.set_TapData(_pTemp);
        }
        // A locally saved tap slot overrides the server value, and anything below 1 is forced to
        // 1.
        if (PlayerPrefs.HasKey(SaveTapSlotName))
        {
            GameData.battleTapSkillIDX = PlayerPrefs.GetInt(SaveTapSlotName);
        }
        if (GameData.battleTapSkillIDX < 1)
        {
            GameData.battleTapSkillIDX = 1;
        }

        // Everything in this block is skipped on a cash refresh, so running timers and shop states
        // are not reset.
        if (_CashCheck == false)
        {
            if (_pTemp.ContainsKey(JsonKey.GoldFreeTime))
            {
                m_GoldGachaTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.GoldFreeTime, _pTemp));
            }
            else
            {
                // A missing free time key stamps the current time.
                m_GoldGachaTime = TimeManager.instance.Now;
            }

            if (_pTemp.ContainsKey(JsonKey.GoBellFreeTime))
            {
                m_GoBellGachaTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.GoBellFreeTime, _pTemp));
            }
            else
            {
                m_GoBellGachaTime = TimeManager.instance.Now;
            }

            // These three keys are read from the top-level _data, not from the UserInfo block.
            if (_data.ContainsKey(JsonKey.GoblinShopTime))
            {
                m_GoblinShopCloseTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.GoblinShopTime, _data));
            }
            else
            {
                m_GoblinShopCloseTime = TimeManager.instance.Now;
            }
            if (_data.ContainsKey(JsonKey.BlackShopTime))
            {
                m_BlackMarketCloseTime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.BlackShopTime, _data));
            }
            else
            {
                m_BlackMarketCloseTime = TimeManager.instance.Now;
            }

            if (_data.ContainsKey(JsonKey.MonEv4GageTm))
            {
                m_MonEv4GageTm = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.MonEv4GageTm, _data));
            }
            if (_pTemp.ContainsKey(JsonKey.FirstDrawItem))
            {
                JsonDecode.Decode(ref m_FirstDrawItem, JsonKey.FirstDrawItem, _pTemp);
            }
            else
            {
                // A missing FirstDrawItem key resets the value to 0 instead of keeping the old
                // one.
                m_FirstDrawItem = 0;
            }
        }
        JsonDecode.CheckDecode(ref m_GachaMileageGauge, JsonKey.Gage, _pTemp);
        JsonDecode.CheckDecode(ref m_SaleGoBellDrawItem, JsonKey.SaleDrawGoBell, _pTemp);
        JsonDecode.CheckDecode(ref m_FreeChatCnt, JsonKey.Freechatcnt, _pTemp);

        if(_data.ContainsKey(JsonKey.GwEvt))
        {
            EventManager.instance.set_LevelEventData(JsonDecode.toDic(JsonKey.GwEvt, _data));
        }

        // The keys from here on are read from the top-level reply.
        JsonDecode.CheckDecode(ref m_MonthPayTime, JsonKey.MonthPay, _data);
        JsonDecode.CheckDecode(ref m_BuffEventData, JsonKey.BufEvtLst, _data);
        JsonDecode.CheckDecode(ref m_nDailyDungeonCnt, JsonKey.WkEnterCnt, _data);
        JsonDecode.CheckDecode(ref m_nEquipmentDungeonCnt, JsonKey.EquiEnterCnt, _data);

        //레이드필드는 여기에 숫자만 받아온다.
        if (_data.ContainsKey(JsonKey.CbrFreCnt))
        {
            // The raid count is routed through set_RealraidFreeCnt, so its day stamp is renewed as
            // well.
            int nTempRaidFreeCount = 0;
            JsonDecode.CheckDecode(ref nTempRaidFreeCount, JsonKey.CbrFreCnt, _data);
            set_RealraidFreeCnt(nTempRaidFreeCount);
        }

        // PvpTk is read unconditionally from UserInfo, which also restamps the PVP free count day.
        set_RealPVPFreeCnt(JsonDecode.toInt(JsonKey.PvpTk, _pTemp));

        if (_pTemp.ContainsKey(JsonKey.JoinTime))
        {
            //유저 생성 시간! 최초 진입시 서버에서 최초로 입력한 값 텍스트로 받아옴
            TimeManager.instance.setJoinTime(JsonDecode.toString(JsonKey.JoinTime, _pTemp));
        }


        if ( _data.ContainsKey(JsonKey.GudInfo) )
        {
            var _pGuildData = (Dictionary<string, object>)_data[JsonKey.GudInfo];
            // Without a GudInfo block, m_nGuildIDX keeps its previous value.
            JsonDecode.CheckDecode(ref m_nGuildIDX, JsonKey.GudIdx, _pGuildData);
        }

        //읍내로 이동할 때 여러가지
        string _strTownCheckTime = null;
        JsonDecode.CheckDecode( ref _strTownCheckTime, JsonKey.FreFstComTime, _pTemp );
        // The parsed time is stored on TownManager.
        TownManager.instance.townCheckTime = TimeManager.instance.ParseExact(_strTownCheckTime);

        //자유편성 리더만
        string _strFCTime = null;
        JsonDecode.CheckDecode( ref _strFCTime, JsonKey.FreCmyTime, _pTemp );
        // The parsed time is stored on FreeCompanyManager_2.
        FreeCompanyManager_2.instance.checkTimeData = TimeManager.instance.ParseExact(_strFCTime);

        //미니게임 보상 UI 클릭 데이터
        if (_data.ContainsKey(JsonKey.RwdUITcLst))
        {
            // Rows are [clickType, flag] and the map is rebuilt from scratch. Add is used, so a
            // repeated type in one list throws.
            List<object> rwdUITcLst = (List<object>)_data[JsonKey.RwdUITcLst];
            m_DicClickUIReward.Clear();
            for (int i = 0; i < rwdUITcLst.Count; i++)
            {
                List<object> tempList = (List<object>)rwdUITcLst[i];
                int tcIdx = Convert.ToInt32(tempList[0]);
                int tcFlag = Convert.ToInt32(tempList[1]);

                m_DicClickUIReward.Add(tcIdx, (tcFlag == 1));
            }
        }
        //특정 몬스터 진열대 보상 데이터
        if(_data.ContainsKey(JsonKey.RwdUpEvtLst))
        {
            // Rows are [eventIdx, monsterNum, flag]. Only rows with a nonzero event index and a
            // nonzero flag are kept.
            m_upEvtRewardList.Clear();
            List<object> rwdEvtLst = (List<object>)_data[JsonKey.RwdUpEvtLst];
            for (int i = 0; i < rwdEvtLst.Count; i++)
            {
                List<object> tempList = (List<object>)rwdEvtLst[i];
                int evtIdx = Convert.ToInt32(tempList[0]);
                int monNum = Convert.ToInt32(tempList[1]);
                int getFlag = Convert.ToInt32(tempList[2]);

                if (evtIdx != 0 && getFlag != 0)
                {
                    m_upEvtRewardList.Add(new EventRewardData(evtIdx, monNum, getFlag));
                }
            }
        }
        if(_data.ContainsKey(JsonKey.LvPkg))
        {
            // Only overwritten when the LvPkg key is present.
            m_lLvPkgBuyValue = JsonDecode.toLong(JsonKey.LvPkg, _data);
        }
    }

    /// <summary>
    /// The WtBell balance before the update is kept in GameData.PreTeamWtBell, then the balance and
    /// refill time are replaced from the result.
    /// </summary>
    public void updateRealRaidResult(Dictionary<string, object> _pData)
    {
        //유저 워터벨과 시간
        GameData.PreTeamWtBell = (int)instance.playerPoint(MoneyType.WtBell);
        JsonDecode.CheckDecode(ref m_WtBell, JsonKey.WtBell, _pData);
        if (_pData.ContainsKey(JsonKey.WtBellatime))
        {
            WtBellatime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.WtBellatime, _pData));
        }

    }

    /// <summary>
    /// Like updateRealRaidResult, but the PVP free count is also replaced when PvpTk is present.
    /// </summary>
    public void updatePvpResult(Dictionary<string, object> _pData)
    {
        if (_pData.ContainsKey(JsonKey.PvpTk))
        {
            set_RealPVPFreeCnt(JsonDecode.toInt(JsonKey.PvpTk, _pData));
        }

        //유저 워터벨과 시간
        GameData.PreTeamWtBell = (int)instance.playerPoint(MoneyType.WtBell);
        JsonDecode.CheckDecode(ref m_WtBell, JsonKey.WtBell, _pData);
        if (_pData.ContainsKey(JsonKey.WtBellatime))
        {
            WtBellatime = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.WtBellatime, _pData));
        }
    }

    /// <summary>
    /// Updates only the VIP fields; the SkPo cap is not recalculated here.
    /// </summary>
    public void setUserVipData(Dictionary<string, object> _data)
    {
        JsonDecode.Decode(ref m_VIPLv, JsonKey.VIPLv, _data);
        JsonDecode.Decode(ref m_VIPPoint, JsonKey.VIPP, _data);
    }

    /// <summary>
    /// 분석 된 던전 데이터 셋팅
    /// </summary>    
    public void set_DungeonData(Dictionary<string, object> _data)
    {
        // Each ComStgLst row starts with the world index and ends with that world's entry count.
        // The world table entry is reset or added from the whole row, and empty rows are skipped.
        List<object> _pList = JsonDecode.toList(JsonKey.ComStgLst, _data);
        for (int i = 0; i < _pList.Count; i++ )
        {
            List<object> stgList = (List<object>)_pList[i];
            if (stgList.Count > 0)
            {
                int worldIndex = Convert.ToInt32(stgList[0]);
                WorldTableData worldTableData = TableDataManager.instance.get_WorldTableData(worldIndex);
                if (worldTableData != null)
                {
                    worldTableData.reset_WorldData(stgList);
                }
                else
                {
                    TableDataManager.instance.add_WorldTableData(stgList);
                }
                
                //월드 입장 횟수
                int _worldCount = Convert.ToInt32(stgList[stgList.Count - 1]);
                if (m_DicDungeonEnterCount.ContainsKey(worldIndex))
                {
                    m_DicDungeonEnterCount[worldIndex] = _worldCount;
                }
                else
                {
                    m_DicDungeonEnterCount.Add(worldIndex, _worldCount);
                }
            }
        }
    }

    /// <summary>
    /// Recomputes the daily or equipment entry total from the per-world counts of worlds of that
    /// type that are open now. Worlds in one worldNum/8 group count once, so worldNum 16 and 17
    /// (both group 2) add only the first one met.
    /// </summary>
    public void reset_LobbyDungeonEnterCount(DungeonType _dungeonType)
    {
        if (_dungeonType == DungeonType.Daily)
        {
            m_nDailyDungeonCnt = 0;
        }
        else if (_dungeonType == DungeonType.Equip)
        {
            m_nEquipmentDungeonCnt = 0;
        }

        Dictionary<int, WorldTableData> worldTableDic = TableDataManager.instance.get_WorldTableDic();
        List<int> pworldList = new List<int>();
        foreach (WorldTableData _pData in worldTableDic.Values)
        {
            if (_pData.dungeonType != _dungeonType)
                continue;

            bool bTime = TimeManager.instance.checkDayWeekHourBit(_pData.weekValue, _pData.openTime);
            if (bTime)
            {
                // Integer division groups 8 consecutive world numbers together.
                int worldNum = _pData.worldNum / 8;
                if (!pworldList.Contains(worldNum))
                {
                    if (_pData.dungeonType == DungeonType.Daily)
                    {
                        m_nDailyDungeonCnt += get_DungeonEnterCount(_pData.worldIndex);
                    }
                    else if (_pData.dungeonType == DungeonType.Equip)
                    {
                        m_nEquipmentDungeonCnt += get_DungeonEnterCount(_pData.worldIndex);
                    }
                    pworldList.Add(worldNum);
                }
            }
        }
    }

    /// <summary>
    /// Returns the live dictionary, not a copy; callers that change it change the stored counts.
    /// </summary>
    public Dictionary<int, int> get_DungeonEnterCountDic()
    {
        return m_DicDungeonEnterCount;
    }

    public int get_DungeonEnterCount(int _worldIndex)
    {
        if (m_DicDungeonEnterCount.ContainsKey(_worldIndex))
        {
            return m_DicDungeonEnterCount[_worldIndex];
        }
        return 0;
    }

    /// <summary>
    /// Writes _cnt to every existing key whose bits above the low 9 match _worldIndex. Example:
    /// 1024 &gt;&gt; 9 and 1030 &gt;&gt; 9 are both 2, so both get the count. Keys that are not
    /// present yet are not added.
    /// </summary>
    public void set_DungeonEnterCount(int _worldIndex, int _cnt)
    {

        List<int> worldIndexKey = new List<int>();
        foreach (int _worldKey in m_DicDungeonEnterCount.Keys)
        {
            if ((_worldKey >> 9) == (_worldIndex >> 9))
            {
                worldIndexKey.Add(_worldKey);
            }
        }
        for (int i = 0; i < worldIndexKey.Count; i++)
        {
            m_DicDungeonEnterCount[worldIndexKey[i]] = _cnt;
        }
    }
    
    /// <summary>
    /// Does nothing unless the SpcDgnGage key exists. It then also reads SpcDgnFlg, which is
    /// expected in the same block.
    /// </summary>
    public void update_SpDoyeonData(Dictionary<string, object> _UserInfo)
    {
        if (!_UserInfo.ContainsKey(JsonKey.SpcDgnGage))
            return;

        JsonDecode.Decode(ref SpDungeonGauge, JsonKey.SpcDgnGage, _UserInfo);
        JsonDecode.Decode(ref SpDungeonFlag, JsonKey.SpcDgnFlg, _UserInfo);

        // With a full gauge and the flag set, the Bonus_stage tutorial fires and TUTO_SPCDGNGGE is
        // set, but only when TutoManager's check for that flag returns true.
        if (SpDungeonGauge >= 100 && SpDungeonFlag)
        {
            if (TutoManager.instance.Get_TutoFlagCheck(TutoBitFlag.TUTO_SPCDGNGGE))
            {
                TutoManager.instance.TutoLvUpCheck("Bonus_stage");
                TutoManager.instance.Set_TutoFlag(TutoBitFlag.TUTO_SPCDGNGGE);
            }

        }
    }

    /// <summary>
    /// 스테이지 인덱스 저장
    /// </summary>
    /// <param name="stageIndex"></param>
    /// <param name="_dungeonType"></param>
    public void set_StageClear(DungeonType _dungeonType, int stageIndex)
    {
        // Keeps the highest index only, so replaying an earlier stage never moves progress back.
        // Other dungeon types are ignored.
        switch (_dungeonType)
        {
            case DungeonType.Normal:
                if (normalStageIndex < stageIndex)
                {
                    normalStageIndex = stageIndex;
                }
                break;
            case DungeonType.Elite:
                if (eliteStageIndex < stageIndex)
                {
                    eliteStageIndex = stageIndex;
                }
                break;
        }
    }



    public bool check_UnitUIOpen()
    {
        return check_UnitUIOpen(true);
    }

    /// <summary>
    /// The unit screen unlocks once stage index 69 has at least one star. Otherwise a timed popup
    /// can name that stage's stage number.
    /// </summary>
    public bool check_UnitUIOpen(bool _openPopup )
    {
        int needStageIndex = 69;
        StageData _pNeedStageData = new StageData(needStageIndex);

        if (instance.get_StageStarNum(needStageIndex) > 0)
        {
            return true;
        }
        if ( _openPopup )
        {
            PopUpManager.instance.addTimePopDialog(string.Format(TextData.PopUpText[92], _pNeedStageData.stageNum));
        }
        return false;
    }

    public bool check_GachaOpen()
    {
        return check_GachaOpen(true);
    }

    /// <summary>
    /// Same pattern as check_UnitUIOpen, gated on stage index 74.
    /// </summary>
    public bool check_GachaOpen(bool _openPopup )
    {
        int needStageIndex = 74;
        StageData _pNeedData = new StageData(needStageIndex);
        if (instance.get_StageStarNum(needStageIndex) > 0)
        {
            return true;
        }

        if ( _openPopup )
        {
            PopUpManager.instance.addTimePopDialog(string.Format(TextData.PopUpText[92], _pNeedData.stageNum));
        }
        return false;
    }

    public string playerNickName
    {
        get { return m_UserNickName; }
        set { m_UserNickName = value; }
    }

    public int RepMonIdx
    {
        get { return m_UserRepMonIdx; }
        set { m_UserRepMonIdx = value; }
    }

    public int FrmIdx
    {
        get { return m_UserFrmIdx; }
        set { m_UserFrmIdx = value; }
    }
    
    public int playerLv
    {
        get { return m_UserLevel; }
    }

    public int playerExp
    {
        get { return m_UserExp; }
        set { m_UserExp = value; }
    }

    public int maxWtBellPoint
    {
        get { return m_MaxWtBellPoint; }
    }

    public int maxPdCtn
    {
        // The PdCnt cap is read from the VIP table on every access, so it follows VIP changes
        // without a cached field.
        get { return TableDataManager.instance.get_VIPTableData(VIPLv).maxPldCnt; }
    }

    public int maxSkPo
    {
        get { return m_MaxSkPo; }
    }

    public int normalStageIndex
    {
        get { return m_NormalStageIndex; }
        set { m_NormalStageIndex = value; }
    }

    public int eliteStageIndex
    {
        get { return m_EliteStageIndex; }
        set { m_EliteStageIndex = value; }
    }

    public int equipmentDungeonCnt
    {
        get { return m_nEquipmentDungeonCnt; }
        set { m_nEquipmentDungeonCnt = value; }
    }

    public int dailyDungeonCnt
    {
        get { return m_nDailyDungeonCnt; }
        set { m_nDailyDungeonCnt = value; }
    }

    public int get_RealRaidFreeCnt()
    {
        // Refills to 5 and restamps when today's day-of-month differs from the stamp's. Otherwise
        // it returns the stored count.
        if(TimeManager.instance.Now.Day != m_RealRaidFreeCntTime.Day)
        {
            m_RealRaidFreeCntTime = TimeManager.instance.Now;
            m_nRealRaidFreeCnt = 5;
        }
        return m_nRealRaidFreeCnt;
    }

    public int get_RealPVPFreeCnt()
    {
        if (TimeManager.instance.Now.Day != m_RealPVPFreeCntTime.Day)
        {
            m_RealPVPFreeCntTime = TimeManager.instance.Now;
            m_nRealPVPFreeCnt = 5;
        }
        return m_nRealPVPFreeCnt;
    }

    /// <summary>
    /// Setting a count also stamps the current time, so get_RealRaidFreeCnt will not refill it
    /// again on the same day.
    /// </summary>
    public void set_RealraidFreeCnt(int _cnt)
    {
        m_RealRaidFreeCntTime = TimeManager.instance.Now;
        m_nRealRaidFreeCnt = _cnt;
    }

    public void set_RealPVPFreeCnt(int _cnt)
    {
        m_RealPVPFreeCntTime = TimeManager.instance.Now;
        m_nRealPVPFreeCnt = _cnt;
    }

    public int VIPLv
    {
        get { return m_VIPLv; }
    }

    public int VIPPoint
    {
        get { return m_VIPPoint; }
    }

    public int EvdafenIDX
    {
        get { return m_EvdafenIDX; }
        set { m_EvdafenIDX = value; }
    }

    public int RankCnt
    {
        // Reads through to RankBattleManager, which set_UserData fills from DayRkCnt.
        get { return RankBattleManager.instance.todayBattleCnt; }
    }

    public int resetWtBellCount
    {
        get { return m_RsWtBellCnt; }
        set { m_RsWtBellCnt = value; }
    }

    public string monthPayEndTime
    {
        get { return m_MonthPayTime; }
    }

    public int GoldGooseCount
    {
        get { return m_GoGsCnt; }
        set { m_GoGsCnt = value; }
    }

    /// <summary>
    /// Returns 0 for a stage with no recorded reset.
    /// </summary>
    public int EliteStgResetCnt(int _nStgIdx)
    {
        if (m_DicStageResetCountData.ContainsKey(_nStgIdx))
            return m_DicStageResetCountData[_nStgIdx];

        return 0;
    }

    public int BuySkPoCnt
    {
        get { return m_BuySkPCnt; }
        set { m_BuySkPCnt = value; }
    }

    public DateTime GoldGachaTime
    {
        get { return m_GoldGachaTime; }
        set { m_GoldGachaTime = value; }
    }

    public DateTime GoBellGachaTime
    {
        get { return m_GoBellGachaTime; }
        set { m_GoBellGachaTime = value; }
    }

    /// <summary>
    /// 황금십자열쇠(던전 뽑기권) 마일리지
    /// </summary>
    public int GachaMileageGauge
    {
        // Plain stored server value with a public setter.
        get { return m_GachaMileageGauge; }
        set { m_GachaMileageGauge = value; }
    }

    /// <summary>
    /// 상품 한당 한번씩만 구매 가능한 고블린벨 뽑기 구매 정보
    /// </summary>
    public int SaleGoBellDrawItem
    {
        get { return m_SaleGoBellDrawItem; }
        set { m_SaleGoBellDrawItem = value; }
    }

    /// <summary>
    /// 황금 뽑기, 고블린벨 뽑기 첫구매 보상 정보
    /// </summary>
    public int FirstDrawItem
    {
        get { return m_FirstDrawItem; }
        set { m_FirstDrawItem = value; }
    }

    public DateTime GoblinShopCloseTime
    {
        get { return m_GoblinShopCloseTime; }
        set { m_GoblinShopCloseTime = value; }
    }

    public DateTime MonEv4GageTm
    {
        get { return m_MonEv4GageTm; }
        set { m_MonEv4GageTm = value; }
    }

    public DateTime BlackMarketCloseTime
    {
        get { return m_BlackMarketCloseTime; }
        set { m_BlackMarketCloseTime = value; }
    }

    public int FreeChatCnt
    {
        get { return m_FreeChatCnt; }
        set { m_FreeChatCnt = value; }
    }

    public bool[] NotificationOptionValue
    {
        get { return m_aNotificationOptionArr; }
        set { m_aNotificationOptionArr = value; }
    }

    /// <summary>
    /// Indexes the flag array by enum value. The array built by get_NotificationOption has one
    /// element, so only the first enum value fits.
    /// </summary>
    public bool get_NotificationOptionValue(NotificationOption _type)
    {
        return m_aNotificationOptionArr[(int)_type];
    }

    public List<object> get_BuffEventData
    {
        get { return m_BuffEventData; }
    }

    public int GuildIdx
    {
        get { return m_nGuildIDX; }
        set { m_nGuildIDX = value; }
    }
/// <summary>
/// 플레이어 레벨 업이 됐을 시 재셋업 있으면 레벨
/// 없으면 exp만
/// </summary>
    public void updatePlayerLvExp(int nLv, int nExp)
    {
        // Exp is always replaced. The rest runs only when the level rises, and it never lowers the
        // level.
        playerExp = nExp;
        if (playerLv < nLv)
        {
            // Runs once per level gained while playerLv still reports the old level. From 8 to 10
            // it fires LV_9 and LV_10 and the menu checks for 9 and 10.
            for (int i = 1; i <= nLv - playerLv; i++)
            {
                TutoManager.instance.TutoLvUpCheck("LV_" + (playerLv + i));
                check_NewMenuOpen(playerLv + i);
            }

            //팀경험치 바 계산에 필요
            GameData.PreTeamLevel = playerLv;

            // The level is committed only after the loop and after PreTeamLevel saves the old
            // value, so the loop offsets and the exp bar both see the old level.
            m_UserLevel = nLv;
            if (!TutoManager.instance.IsPlay)
            {
                // The level-up popup is skipped while a tutorial is playing. When it is shown, its
                // callback brings the tutorial UI back, which is hidden just below.
                PopUpManager.instance.addPopDialog(PopUpUI.TeamLevelUpPop, new PopupData(string.Empty, new PopupResultDelegate(LevelupPopupResult)));
            }
            TutoManager.instance.TutoShowHide(false);

            // Everything below depends on the new level: the WtBell cap, the account record, tap
            // data and the level reported to ThirdPartyManager.
            updateMaxWtBellPoint();
            AccountManager.instance.updateLocalAccInfo(false);
            TapManager.instance.updateTapData();
            ThirdPartyManager.instance.setUserLevel(playerLv);
        }
        UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.Exp);
    }

    void LevelupPopupResult(PopResult _result, object _param)
    {
        TutoManager.instance.TutoShowHide(true);
    }

    void check_NewMenuOpen(int _playerLv)
    {
        // Maps a reached level to a new-menu popup id. Checks run in order and a later match
        // overwrites an earlier one, so a table-driven dungeon shop level equal to 25 would end up
        // with id 4.
        int nOpenPopup = 0;
        if (_playerLv == 30)
        {
            nOpenPopup = 1;
        }

        if (_playerLv == 9)
        {
            nOpenPopup = 2;
        }
        if (_playerLv == TableDataManager.instance.getDungeonShopOpenLv())
        {
            nOpenPopup = 3;
        }
        if (_playerLv == 25)
        {
            nOpenPopup = 4;
        }
        if (_playerLv == 17)
        {
            nOpenPopup = 5;
        }
        if (_playerLv == 13)
        {
            nOpenPopup = 7;
        }
        if (_playerLv == 15)
        {
            nOpenPopup = 8;

        }
        if (_playerLv == 12)
        {
            nOpenPopup = 9;
        }
        if (_playerLv == 28)
        {
            nOpenPopup = 10;
        }


        // Nothing is shown for levels that match no check.
        if (nOpenPopup != 0)
        {
            var _pPopData = new PopupData(PopupType.Notice, string.Empty, string.Empty);
            _pPopData.set_Object(nOpenPopup);
            PopUpManager.instance.addPopDialog(PopUpUI.NewMenuOpenPopup, _pPopData);
        }
    }

    /// <summary>
    /// 최대 워터벨 구하기
    /// </summary>
    private void updateMaxWtBellPoint()
    {
        // The cap comes from the experience table row of the current level, and the top bar's
        // WtBell display is refreshed.
        m_MaxWtBellPoint = TableDataManager.instance.get_ExpTableData(m_UserLevel).maxActionPoint;
        UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.WtBell);
    }

    /// <summary>
    /// 최대 Skpo 구하기
    /// </summary>
    private void updateMaxSkPo()
    {
        // Depends on VIPLv being current; setUserVipData does not call this.
        m_MaxSkPo = TableDataManager.instance.get_VIPTableData(VIPLv).maxSkPo;
    }

    /// <summary>
    /// 보유재화 확인
    /// </summary>
    public long playerPoint(MoneyType _type)
    {
        // Types not listed, such as item types that need an index, return 0. Use get_ItemCount for
        // those.
        switch (_type)
        {
            case MoneyType.Gold:
                return m_Gold;
            case MoneyType.GoBell:
                return m_GoBell;
            case MoneyType.WtBell:
                {
                    return m_WtBell;
                }
            case MoneyType.SvBell:
                return m_SvBell;
            case MoneyType.ActPw:
                return m_ActPw;
            case MoneyType.SkPo:
                {
                    return m_SkPo;
                }
            case MoneyType.ClrTk:
                return m_ClrTk;
            case MoneyType.RedCo:
                return m_RedCo;
            case MoneyType.BlkCo:
                return m_BlkCo;
			case MoneyType.RsWkDgnCnt:
                return m_RsWkDgnCnt;
            case MoneyType.RsEquiDgnCnt:
                return m_RsEquiDgnCnt;
            case MoneyType.RsTmTwrCnt:
                return m_RsTmTwrCnt;
            case MoneyType.DwTk:
                return m_DwTk;
            case MoneyType.DiaDwTk:
                return m_DiaDwTk;
            case MoneyType.PdCnt:
                return m_PdCnt;
        }
        return 0;
    }

    /// <summary>
    /// 구매 및 수급할 때 사용할 캐시체크
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="nUsePoint"></param>
    /// <returns></returns>
    public bool checkPlayerPoint(MoneyType _type, int nUsePoint)
    {
        // Picks the balance for the type; unlisted types stay at 0, so any positive cost fails for
        // them.
        long _buyCheckVal = 0;
        switch (_type)
        {
            case MoneyType.Gold:
                _buyCheckVal = m_Gold;
                break;
            case MoneyType.GoBell:
                _buyCheckVal = m_GoBell;
                break;
            case MoneyType.SvBell:
                _buyCheckVal = m_SvBell;
                break;
            case MoneyType.WtBell:
                _buyCheckVal = m_WtBell;
                break;
            case MoneyType.ActPw:
                _buyCheckVal = m_ActPw;
                break;
            case MoneyType.SkPo:
                _buyCheckVal = m_SkPo;
                break;
            case MoneyType.ClrTk:
                _buyCheckVal = m_ClrTk;
                break;
            case MoneyType.RedCo:
                _buyCheckVal = m_RedCo;
                break;
            case MoneyType.BlkCo:
                _buyCheckVal = m_BlkCo;
                break;
            case MoneyType.DwTk:
                _buyCheckVal = m_DwTk;
                break;
            case MoneyType.DiaDwTk:
                _buyCheckVal = m_DiaDwTk;
                break;
            case MoneyType.PdCnt:
                _buyCheckVal = m_PdCnt;
                break;
        }
        // When short, the buy popup gets the shortfall: with 30 held and 50 needed it gets 20 and
        // the method returns false.
        if (_buyCheckVal < nUsePoint)
        {
            PopUpManager.instance.addPointBuyPopDialog(_type, (nUsePoint - (int)_buyCheckVal));
        }
        return (_buyCheckVal >= nUsePoint);
    }

    /// <summary>
    /// 아이템 갯수 받아오기
    /// </summary>
    /// <param name="_type">재화타입</param>
    /// <param name="_index"></param>
    /// <returns></returns>
    public long get_ItemCount(MoneyType _type, int _index)
    {
        // Currency types go to playerPoint, and per-item types look up their own dictionary by
        // _index. Others return 0.
        switch (_type)
        {
            case MoneyType.DwTk:
            case MoneyType.DiaDwTk:
            case MoneyType.ClrTk:
            case MoneyType.SkPo:
            case MoneyType.GoBell:
            case MoneyType.Gold:
            case MoneyType.ActPw:
            case MoneyType.SvBell:
            case MoneyType.BlkCo:
            case MoneyType.RedCo:
            case MoneyType.WtBell:

                return playerPoint(_type);
            case MoneyType.SoStn:
                return get_UnitPiece(_index);
            case MoneyType.PmtMtr:          //강화소재
            case MoneyType.MTRPMTMTR:
                return get_UpgradeUnitMatCount(_index);
            case MoneyType.UpMtr:           //진화소재
                return get_EquipmentMatCount(_index);
            case MoneyType.EtcIt:       // 판매아이템
                return get_EtcItemCount(_index);
        }

        return 0;
    }


    /// <summary>
    /// 앰비션 점수 처리
    /// </summary>
    /// <param name="_point"></param>
    /// <param name="_time"></param>
    public void set_PdCnt ( int _point, string _time )
    {
        // Sets the balance and refill start together from a server time string.
        m_PdCnt = _point;
        PdCntTime = TimeManager.instance.ParseExact(_time);
    }

    /// <summary>
    /// 서버에서 보유 재화를 받아온 경우
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="nPoint"></param>
    public bool updateSeverPoint(MoneyType _type, int nIdx, long nPoint)
    {
        // Sets an absolute value from the server, not a delta. It returns true only for unit piece
        // and unit material types, so the caller knows unit data changed.
        bool bUpdateUnitMat = false;
        // The gain is taken before the overwrite so it can be reported after; a spend gives a
        // negative value.
        long _gainVal = nPoint - playerPoint(_type);
        switch (_type)
        {
            case MoneyType.Gold:
                m_Gold = nPoint;
                break;
            case MoneyType.GoBell:
                m_GoBell = (int)nPoint;
                break;
            case MoneyType.PdCnt:
                m_PdCnt = (int)nPoint;

                // At or above the cap the refill clock is restamped to now, so no extra time
                // builds up while full.
                if (m_PdCnt >= maxPdCtn)
                    PdCntTime = TimeManager.instance.Now;

                UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.PdCnt);
                break;
            case MoneyType.WtBell:
                {
                    // Dropping from full to below the cap starts a fresh 5 minute period now.
                    // Already below the cap, the whole periods that passed are consumed by moving
                    // WtBellatime forward, capped at the room left. The new server value already
                    // includes them, so no points are added here.
                    if (m_WtBell >= m_MaxWtBellPoint && (int)nPoint < m_MaxWtBellPoint)
                    {
                        WtBellatime = TimeManager.instance.Now;
                    }
                    else if (m_WtBell < m_MaxWtBellPoint)
                    {
                        // Example: cap 60, holding 50, 23 minutes since WtBellatime gives 4
                        // periods. The stamp moves 20 minutes and 3 minutes carry into the next
                        // period.
                        int _time = (int)((TimeManager.instance.Now - WtBellatime).TotalMinutes / 5);
                        if (_time > 0)
                        {
                            if (m_WtBell + _time > m_MaxWtBellPoint)
                            {
                                _time = m_MaxWtBellPoint - m_WtBell;
                            }
                            WtBellatime = WtBellatime.AddMinutes(_time * 5);
                        }
                    }

                    m_WtBell = (int)nPoint;

                    UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.WtBell);
                }
                break;
            case MoneyType.SvBell:
                m_SvBell = (int)nPoint;
                break;
            case MoneyType.SkPo:
                {
                    // Like WtBell, SkPo only restarts its clock when it drops from full to below
                    // the cap.
                    if (m_SkPo >= m_MaxSkPo && (int)nPoint < m_MaxSkPo)
                        SkPoTime = TimeManager.instance.Now;

                    m_SkPo = (int)nPoint;
                }
                break;
            case MoneyType.ClrTk:
                m_ClrTk = (int)nPoint;
                break;
            case MoneyType.ActPw:
                m_ActPw = (int)nPoint;
                break;
            case MoneyType.BlkCo:
                m_BlkCo = (int)nPoint;
                break;
            case MoneyType.RedCo:
                m_RedCo = (int)nPoint;
                break;
            case MoneyType.RsWkDgnCnt:
                m_RsWkDgnCnt = (int)nPoint;
                break;
            case MoneyType.RsEquiDgnCnt:
                m_RsEquiDgnCnt = (int)nPoint;
                break;
            case MoneyType.RsTmTwrCnt:
                m_RsTmTwrCnt = (int)nPoint;
                break;
            case MoneyType.DwTk:
                m_DwTk = (int)nPoint;
                break;
            case MoneyType.DiaDwTk:
                m_DiaDwTk = (int)nPoint;
                break;
            // 몬스터 조각
            case MoneyType.SoStn:
                set_UpdateUnitPiece(nIdx, (int)nPoint);
                bUpdateUnitMat = true;
                break;
            case MoneyType.PmtMtr:          //강화 소재
            case MoneyType.MTRPMTMTR:
                set_UpdateUpgradeUnitMat(nIdx, (int)nPoint);
                bUpdateUnitMat = true;
                break;
            case MoneyType.UpMtr:           //진화 소재
                set_UpdateEquipmentMat(nIdx, (int)nPoint);
                bUpdateUnitMat = true;
                break;
            case MoneyType.EtcIt:       // 판매아이템
                {
                    set_UpdateEtcItem(nIdx, (int)nPoint);
                }
                break;
        }

        ThirdPartyManager.instance.setMoneyGain(_type, _gainVal, playerPoint(_type), NetManager.instance.getNowNetReq);
        // Depends on the numeric order of MoneyType: values up to 8 refresh the money area of the
        // top bar.
        if ((int)_type <= 8)
        {
            UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.Money);
        }
        return bUpdateUnitMat;
    }

    /// <summary>
    /// Overload for currencies that need no item index.
    /// </summary>
    public void updateSeverPoint(MoneyType _type, long nPoint) 
    {
        updateSeverPoint(_type, 0, nPoint);
    }


    /// <summary>
    /// 보유재화 변경
    /// </summary>
    public void addPlayerPoint(MoneyType _type, int nAddPoint)
    {
        // Adds a signed delta with no cap or floor; unlisted types are ignored. The refill checks
        // below use this to credit regenerated points.
        switch (_type)
        {
            case MoneyType.Gold:
                m_Gold += nAddPoint;
                break;
            case MoneyType.GoBell:
                m_GoBell += nAddPoint;
                break;
            case MoneyType.WtBell:
                m_WtBell += nAddPoint;
                break;
            case MoneyType.SvBell:
                m_SvBell += nAddPoint;
                break;
            case MoneyType.SkPo:
                m_SkPo += nAddPoint;
                break;
            case MoneyType.ClrTk:
                m_ClrTk += nAddPoint;
                break;
            case MoneyType.RedCo:
                m_RedCo += nAddPoint;
                break;
            case MoneyType.ActPw:
                m_ActPw += nAddPoint;
                break;
            case MoneyType.RsWkDgnCnt:
                m_RsWkDgnCnt += nAddPoint;
                break;
            case MoneyType.RsEquiDgnCnt:
                m_RsEquiDgnCnt += nAddPoint;
                break;
            case MoneyType.RsTmTwrCnt:
                m_RsTmTwrCnt += nAddPoint;
                break;
            case MoneyType.DwTk:
                m_DwTk += nAddPoint;
                break;
            case MoneyType.DiaDwTk:
                m_DiaDwTk += nAddPoint;
                break;
            case MoneyType.PdCnt:
                m_PdCnt += nAddPoint;
                break;
        }
        UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.All);
    }

    public void set_UpdateItemCount(MoneyType _moneyType, int _itemID, int _itemCount)
    {
        // Routes an absolute item count to updateSeverPoint for the listed types. GoBell and
        // unlisted types are left alone.
        switch(_moneyType)
        {
            case MoneyType.ClrTk:
                updateSeverPoint(MoneyType.ClrTk, _itemID, _itemCount);
                break;
            case MoneyType.SoStn:
                updateSeverPoint(MoneyType.SoStn, _itemID, _itemCount);
                break;
            case MoneyType.PmtMtr:
                updateSeverPoint(MoneyType.PmtMtr, _itemID, _itemCount);
                break;
            case MoneyType.UpMtr:
                updateSeverPoint(MoneyType.UpMtr, _itemID, _itemCount);
                break;
            case MoneyType.EtcIt:
                updateSeverPoint(MoneyType.EtcIt, _itemID, _itemCount);
                break;
            case MoneyType.GoBell:          //충전소의 강화 반지는 재화에 해당
                break;
        }
    }

    public void set_UpdateItemCount(GetItemData _getItemData)
    {
        set_UpdateItemCount(_getItemData.itemIconType, _getItemData.itemID, (int)_getItemData.itemCount);
    }

    /// <summary>
    /// Returns how much the reported absolute count exceeds what is held now, taken before applying
    /// it. Holding 5 with a new total of 8 gives 3; unlisted types give 0.
    /// </summary>
    public int get_AddItemCount(GetItemData _getItemData)
    {
        MoneyType _moneyType = _getItemData.itemIconType;
        int _itemTableID = _getItemData.itemID;
        int _addCount = (int)_getItemData.itemCount;
        int _result = 0;

        switch (_moneyType)
        {
            case MoneyType.PmtMtr:
                _result = _addCount - get_UpgradeUnitMatCount(_itemTableID);
                break;
            case MoneyType.UpMtr:
                _result = _addCount - get_EquipmentMatCount(_itemTableID);
                break;
            case MoneyType.EtcIt:
                _result =  _addCount - get_EtcItemCount(_itemTableID);
                break;
            case MoneyType.SoStn:
                _result = _addCount - get_UnitPiece(_itemTableID);
                break;
            case MoneyType.ClrTk:
                _result = _addCount - (int)instance.playerPoint(MoneyType.ClrTk);
                break;
        }
        return _result;
    }

    /// <summary>
    /// 앰비션 시간확인 하기
    /// </summary>
    public DateTime PdCntComTime
    {
        // Credits elapsed periods first, so the end time is based on the current count. Full
        // returns DateTime.MinValue; otherwise 60 minutes per missing point from PdCntTime.
        get
        {
            PdCntTimeCheck((int)playerPoint(MoneyType.PdCnt));

            if (m_PdCnt >= maxPdCtn)
                return DateTime.MinValue;

            return PdCntTime.AddMinutes(60 * (maxPdCtn-m_PdCnt));
        }
    }

    /// <summary>
    /// Reused builders avoid a new buffer on each timer refresh; each is cleared by setting Length
    /// to 0.
    /// </summary>
    StringBuilder PdCntStringBuilder = new StringBuilder();
    /// <summary>
    /// 앰비션 시간 텍스트 확인
    /// </summary>
    public string PdCntTimer()
    {
        // Shows the time until the next single point, PdCntTime plus 60 minutes minus now, as
        // minutes and seconds. A full balance shows the MAX text.
        PdCntTimeCheck((int)playerPoint(MoneyType.PdCnt));
        int PdCnt_point = (int)playerPoint(MoneyType.PdCnt);
        if (PdCnt_point >= maxPdCtn)
        {
            return TextData.MAXStr;
        }

        TimeSpan time = PdCntTime.AddMinutes(60) - TimeManager.instance.Now;
        PdCntStringBuilder.Length = 0;
        PdCntStringBuilder.AppendFormat(TextData.StatInfoText[28], time.Minutes, time.Seconds);
        return PdCntStringBuilder.ToString();
    }

    /// <summary>
    /// Credits whole 60 minute periods since PdCntTime, capped at the room left, then moves the
    /// stamp by the credited periods only. Holding 2 of 5 after 150 minutes credits 2 and moves the
    /// stamp 120 minutes.
    /// </summary>
    private void PdCntTimeCheck(int pdCnt)
    {
        if (pdCnt >= maxPdCtn)
            return;

        int _time = (int)((TimeManager.instance.Now - PdCntTime).TotalMinutes / 60);
        
        if (_time < 1)
            return; 

        if (pdCnt + _time > maxPdCtn)
        {
            _time = maxPdCtn - pdCnt;
        }

        addPlayerPoint(MoneyType.PdCnt, _time);
        PdCntTime = PdCntTime.AddMinutes(_time * 60);
    }


    /// <summary>
    /// 생기 시간확인 하기
    /// </summary>
    public DateTime WtBellComTime
    {
        // Full returns DateTime.MinValue. Otherwise the bar fills 5 minutes per missing point
        // after WtBellatime, so 7 missing points means WtBellatime plus 35 minutes.
        get
        {
            WtBellTimeCheck(m_WtBell);

            if (m_WtBell >= m_MaxWtBellPoint)
                return DateTime.MinValue;

            return WtBellatime.AddMinutes(5 * (m_MaxWtBellPoint - m_WtBell));
        }
    }

    StringBuilder WtBellCntStringBuilder = new StringBuilder();
    /// <summary>
    /// 생기 시간 텍스트 확인
    /// </summary>
    public string WtBellTimer()
    {
        // Catches up first, then shows the time to the next point, WtBellatime plus 5 minutes
        // minus now.
        WtBellTimeCheck((int)playerPoint(MoneyType.WtBell));
        int WtBell_point = (int)playerPoint(MoneyType.WtBell);
        if (WtBell_point >= m_MaxWtBellPoint)
        {
            return TextData.MAXStr;
        }

        TimeSpan time = WtBellatime.AddMinutes(5) - TimeManager.instance.Now;
        WtBellCntStringBuilder.Length = 0;
        WtBellCntStringBuilder.AppendFormat(TextData.StatInfoText[28], time.Minutes, time.Seconds);
        return WtBellCntStringBuilder.ToString();
    }
    /// <summary>
    /// Same catch-up as PdCntTimeCheck on a 5 minute period, capped by m_MaxWtBellPoint.
    /// </summary>
    private void WtBellTimeCheck(int WtBell)
    {
        if (WtBell >= m_MaxWtBellPoint)
            return;

        int _time = (int)((TimeManager.instance.Now - WtBellatime).TotalMinutes / 5);

        if (_time < 1)
            return;

        if (WtBell + _time > m_MaxWtBellPoint)
        {
            _time = m_MaxWtBellPoint - WtBell;
        }

        addPlayerPoint(MoneyType.WtBell, _time);
        WtBellatime = WtBellatime.AddMinutes(_time * 5);
    }

    /// <summary>
    /// 스킬포인트 시간확인 하기
    /// </summary>
    public DateTime SkPoComTime
    {
        // SkPo takes 10 minutes per missing point.
        get
        {
            SkPoTimeCheck(m_SkPo);

            if (m_SkPo >= m_MaxSkPo)
                return DateTime.MinValue;

            return SkPoTime.AddMinutes(10 * (m_MaxSkPo - m_SkPo));
        }
    }
    StringBuilder SkPoCntStringBuilder = new StringBuilder();
    /// <summary>
    /// 스킬포인트 시간 텍스트 확인
    /// </summary>
    public string SkPoTimer()
    {
        // Both branches format the balance with a label; only the not-full branch adds minutes and
        // seconds to the next point.
        SkPoTimeCheck((int)playerPoint(MoneyType.SkPo));
        int tempSkpo = (int)playerPoint(MoneyType.SkPo);
        if (tempSkpo >= m_MaxSkPo)
        {
            SkPoCntStringBuilder.Length = 0;
            SkPoCntStringBuilder.AppendFormat(TextData.StatInfoText[33] , TextData.UnitUIText[12] ,  tempSkpo);
            return SkPoCntStringBuilder.ToString();
        }

        TimeSpan time = SkPoTime.AddMinutes(10) - TimeManager.instance.Now;
        SkPoCntStringBuilder.Length = 0;
        SkPoCntStringBuilder.AppendFormat(TextData.StatInfoText[34] , TextData.UnitUIText[12]  ,  tempSkpo , time.Minutes , time.Seconds  );
        return SkPoCntStringBuilder.ToString();
    }
    /// <summary>
    /// Same catch-up as the other refill checks on a 10 minute period.
    /// </summary>
    private void SkPoTimeCheck(int SkPo)
    {
        if (SkPo >= m_MaxSkPo)
            return;

        int _time = (int)((TimeManager.instance.Now - SkPoTime).TotalMinutes / 10);

        if (_time < 1)
            return;

        if (SkPo + _time > m_MaxSkPo)
        {
            _time = m_MaxSkPo - SkPo;
        }
        addPlayerPoint(MoneyType.SkPo, _time);
        SkPoTime = SkPoTime.AddMinutes(_time * 10);
    }

    /// <summary>
    /// 유닛 리스트 기록
    /// </summary>
    public void set_UnitData(Dictionary<string, object> _data)
    {
        // Rebuilds the unit map from MonLst, keyed by each unit's table id, then recreates the
        // UnitPolHis. A repeated table id in the list throws through Add.
        m_DicUnitData.Clear();
        List<object> _pList = (List<object>)_data[JsonKey.MonLst];
        UnitData _pUnitData = null;
        for (int i = 0; i < _pList.Count; i++)
        {
            _pUnitData = new UnitData((Dictionary<string, object>)_pList[i]);
            set_UnitData(_pUnitData.unitTableID, _pUnitData);
        }

        m_UnitPolHis = new UnitPolHis();
        if (_data.ContainsKey(JsonKey.UserPols))
            m_UnitPolHis.updateHis((Dictionary<string, object>)_data[JsonKey.UserPols]);

    }

    /// <summary>
    /// Plain Add, so the id must not already be present.
    /// </summary>
    public void set_UnitData(int _nIdx, UnitData _data)
    {
        m_DicUnitData.Add(_nIdx, _data);
    }

    public Dictionary<int, UnitData> get_UnitDataDic
    {
        get { return m_DicUnitData; }
    }

    /// <summary>
    /// Counts only units with evolutionNum of at least 1; entries that hold pieces alone are not
    /// counted.
    /// </summary>
    public int get_UnitCount()
    {
        int _nCount = 0;
        foreach (UnitData _pUnit in m_DicUnitData.Values)
        {
            if (_pUnit.evolutionNum < 1)
                continue;

            _nCount++;
        }
        return _nCount;
    }

    public UnitData get_UnitData(int _nIdx)
    {
        if (m_DicUnitData.ContainsKey(_nIdx))
        {
            return m_DicUnitData[_nIdx];
        }
        return null;
    }

    public bool haveUnit(int _nIdx)
    {
        // Owned means present and evolved at least once.
        if (m_DicUnitData.ContainsKey(_nIdx) && get_UnitData(_nIdx).evolutionNum > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 유닛 조각 갯수 확인
    /// </summary>
    /// <param name="_tableID"></param>
    /// <returns></returns>
    public int get_UnitPiece(int _tableID)
    {
        if (m_DicUnitData.ContainsKey(_tableID))
        {
            return m_DicUnitData[_tableID].piece;
        }
        return 0;
    }

    /// <summary>
    /// Makes sure an entry exists (with 0 pieces) before applying the evolution value, since the
    /// server can send an evolution without piece data.
    /// </summary>
    public void set_NewUnit(int _tableID, int _evolutionNum)
    {
        //조각이 분해 해서 재료로 접근하므로 토탈 길드에서 진화값만 메세지를 줄때가 있어 처리함.
        if ( get_UnitDataDic.ContainsKey(_tableID) == false )
        {
            set_UpdateUnitPiece(_tableID, 0);
            get_UnitData(_tableID).set_NewUnit(_tableID, _evolutionNum);
        }
        else
            get_UnitData(_tableID).set_NewUnit(_tableID, _evolutionNum);
    }

    /// <summary>
    /// An absent unit is first created with the piece count from the message, then filled from the
    /// whole dictionary.
    /// </summary>
    public void set_NewUnit(Dictionary<string, object> tempMonDic)
    {
        int _nTableID = JsonDecode.toInt(JsonKey.MonIdx, tempMonDic);
        int _nUnitPiece = JsonDecode.toInt(JsonKey.SoStn, tempMonDic);

        if (get_UnitDataDic.ContainsKey(_nTableID) == false)
        {
            set_UpdateUnitPiece(_nTableID, _nUnitPiece);
            get_UnitData(_nTableID).set_Unit(tempMonDic);
        }
        else
            get_UnitData(_nTableID).set_Unit(tempMonDic);
    }

    /// <summary>
    /// 유닛 조각 갯수 수정
    /// </summary>
    /// <param name="_tableID"></param>
    /// <returns></returns>
    private void set_UpdateUnitPiece(int _tableID, int _nPiece)
    {
        // Updates the piece count in place, or creates an entry that holds only pieces.
        if (m_DicUnitData.ContainsKey(_tableID))
        {
            m_DicUnitData[_tableID].setUnitPiece(_nPiece);
        }
        else
        {
            m_DicUnitData.Add(_tableID, new UnitData(_tableID, _nPiece));
        }
    }

    public UnitPolHis getUnitPolHis() { return m_UnitPolHis; }
    public void setUnitPolRandResult(Dictionary<string, object> _pData)
    {
        // Requires m_UnitPolHis, which set_UnitData(Dictionary) creates.
        if (_pData.ContainsKey(JsonKey.UserPols))
            m_UnitPolHis.updateHis((Dictionary<string, object>)_pData[JsonKey.UserPols]);
    }
    /// <summary>
    /// 진화 소재 정보 셋팅
    /// </summary>   
    public void set_EquipmentMatData(Dictionary<string, object> _data)
    {
        // Rebuilt from the Data list under UpMtrLst; each row builds one EquipmentMatData keyed by
        // its table id.
        m_DicEquipmentMatData.Clear();
        Dictionary<string, object> matDic = (Dictionary<string, object>)_data[JsonKey.UpMtrLst];
        List<object> itemList = (List<object>)matDic[JsonKey.Data];
        EquipmentMatData data = null;
        for (int i = 0; i < itemList.Count; i++)
        {
            data = new EquipmentMatData((List<object>)itemList[i]);
            m_DicEquipmentMatData.Add(data.tableID, data);
        }
    }

    /// <summary>
    /// Returns the live dictionary.
    /// </summary>
    public Dictionary<int, EquipmentMatData> get_EquipmentMatDataDic()
    {
        return m_DicEquipmentMatData;
    }

    public int get_EquipmentMatCount(int _tableID)
    {
        if (m_DicEquipmentMatData.ContainsKey(_tableID))
        {
            return m_DicEquipmentMatData[_tableID].count;
        }
        return 0;
    }

    /// <summary>
    /// Updates the stack in place or adds a new one with the given count.
    /// </summary>
    private void set_UpdateEquipmentMat(int _tableID, int _count)
    {
        if (m_DicEquipmentMatData.ContainsKey(_tableID))
        {
            m_DicEquipmentMatData[_tableID].set_Count(_count);
        }
        else
        {
            m_DicEquipmentMatData.Add(_tableID, new EquipmentMatData(_tableID, _count));
        }
    }

    /// <summary>
    /// 강화 소재 정보 셋팅
    /// </summary>   
    public void set_UpgradeUnitMatData(Dictionary<string, object> _data)
    {
        // Same shape as set_EquipmentMatData, read from PmtMtrLst.
        m_DicUpgradeUnitMatData.Clear();
        Dictionary<string, object> matDic = (Dictionary<string, object>)_data[JsonKey.PmtMtrLst];
        List<object> itemList = (List<object>)matDic[JsonKey.Data];
        UpgradeUnitMatData data = null;
        for (int i = 0; i < itemList.Count; i++)
        {
            data = new UpgradeUnitMatData((List<object>)itemList[i]);
            m_DicUpgradeUnitMatData.Add(data.tableID, data);
        }
    }

    public Dictionary<int,UpgradeUnitMatData> get_UpgradeUnitMatDataDic()
    {
        return m_DicUpgradeUnitMatData;
    }

    public int get_UpgradeUnitMatCount(int _tableID)
    {
        if (m_DicUpgradeUnitMatData.ContainsKey(_tableID))
        {
            return m_DicUpgradeUnitMatData[_tableID].count;
        }
        return 0;
    }
    
    private void set_UpdateUpgradeUnitMat(int _tableID, int _count)
    {
        if (m_DicUpgradeUnitMatData.ContainsKey(_tableID))
        {
            m_DicUpgradeUnitMatData[_tableID].set_Count(_count);
        }
        else
        {
            // New stacks start in UpgradeMatState.None.
            m_DicUpgradeUnitMatData.Add(_tableID, new UpgradeUnitMatData(_tableID, UpgradeMatState.None, _count));
        }
    }

    #region 업적
    /// <summary>
    /// 스테이지 누적 업적 데이터 가져오기
    /// </summary>
    /// <param name="_achieveType">스테이지 타입</param>
    /// <param name="_worldNum">월드 1~</param>
    /// <returns></returns>
    public AchieveData get_AchieveData(AchieveType _achieveType, int _worldNum)
    {
        // Linear scan that returns the first achievement matching both type and world, or null.
        foreach (AchieveData achieveData in m_AchieveDataDic.Values)
        {
            if (achieveData.achieveType == _achieveType)
            {
                if (achieveData.worldNum == _worldNum)
                {
                    return achieveData;
                }
            }
        }
        return null;
    }

    #endregion

    #region 아이템 갯수
    /// <summary>
    /// 판매가능 아이템 전체
    /// </summary>
    public void set_EtcItemData(Dictionary<string, object> _data)
    {
        // Rows are [itemId, count]. The indexer is used, so a later duplicate overwrites an
        // earlier one.
        m_DicEtcItemData.Clear();
        Dictionary<string, object> _itemDic = (Dictionary<string, object>)_data[JsonKey.EtcItLst];
        List<object> _itemList = (List<object>)_itemDic[JsonKey.Data];
        List<object> _attendancesList;

        int _eItemId = 0;
        int _eItemCnt = 0;

        for (int i = 0; i < _itemList.Count; i++)
        {
            _attendancesList = (List<object>)_itemList[i];
            _eItemId = Convert.ToInt32(_attendancesList[0]);
            _eItemCnt = Convert.ToInt32(_attendancesList[1]);
            m_DicEtcItemData[_eItemId] = _eItemCnt;
        }
    }

    public Dictionary<int ,int> get_EtcItemDataDic()
    {
        return m_DicEtcItemData;
    }

    /// <summary>
    /// 개별 아이템 갯수
    /// </summary>
    public int get_EtcItemCount(int _tableID)
    {
        if (m_DicEtcItemData.ContainsKey(_tableID))
        {
            return m_DicEtcItemData[_tableID];

        }
        return 0;
    }

    /// <summary>
    /// Adds a signed delta, creating the entry at 0 first.
    /// </summary>
    public void add_EtcItem(int _tableID, int _count)
    {
        if (!m_DicEtcItemData.ContainsKey(_tableID))
        {
            m_DicEtcItemData[_tableID] = 0;
        }

        m_DicEtcItemData[_tableID] += _count;

    }

    private void set_UpdateEtcItem(int _tableID, int _count)
    {
        // Absolute set used by updateSeverPoint; it creates the key when missing.
        m_DicEtcItemData[_tableID] = _count;
    }

    public int get_PolishingTk(int _idx)
    {
        // Polishing ticket ids follow 64, so index 0 reads item 64 and index 2 reads item 66.
        int _itemID = 64 + _idx;

        if (m_DicEtcItemData.ContainsKey(_itemID))
        {
            return m_DicEtcItemData[_itemID];

        }
        return 0;
    }
    #endregion

    #region 우편
    /// <summary>
    /// 우편 데이터 셋팅
    /// </summary>
    public void set_PostData(Dictionary<string, object> _data)
    {
        // Replaces the whole mailbox with one PostData per row of PostLst.
        m_ListPostData.Clear();
        List<object> _postList = (List<object>)_data[JsonKey.PostLst];   
        PostData _pPostData;
        for (int i = 0; i < _postList.Count; i++)
        {
            _pPostData = new PostData((List<object>)_postList[i]);
            m_ListPostData.Add(_pPostData);
        }
    }

    /// <summary>
    /// 우편 리스트 가져가기
    /// </summary>
    /// <returns></returns>
    public List<PostData> get_PostDataList()
    {
        return m_ListPostData;
    }


    private string m_postTime;
    /// <summary>
    /// The top bar's post indicator is refreshed only when the time string actually changes.
    /// </summary>
    public void set_PostTime(string _time)
    {
        if (_time != m_postTime)
        {
            m_postTime = _time;
            UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.Post);
        }
    }

    public void savePostTime()
    {
        // Stores the last seen post time under postKey; empty or null times are not saved.
        if (!string.IsNullOrEmpty(m_postTime))
            PlayerPrefs.SetString(postKey, m_postTime);
    }

    public bool isNewPost
    {
        get
        {
            // With no saved time, any mail counts as new. Otherwise mail is new when it exists and
            // the saved time differs from the latest one.
            bool _bHaveKey = PlayerPrefs.HasKey(postKey);
            if (!_bHaveKey)
                return (m_ListPostData.Count > 0);

            return (m_ListPostData.Count > 0 && !PlayerPrefs.GetString(postKey).Equals(m_postTime));
        }
    }

    public string postKey
    {
        get { return TextData.FormatText(TextData.StatInfoText[7], JsonKey.PostLst, UserID); }
    }


    #endregion

    #region 진화장비 소재체크
    /// <summary>
    /// 보유 단계 장비 갯수 + 부족한 장비 만들 수 있는지 확인
    /// </summary>
    /// <param name="_equipmentID"></param>
    /// <returns></returns>
    public bool check_MakeEvolutionEquipment(int _equipmentID)
    {
        // Collects the full base materials needed, expanding craftable shortfalls through
        // _check_MakeEvolutionEquipment. It then checks each total against current stock and
        // returns false on the first one short. An unknown equipment id returns false.
        bool _result = true;        // 부족한 경우 false
        Dictionary<int, int> _needItemDic = new Dictionary<int, int>();     // 최종 부족한 소재들
        EquipmentTableData _pData = TableDataManager.instance.get_EquipmentTableData(_equipmentID);
        if ( _pData == null )
            return false;

        for (int i = 0; i < _pData.aUpgradeMat.Length; i++)
        {
            // Empty slots and material id 0 are skipped.
            if (_pData.aUpgradeMat[i] == null || _pData.aUpgradeMat[i].matID == 0)
                continue;
            _check_MakeEvolutionEquipment(_needItemDic, _pData.aUpgradeMat[i].matID, _pData.aUpgradeMat[i].matCount);
        }

        int _key = 0;           // 소재 tableID
        int _value = 0;         // 필요 갯수
        foreach (KeyValuePair<int, int> _pItem in _needItemDic)
        {
            _key = _pItem.Key;
            _value = _pItem.Value;
            if (instance.get_EquipmentMatCount(_key) < _value)
            {
                _result = false;
                break;
            }
        }
        return _result;
    }


    /// <summary>
    /// 제작 가능한것 체크
    /// </summary>
    /// <param name="_needItemDic">부족한 소재</param>
    /// <param name="_tableID">제작아이템 ID</param>
    /// <param name="_needNum">필요 갯수</param>
    private void _check_MakeEvolutionEquipment(Dictionary<int, int> _needItemDic, int _tableID, int _needNum)
    {
        // Enough on hand adds the full need. Short but craftable adds what is held and recurses
        // into the recipe for the rest. Short and not craftable adds the full need, which then
        // fails the stock check.
        int _haveNum = instance.get_EquipmentMatCount(_tableID);
        if (_haveNum < _needNum)     //필요한 갯수를 보유하고 있지 못할 경우
        {
            EquipmentMatTableData _mailValue = TableDataManager.instance.get_EquipmentMatTableData(_tableID);
            if (_mailValue.bMake)   //제작 가능 아이템일경우
            {
                // Example: need 3 of A and hold 1, where A takes 2 of B. A is recorded as 1 and B
                // is requested as 2 * 2 = 4.
                int _result = _needNum - _haveNum;
                if (_haveNum > 0)        //갖고 있는 만큼 소모 자원에 add
                {
                    _add_DicCount(_needItemDic, _tableID, _haveNum);
                }

                for (int i = 0; i < _mailValue.matID.Length; i++)
                {
                    if (_mailValue.matID[i] > 0)
                        _check_MakeEvolutionEquipment(_needItemDic, _mailValue.matID[i], _result * _mailValue.matCount[i]);
                }
            }
            else
            {
                _add_DicCount(_needItemDic, _tableID, _needNum);
            }
        }
        else
        {
            _add_DicCount(_needItemDic, _tableID, _needNum);
        }
    }

    

    #endregion

    /// <summary>
    /// Asks every stored unit, owned or not, to re-evaluate its active action.
    /// </summary>
    public void check_ActiveActionAllUnit()
    {
        foreach(UnitData _pData in m_DicUnitData.Values)
        {
            _pData.check_ActiveAction();
        }
    }

    /// <summary>
    /// Cached after the first lookup; true when the third normal stage of world 1 has stars. Worlds
    /// with fewer than 3 stages leave the cache at 0 and return false.
    /// </summary>
    public bool check_MinimumTutoStageClear()
    {
        if (m_n1World3StageIndex == 0)
        {
            List<int> _pStageList = TableDataManager.instance.get_WorldStageList(DungeonType.Normal, 1);
            if (_pStageList.Count > 2)
                m_n1World3StageIndex = _pStageList[2];
        }


        if (m_n1World3StageIndex == 0)
            return false;

        if (instance.get_StageStarNum(m_n1World3StageIndex) <= 0)
            return false;

        return true;
    }

    /// <summary>
    /// The last normal stage of world 1 is resolved once and cached; stars on it mean world 1 is
    /// cleared.
    /// </summary>
    public bool check_1WorldClear()
    {
        if (m_n1WorldLastStageIndex == 0)
        {
            List<int> _pStageList = TableDataManager.instance.get_WorldStageList(DungeonType.Normal, 1);
            m_n1WorldLastStageIndex = _pStageList[_pStageList.Count - 1];
        }

        if (m_n1WorldLastStageIndex == 0)
            return false;

        if (instance.get_StageStarNum(m_n1WorldLastStageIndex) <= 0)
            return false;

        return true;
    }

    public int get_MaxEliteWorldNum()
    {
        // Elite is open up to the current normal world only if that world's last stage has stars;
        // otherwise it is open up to the world before.
        int _currWorldNum = get_NowStage(DungeonType.Normal).worldNum;
        List<int> normalStageIdxList = TableDataManager.instance.get_WorldStageList(DungeonType.Normal, _currWorldNum);
        int _bossIndex = normalStageIdxList[normalStageIdxList.Count - 1];
        if (get_StageStarNum(_bossIndex) <= 0)
        {
            return _currWorldNum - 1;
        }
        else
            return _currWorldNum;
    }

    /// <summary>
    /// 스테이지 다음 스테이지 가져가기
    /// </summary>
    /// <param name="_stageData"></param>
    /// <returns></returns>
    public StageData get_NextStage(StageData _stageData)
    {
        // Works on a fresh StageData built from the index. Only Normal and Elite have a next
        // stage; every other type returns null.
        StageData _pReturnData = new StageData(_stageData.stageIndex);
        if (_pReturnData.dungeonType == DungeonType.Normal)
        {
            // Normal moves to the first stage after this one that is not a starred normal stage.
            _pReturnData = get_NextNoramlStage(_pReturnData);
            if (_pReturnData == null)
                return null;
        }
        else if (_pReturnData.dungeonType == DungeonType.Elite)
        {
            // Elite progress follows boss stages: it maps to normal coordinates, asks for the next
            // boss stage and maps back to Elite.
            _pReturnData = new StageData(DungeonType.Normal, _pReturnData.worldNum, _pReturnData.stageNum);
            _pReturnData = TableDataManager.instance.get_NextBossStage(_pReturnData);
            _pReturnData = new StageData(DungeonType.Elite, _pReturnData.worldNum, _pReturnData.stageNum);

            if ((object)_pReturnData == (object)_stageData)
                return null;

            // Moving into a later world is refused when that world is beyond get_MaxEliteWorldNum.
            if (_stageData.worldNum < _pReturnData.worldNum && get_MaxEliteWorldNum() < _pReturnData.worldNum)
            {
                return null;
            }
        }
        else
            return null;

        WorldTableData _pTemp = TableDataManager.instance.get_WorldTableData(_pReturnData.worldIndex);
        // The result is also refused when the player is below the world's entry level.
        if (_pTemp.enterLevel > playerLv)
            return null;
        return _pReturnData;
    }

    /// <summary>
    /// Starts the search one stage after the given one.
    /// </summary>
    private StageData get_NextNoramlStage(StageData _stageData)
    {
        if (_stageData == null)
        {
            return null;
        }
        StageData _pReturnData = _get_NextNoramlStage(new StageData(_stageData.dungeonType, _stageData.worldNum, _stageData.stageNum + 1));

        return _pReturnData;
    }

    private StageData _get_NextNoramlStage(StageData _stageData)
    {
        // A stage missing from the table means the world has ended, so the search moves to stage 1
        // of the next world up to world 12, and returns null past that.
        StageTableData _pData = TableDataManager.instance.get_StageTableData(_stageData.stageIndex);
        if (_pData == null)
        {
            if (_stageData.worldNum + 1 <= 12)
            {
                return _get_NextNoramlStage(new StageData(_stageData.dungeonType, _stageData.worldNum + 1, 1));
            }
            return null;
        }

        // Starred normal stages are skipped. The first normal stage with no stars, or the first
        // stage of another type such as a boss, is returned.
        if (_pData.stageType == StageType.Normal)
        {
            if (instance.get_StageStarNum(_pData.stageIndex) > 0)
            {
                return _get_NextNoramlStage(new StageData(_stageData.dungeonType, _stageData.worldNum, _stageData.stageNum + 1));
            }
            return _stageData;
        }
        return _stageData;
    }
    /// <summary>
    /// 현재 유저의 스테이지 위치
    /// </summary>
    /// <returns></returns>
    public StageData get_NowStage(DungeonType _type)
    {
        // Normal progress with index 0 starts at world 1 stage 1. Otherwise the current stage is
        // the one after the highest cleared.
        int _stageIndex = (_type == DungeonType.Normal) ? instance.normalStageIndex : instance.eliteStageIndex;

        if (_stageIndex == 0)
        {
            if (_type == DungeonType.Normal)
            {
                return new StageData(_type, 1, 1);
            }
        }

        if (_type == DungeonType.Normal)
        {
            StageData _pReturnData = new StageData(_stageIndex);                    // 현재 기준 스테이지
            _pReturnData = new StageData(_type, _pReturnData.worldNum, _pReturnData.stageNum + 1);      // 현재 기준 스테이지의 다음 스테이지
            // 다음 스테이지 데이터가 없는 경우
            if (TableDataManager.instance.get_StageTableData(_pReturnData.stageIndex) == null)
            {
                // 12월드에서 현재 스테이지를 기준으로 다음 스테이지가 없으면 마지막 스테이지를
                // 그렇지 않으면 기준 스테이지의 마지막 스테이지를 리턴
                if (_pReturnData.worldNum >= 12)
                {
                    // In world 12 and beyond there is nowhere further, so the last cleared stage
                    // is returned.
                    return new StageData(_type, _pReturnData.worldNum, _pReturnData.stageNum - 1);
                }

                // Otherwise the next world's first stage is offered if the player level meets its
                // entry level, and the cleared stage if not.
                StageData _tempStageData = new StageData(_type, _pReturnData.worldNum + 1, 1);
                if (TableDataManager.instance.get_WorldTableData(_tempStageData.worldIndex).enterLevel <= playerLv)
                {
                    return _tempStageData;
                }
                return new StageData(_type, _pReturnData.worldNum, _pReturnData.stageNum - 1);
            }
            return _pReturnData;
        }
        else
        {
            // Elite moves to the next boss stage in elite form, but falls back to the highest
            // cleared elite stage when that world is not open for elite or the level is too low.
            StageData _pReturnData = new StageData(eliteStageIndex);                        // 현재 기준 스테이지
            _pReturnData = new StageData(DungeonType.Normal, _pReturnData.worldNum, _pReturnData.stageNum);   // 현재 기준 스테이지 -> 월드 보스 스테이지

            _pReturnData = TableDataManager.instance.get_NextBossStage(_pReturnData);   // 현재 기준 스테이지의 다음 보스 스테이지

            _pReturnData = new StageData(DungeonType.Elite, _pReturnData.worldNum, _pReturnData.stageNum);  // 현재 다음 보스 스테이지 -> 엘리트 스테이지
            // 기준 월드가 엘리트 입장 가능한 월드보다 이상일떄
            if (get_MaxEliteWorldNum() < _pReturnData.worldNum)
            {
                return new StageData(eliteStageIndex);
            }
            if (TableDataManager.instance.get_WorldTableData(_pReturnData.worldIndex).enterLevel <= playerLv)
                return _pReturnData;
            return new StageData(eliteStageIndex);
        }
    }

    /// <summary>
    /// 파라미터로 받은 스테이지의 입장이 가능한지 여부
    /// </summary>
    /// <param name="_checkStageData"></param>
    /// <returns></returns>
    public bool check_EnterStage(StageData _checkStageData)
    {
        // Special dungeon stages are always enterable. Otherwise the stage is compared by index
        // against the furthest reachable stage of its type.
        StageTableData _pStageTData = TableDataManager.instance.get_StageTableData(_checkStageData.stageIndex);
        if (_checkStageData.dungeonType == DungeonType.Sp)
        {
            return true;
        }
        if (_pStageTData.dungeonType == DungeonType.Normal)
        {
            // The reachable normal stage is the one after the highest cleared, or stage 1 of the
            // next world when the current world has no next stage. Unstarted progress is world 1
            // stage 1, and in world 12 and beyond it stays on the cleared stage.
            StageData _pNowStageData = new StageData(normalStageIndex);
            if (_pNowStageData.worldNum == 0)
            {
                _pNowStageData = new StageData(DungeonType.Normal, 1, 1);
            }
            else
            {
                _pNowStageData = new StageData(DungeonType.Normal, _pNowStageData.worldNum, _pNowStageData.stageNum + 1);
                if (TableDataManager.instance.get_StageTableData(_pNowStageData.stageIndex) == null)         // 엔드 스테이지 인것
                {
                    if (12 <= _pNowStageData.worldNum)
                    {
                        _pNowStageData = new StageData(normalStageIndex);
                    }
                    else
                        _pNowStageData = new StageData(DungeonType.Normal, _pNowStageData.worldNum + 1, 1);
                }
            }

            // Any stage index up to the reachable one passes, so earlier stages can be replayed.
            if (_checkStageData.stageIndex <= _pNowStageData.stageIndex)
                return true;


        }
        else if (_pStageTData.dungeonType == DungeonType.Elite)
        {
            StageData _pNowStageData = new StageData(eliteStageIndex);
            // Elite needs world 1 cleared. The reachable elite stage is the next boss stage in
            // elite form, limited by get_MaxEliteWorldNum.
            if (check_1WorldClear())
            {
                if (_pNowStageData.worldNum == 0)                                                   // 엘리트 스테이지 진행한 적이 없는지
                {
                    // 엘리트 첫 스테이지가 존재 하는 경우
                    _pNowStageData = new StageData(DungeonType.Elite, 1, 1);
                    if (TableDataManager.instance.get_StageTableData(_pNowStageData.stageIndex) == null || TableDataManager.instance.get_StageTableData(_pNowStageData.stageIndex).stageType != StageType.Boss)
                    {
                        _pNowStageData = new StageData(DungeonType.Normal, _pNowStageData.worldNum, _pNowStageData.stageNum);
                        _pNowStageData = TableDataManager.instance.get_NextBossStage(_pNowStageData);
                        _pNowStageData = new StageData(DungeonType.Elite, _pNowStageData.worldNum, _pNowStageData.stageNum);
                        // 기준 월드가 엘리트 입장 가능한 월드보다 이상일때
                        if (get_MaxEliteWorldNum() < _pNowStageData.worldNum)
                        {
                            _pNowStageData = new StageData(eliteStageIndex);

                        }
                    }
                }
                else
                {
                    _pNowStageData = new StageData(DungeonType.Normal, _pNowStageData.worldNum, _pNowStageData.stageNum);
                    _pNowStageData = TableDataManager.instance.get_NextBossStage(_pNowStageData);
                    _pNowStageData = new StageData(DungeonType.Elite, _pNowStageData.worldNum, _pNowStageData.stageNum);
                    // 기준 월드가 엘리트 입장 가능한 월드보다 이상일때
                    if (get_MaxEliteWorldNum() < _pNowStageData.worldNum)
                    {
                        _pNowStageData = new StageData(eliteStageIndex);
                    }

                }
            }
            else
                return false;

            if (_checkStageData.stageIndex <= _pNowStageData.stageIndex)
                return true;
        }

        return false;
    }

    /// <summary>
    /// 강화소재 제작 가능여부 체크
    /// </summary>
    /// <param name="_upgradeUnitMatID">강화소재 테이블ID</param>
    /// <returns></returns>
    public bool check_MakeUpgradeUnitMat(int _upgradeUnitMatID)
    {
        // Only craftable materials can pass. The recipe is expanded through
        // _check_makeUpgradeUnitMat and every base total must be in stock.
        bool _result = true;        // 부족한 경우 false
        Dictionary<int, int> _needItemDic = new Dictionary<int, int>();     // 최종 부족한 소재들
        UpgradeUnitMatTableData _pData = TableDataManager.instance.get_UpgradeUnitMatTableData(_upgradeUnitMatID);
        if (_pData.bMake)       //제작 가능 아이템
        {
            for (int i = 0; i < _pData.aMatID.Length; i++)
            {
                _check_makeUpgradeUnitMat(_needItemDic, _pData.aMatID[i], _pData.aMatNum[i]);
            }
        }
        else
        {
            return false;
        }

        int _key = 0;           // 소재 tableID
        int _value = 0;         // 필요 갯수
        foreach (KeyValuePair<int, int> _pItem in _needItemDic)
        {
            _key = _pItem.Key;
            _value = _pItem.Value;
            if (instance.get_UpgradeUnitMatCount(_key) < _value)
            {
                _result = false;
                break;
            }
        }
        return _result;
    }
    /// <summary>
    /// Accumulates the need per table id, so the same material reached through several recipes is
    /// summed.
    /// </summary>
    void _add_DicCount(Dictionary<int, int> _needItemDic, int _tableID, int _needNum)
    {
        if (_needItemDic.ContainsKey(_tableID))
        {
            _needItemDic[_tableID] += _needNum; ;
        }
        else
        {
            _needItemDic.Add(_tableID, _needNum);
        }
    }

    /// <summary>
    /// 제작 가능한것 체크
    /// </summary>
    /// <param name="_needItemDic">부족한 소재</param>
    /// <param name="_tableID">제작아이템 ID</param>
    /// <param name="_needNum">필요 갯수</param>
    public void _check_makeUpgradeUnitMat(Dictionary<int, int> _needItemDic, int _tableID, int _needNum)
    {
        // Same three-way expansion as _check_MakeEvolutionEquipment, using the upgrade material
        // counts and tables.
        int _haveNum = instance.get_UpgradeUnitMatCount(_tableID);
        if (_haveNum < _needNum)        //필요한 갯수를 보유하고 있지 못할 경우
        {
            UpgradeUnitMatTableData _mailValue = TableDataManager.instance.get_UpgradeUnitMatTableData(_tableID);
            if (_mailValue.bMake)      //제작 가능 아이템일경우
            {
                int _result = _needNum - _haveNum;
                if (_haveNum > 0)        //갖고 있는 만큼 소모 자원에 add
                {
                    _add_DicCount(_needItemDic, _tableID, _haveNum);
                }

                for (int i = 0; i < _mailValue.aMatID.Length; i++)
                {
                    if (_mailValue.aMatID[i] > 0)
                        _check_makeUpgradeUnitMat(_needItemDic, _mailValue.aMatID[i], _result * _mailValue.aMatNum[i]);
                }
            }
            else
            {
                _add_DicCount(_needItemDic, _tableID, _needNum);
            }
        }
        else
        {
            _add_DicCount(_needItemDic, _tableID, _needNum);
        }
    }

    /// <summary>
    /// 기본 유저가 들고 있는 파티 정보, 일반던전
    /// </summary>
    /// <returns></returns>
    public List<int> get_PartyInfo(DungeonType _dungeonType)
    {
        // Stage index 0 is only used for TimeTower keys, so other types can use this overload.
        return get_PartyInfo(_dungeonType, 0);
    }

    public List<int> get_PartyInfo(DungeonType _dungeonType, int _stageIndex)
    {
        return get_PartyStrToList(get_PartyInfoSaveName(_dungeonType, _stageIndex));
    }

    public List<int> get_GuildBattleParty(bool _bFirstParty)
    {
        // Guild battle keys hold the user id and slot name but no server index.
        string _saveName = m_UserID + (_bFirstParty ? "GuildBattleFirstParty" : "GuildBattleBackupParty");
        return get_PartyStrToList(_saveName);
    }

    public void set_GuildBattleParty(bool _bFirstParty, List<int> _tableList)
    {
        string _saveTable = m_UserID + (_bFirstParty ? "GuildBattleFirstParty" : "GuildBattleBackupParty");
        PlayerPrefs.SetString(_saveTable, get_PartyListToStr(_tableList));
    }

    public void set_PartyInfo(DungeonType _dungeonType, int _stageIndex, List<int> _tableList)
    {
        string _saveName = get_PartyInfoSaveName(_dungeonType, _stageIndex);
        PlayerPrefs.SetString(_saveName, get_PartyListToStr(_tableList));
    }

    /// <summary>
    /// 현재 적용 되는 팀 전투력 구하기
    /// </summary>
    public int get_PartyPower(DungeonType _type)
    {
        // Sums the power of owned units in the saved party for that dungeon type; ids not owned
        // add nothing.
        int _result = 0;
        List<int> tableIndexList = instance.get_PartyInfo(_type);
        for (int i = 0; i < tableIndexList.Count; i++)
        {
            if (!haveUnit(tableIndexList[i]))
                continue;

            if (instance.get_UnitData(tableIndexList[i]) != null)
            {
                _result += instance.get_UnitData(tableIndexList[i]).power;
            }
        }
        return _result;
    }

    /// <summary>
    /// Parses an underscore-separated list of ids: "101_205_0" gives [101, 205, 0]. A missing or
    /// empty value gives an empty list.
    /// </summary>
    private List<int> get_PartyStrToList(string saveName)
    {
        List<int> _partyInfo = new List<int>();
        string _partyStr = PlayerPrefs.GetString(saveName);
        if (!PlayerPrefs.HasKey(saveName) || string.IsNullOrEmpty(_partyStr))
            return _partyInfo;

        string[] _split = _partyStr.Split('_');
        for (int i = 0; i < _split.Length; i++)
        {
            _partyInfo.Add(Convert.ToInt32(_split[i]));
        }
        return _partyInfo;
    }

    /// <summary>
    /// Joins ids with "_" and no trailing separator. An empty list gives null rather than an empty
    /// string.
    /// </summary>
    private string get_PartyListToStr(List<int> _tableList)
    {
        string _resultStr = null;
        for (int i = 0; i < _tableList.Count; i ++)
        {
            _resultStr += _tableList[i].ToString();
            if(i < _tableList.Count -1)
            {
                _resultStr += "_";
            }
        }
        return _resultStr;
    }

    /// <summary>
    /// One PlayerPrefs key per dungeon type, user id and server index. Normal and Sp share a key,
    /// as do the two raid types; other types return null.
    /// </summary>
    private string get_PartyInfoSaveName(DungeonType _dungeonType, int _stageIndex)
    {
        if (_dungeonType == DungeonType.Normal || _dungeonType == DungeonType.Sp)
        {
            return m_UserID + "NormalParty" + URLData.ServerData.Index;
        }
        else if (_dungeonType == DungeonType.Elite)
        {
            return m_UserID + "EliteParty" + URLData.ServerData.Index;
        }
        else if (_dungeonType == DungeonType.Daily)
        {
            return m_UserID + "DailyParty" + URLData.ServerData.Index;
        }
        else if (_dungeonType == DungeonType.Equip)
        {
            return m_UserID + "EquipParty" + URLData.ServerData.Index;
        }
        else if (_dungeonType == DungeonType.Rank)
        {
            return m_UserID + "RankParty" + URLData.ServerData.Index;
        }
        else if (_dungeonType == DungeonType.Evdafen)
        {
            return m_UserID + "EvdafenParty" + URLData.ServerData.Index;
        }
        else if (_dungeonType == DungeonType.RaidBoss || _dungeonType == DungeonType.JinRaidBoss)
        {
            return m_UserID + "RaidParty" + URLData.ServerData.Index;
        }
        else if (_dungeonType == DungeonType.TimeTower)
        {
            StageData _stageData = new StageData(_stageIndex);
            // TimeTower parties are kept per group of 8 world numbers, so worlds 8 to 15 share one
            // key.
            int worldNum = ((_stageData.worldNum) / 8);
            return m_UserID + "TimeTower" + worldNum + URLData.ServerData.Index;
        }
        else if (_dungeonType == DungeonType.Three)
        {
            return m_UserID + "ThreeParty" + URLData.ServerData.Index;
        }
        return null;
    }
    /// <summary>
    /// Always ends with the flag set to true, whether or not the stage was known.
    /// </summary>
    public void set_StageExtraReward(int _stageIndex)
    {
        if (m_DicStageExtraReward.ContainsKey(_stageIndex) == false)
        {
            m_DicStageExtraReward.Add(_stageIndex, true);
        }
        m_DicStageExtraReward[_stageIndex] = true;
    }

    public bool get_StageExtraReward(int _stageIndex)
    {
        if (m_DicStageExtraReward.ContainsKey(_stageIndex) == true)
        {
            return m_DicStageExtraReward[_stageIndex];
        }
        return false;
    }

    /// <summary>
    /// 스테이지의 스타수 구하기
    /// </summary>
    /// <param name="_stageIndex"></param>
    /// <returns></returns>
    public int get_StageStarNum(int _stageIndex)
    {
        // Missing stages count as 0 stars, which every unlock check treats as not cleared.
        if (m_DicStageStarNumData.ContainsKey(_stageIndex))
        {
            return m_DicStageStarNumData[_stageIndex];
        }
        return 0;
    }

    /// <summary>
    /// Adds to the elite clear count, creating the entry when missing.
    /// </summary>
    public void add_EliteStageEnterCount(int _stageIndex, int _enterCount)
    {
        if (m_DicClearCountData.ContainsKey(_stageIndex))
            m_DicClearCountData[_stageIndex] += _enterCount;
        else
            m_DicClearCountData.Add(_stageIndex, _enterCount);
    }

    /// <summary>
    /// Zeroes the clear count, applies the absolute cost balance the server returns, and stores the
    /// stage's new reset count.
    /// </summary>
    public void reset_ElitStageEnterCount(int _stageIndex, Dictionary<string, object> _pData)
    {
        if (m_DicClearCountData.ContainsKey(_stageIndex))
            m_DicClearCountData[_stageIndex] = 0;

        MoneyType _pItTp = (MoneyType)JsonDecode.toInt(JsonKey.ItTp, _pData);
        instance.updateSeverPoint(_pItTp, JsonDecode.toLong(JsonKey.ItNum, _pData));
     
        int _pRsElC = JsonDecode.toInt(JsonKey.RsElCnt, _pData);
        if (m_DicStageResetCountData.ContainsKey(_stageIndex))
            m_DicStageResetCountData[_stageIndex] = _pRsElC;
        else
            m_DicStageResetCountData.Add(_stageIndex, _pRsElC);
    }

    /// <summary>
    /// 스테이지의 클리어 횟수를 구한다.
    /// </summary>
    /// <param name="_stageIndex"></param>
    /// <returns></returns>
    public int get_EliteStageEnterCount( int _stageIndex)
    {
        if (m_DicClearCountData.ContainsKey(_stageIndex) == true)
        {
            return m_DicClearCountData[_stageIndex];
        }
        return 0;
    }

    /// <summary>
    /// Overwrites or adds the star count for a stage.
    /// </summary>
    public void set_StageStarNum(int _stageIndex, int _starNum)
    {
        m_DicStageStarNumData[_stageIndex] = _starNum;
    }

    /// <summary>
    /// A change to the first flag is also sent to the server. The flags are then always saved
    /// locally, and the local notifications are rescheduled.
    /// </summary>
    public void set_NotificationOption(bool[] _arr)
    {
        if (NotificationOptionValue[0] != _arr[0])
        {
            NotificationOptionValue = _arr;
            NetManager.instance.SendSetUserInfo(SupportLanguage.Max, null);
        }
        
        NotificationOptionValue = _arr;
        PlayerPrefs.SetString(NotiKey, get_OptionArrayToStr(_arr));
        addLocalTimeNoti(System.DateTime.Now);
    }

    /// <summary>
    /// Fixed PlayerPrefs key for the flags, not tied to the user id.
    /// </summary>
    string NotiKey = "GSNoti";
    /// <summary>
    /// Returns a one-element array. Without a saved key it defaults to true; otherwise each
    /// "_"-separated value is read as a bool, and values beyond the array length are ignored.
    /// </summary>
    public bool[] get_NotificationOption()
    {
        bool[] _pResultArr = new bool[1];

        if ( PlayerPrefs.HasKey(NotiKey) == false)
        {
            for( int i = 0; i < _pResultArr.Length; ++i)
            {
                _pResultArr[i] = true;
            }
            return _pResultArr;
        }

        string _NotiValue = PlayerPrefs.GetString(NotiKey);
        string[] _pstrArr = _NotiValue.Split('_');
        for (int i = 0; i < _pstrArr.Length; i++)
        {
            if ( i < _pResultArr.Length )
                _pResultArr[i] = Convert.ToBoolean(_pstrArr[i]);
        }
        return _pResultArr;
    }

    /// <summary>
    /// Joins the flags as "True_False" style text for get_NotificationOption to read back; an empty
    /// array gives null.
    /// </summary>
    private string get_OptionArrayToStr(bool[] _arr)
    {
        string _resultStr = null;
        for (int i = 0; i < _arr.Length; i++)
        {
            _resultStr += _arr[i].ToString();
            if (i < _arr.Length - 1)
            {
                _resultStr += "_";
            }
        }
        return _resultStr;
    }

    /// <summary>
    /// 로컬 알림 예약
    /// 3 : 12:00, 18:00, 21:00
    /// yyMMddHHmmss
    /// </summary>
    /// <param name="localTime">Current locale Time</param>
    public void addLocalTimeNoti(DateTime localTime)
    {
        // Push is switched to match the first flag. When it is off or missing, all three local
        // alarms are cancelled and nothing is scheduled.
        bool bPush = (NotificationOptionValue != null && NotificationOptionValue[0] == true);
        ThirdPartyManager.instance.setPushEnable(bPush);

        if (NotificationOptionValue == null || NotificationOptionValue[0] == false)	//해당 옵션 알림이 끈 상태라면 예약하지 않고 바로 리턴
        {
            NativeBinding.CancelNotification((int)NotificationOption.Activity);
            NativeBinding.CancelNotification((int)NotificationOption.TeamPower);
            NativeBinding.CancelNotification((int)NotificationOption.PartyChange);
            return;
        }

        // Schedules three daily alarms at 12, 18 and 21 local time, each repeating every 86400
        // seconds (one day). An hour already reached moves to tomorrow: at 19:30, 12 and 18 go to
        // the next day and 21 fires in 5400 seconds.
        int _currentHour = localTime.Hour;
        DateTime _pDateTime = localTime;
        const int MAX_NOTIFICATION = 3;
        int[] _pFixHourArr = new int[MAX_NOTIFICATION] { 12, 18, 21 };
        for (int i = 0; i < MAX_NOTIFICATION; i++)
        {
            if (_currentHour >= _pFixHourArr[i])
            {
                _pDateTime = getDateFixedHour(localTime.AddDays(1), _pFixHourArr[i]);
            }
            else
                _pDateTime = getDateFixedHour(localTime, _pFixHourArr[i]);

            // Alarm ids are consecutive from NotificationOption.Activity, matching the three ids
            // cancelled above.
            NativeBinding.SetLocalNotification((int)NotificationOption.Activity + (i), (int)(_pDateTime - localTime).TotalSeconds, TextData.GlovalText[10], TextData.NotificationText[i], TextData.NotificationText[i], 86400);
        }
    }

    /// <summary>
    /// 오늘 날짜를 특정 시간으로 고정시키는 함수. 로컬시간을 받아옴
    /// </summary>
    /// <param name="_time"></param>
    /// <param name="nFixHour"></param>
    /// <returns></returns>
    DateTime getDateFixedHour(DateTime _time, int nFixHour)
    {
        // Keeps the date and sets the time to the given hour on the minute, in the DateTimeKind
        // default of the constructor.
        return new System.DateTime(_time.Year, _time.Month, _time.Day, nFixHour, 0, 0);
    }

	public List<int> get_haveThumbnailList(int _nType)
	{
		List<int> result = new List<int>();

        // Scans the 64 bits of each word of the row for that type. Bit i of word y adds an id
        // offset by i + y*64.
        for(int y = 0; y < m_nHaveThumbnails.GetLength(1); y++)
        {
            long data = m_nHaveThumbnails[_nType, y];

            for (int i = 0; i < 64; i++)
            {
                if ((data >> i & 1) != 0)
                {
                    result.Add((_nType >> 7) + i + (y * 64));
                }
            }
        }

		return result;
	}

	/// <summary>
	/// Replaces the whole bit table from the thumbnails list. Rows follow list order and the column
	/// count comes from the first row. An empty list leaves the table null.
	/// </summary>
	public void setHaveThumbnailList(Dictionary<string, object> _pData)
    {
        List<object> list = JsonDecode.toList(JsonKey.thumbnails, _pData);

        int nRow = 0;
        int nCol = 0;;
        List<object> tData = null;
        m_nHaveThumbnails = null;
        //thumbnail_type > 몬스터 > 특수배경 > 몬스터 배경
        for(int i = 0; i < list.Count; i++)
        {
            tData = (List<object>)list[i];
            nCol = 0;
            if(m_nHaveThumbnails == null)
            {
                m_nHaveThumbnails = new long[list.Count, tData.Count];
            }
            for (int j = 0; j < tData.Count; j++)
            {
				Debug.Log("m_nHaveThumbnails[" + nRow + ", " + nCol + "] = " + Convert.ToInt64(tData[j]));
                m_nHaveThumbnails[nRow, nCol] = Convert.ToInt64(tData[j]);
                nCol++;
            }
            nRow++;
        }
    }

    /// <summary>
    /// Base64 of a JSON object holding the user id and the web server URL.
    /// </summary>
    public string getSocialPayLoadData()
    {
        Dictionary<string, object> _pPayLoadDic = new Dictionary<string, object>();
        _pPayLoadDic.Add(JsonKey.UserID, UserID);
        _pPayLoadDic.Add("URL", URLData.WebServerURL);
        return UtilMain.getBase64String(Json.Serialize(_pPayLoadDic));
    }

    /// <summary>
    /// 월드 스타 갯수에 대한 업적 정보 게이지
    /// </summary>
    /// <param name="_dungeonType"></param>
    /// <param name="_worldNum"></param>
    /// <returns></returns>
    public int get_ClearWorldStarAchieveCount(DungeonType _dungeonType, int _worldNum)
    {
        // The DungeonType value is cast to AchieveType by number, so the two enums must stay
        // aligned for this lookup.
        AchieveData _pAchiveData = get_AchieveData((AchieveType)_dungeonType, _worldNum);
        if (_pAchiveData != null)
        {
            return _pAchiveData.achieveCnt;
        }
        return 0;
    }

    /// <summary>
    /// Combo keys that are active for the party last given to setPartyCombieData.
    /// </summary>
    private List<int> m_PartyCombieList = new List<int>();
    public List<int> partyCombieList { get { return m_PartyCombieList; } }

	public List<int> UINowPartyUnitList = new List<int>();

	/// <summary>
	/// 전투파티 정보를 주면 활성화된 몬스터 combie리스트 포함해서 셋팅
	/// 시작시 PartyCombieData가 있으면 파티긋으면 다시 restore해줌
	/// </summary>
	/// <param name="_partyUnit"></param>
	public void setPartyCombieData(List<UnitData> _partyUnit)
    {
        // Keeps the table ids of the non-null, nonzero units and passes them on.
        List<int> _tableIndexList = new List<int>();
        for (int i = 0; i < _partyUnit.Count; i++)
        {
            if (_partyUnit[i] != null && _partyUnit[i].unitTableID != 0)
                _tableIndexList.Add(_partyUnit[i].unitTableID);
        }
        setPartyCombieData(_tableIndexList);
    }

    /// <summary>
    /// 전투파티 정보를 주면 활성화된 몬스터 combie리스트 포함해서 셋팅
    /// 시작시 PartyCombieData가 있으면 파티긋으면 다시 restore해줌
    /// </summary>
	/// <param name="_partyUnit">유닛 tableid 가져감</param>
    public void setPartyCombieData(List<int> _partyUnit)
    {
        // Stores the list as the current party by reference. Up to 3 combo keys are taken from
        // each positive unit id's table row, and a combo is active when every nonzero member unit
        // is in the party. Each key is added once.
        m_PartyCombieList.Clear();
		UINowPartyUnitList = _partyUnit;  // 지금 진열 파티

        PartyCombieTableData _pData = null;
        int _nKey = 0;
        bool _bAbleComb = true;
        for (int i = 0; i < _partyUnit.Count; i++)
        {
            if (_partyUnit[i] > 0)
            {
                for (int j = 0; j < 3; j++)
                {
                    _nKey = TableDataManager.instance.get_UnitTable(_partyUnit[i]).aPartyCombie[j];
                    if (_nKey > 0)
                    {
                        _pData = TableDataManager.instance.get_PartyCombieData(_nKey);
                        if (_pData != null)
                        {
                            _bAbleComb = true;
                            for (int z = 0; z < _pData.aCombieUnit.Length; z++)
                            {
                                if (_pData.aCombieUnit[z] != 0 && _partyUnit.Contains(_pData.aCombieUnit[z]) == false)       // 파티가 다른 경우
                                {
                                    _bAbleComb = false;
                                    break;
                                }
                            }
                            if (_bAbleComb && m_PartyCombieList.Contains(_nKey) == false)
                                m_PartyCombieList.Add(_nKey);
                        }
                    }
                }
            }
        }
    }


    public bool checkGuideNavigationList(DungeonType _type)
    {
        return checkGuideNavigationList(_type, 0);
    }

    public bool checkGuideNavigationList(DungeonType _type, int _stageIDX)
    {
        // True when any entry of the guide check list is true.
        List<bool> _pCheckList = getGuideNavigationCheckList(_type, _stageIDX);
        for (int i = 0; i < _pCheckList.Count; i++)
        {
            if (_pCheckList[i])
                return true;
        }
        return false;
    }

    public List<bool> getGuideNavigationCheckList(DungeonType _type)
    {
        return getGuideNavigationCheckList(_type, 0);
    }

    public List<bool> getGuideNavigationCheckList(DungeonType _type, int _stageIDX)
    {
        // Fixed order of the seven checks: evolution, upgrade material, equipment, unit level,
        // skill level, mission alarm and tap points. Callers index the list by position.
        List<bool> _pCheckList = new List<bool>();      //변경 사항이 생길수 있어(순서) 리스트로 색인 시켜줌.
        List<int> _mainParty = new List<int>();

        _mainParty = get_PartyInfo(_type, _stageIDX);


        _pCheckList.Add(checkUnitEvolution(_mainParty));
        _pCheckList.Add(checkUnitUpgradeMat(_mainParty));
        _pCheckList.Add(checkEquipUpgrade(_mainParty));
        _pCheckList.Add(checkUnitLvUp(_mainParty));
        _pCheckList.Add(checkUnitSkillLvUp(_mainParty));
        _pCheckList.Add(MissionManager.instance.check_MissionAlramState() );
        _pCheckList.Add(TapManager.instance.haveTapPoint > 0);

        return _pCheckList;
    }

    /// <summary>
    /// 팀 진화 체크
    /// </summary>
    /// <param name="_mainParty"></param>
    /// <returns></returns>
    bool checkUnitEvolution(List<int> _mainParty)
    {
        // True when an owned party unit reports it can evolve from its pieces.
        for (int i = 0; i < _mainParty.Count; i++)
        {
            if (haveUnit(_mainParty[i]) && get_UnitData(_mainParty[i]).Check_EvolutionHaveSoStn())      //보유 && 진화 가능
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 강화소재체크
    /// </summary>
    /// <param name="_mainParty"></param>
    /// <returns></returns>
    bool checkUnitUpgradeMat(List<int> _mainParty)
    {
        // Uses the boolean returned by each owned unit's reset_UpgradeUnitMatState.
        for (int i = 0; i < _mainParty.Count; i++)
        {
            if (haveUnit(_mainParty[i]) && get_UnitData(_mainParty[i]).reset_UpgradeUnitMatState())      //보유 && 강화요 뭔가 있다면
            {
                return true;
            }
        }
        return false;
    }

    bool checkEquipUpgrade(List<int> _mainParty)
    {
        // Uses the boolean returned by each owned unit's reset_EquipmentState.
        for (int i = 0; i < _mainParty.Count; i++)
        {
            if (haveUnit(_mainParty[i]) && get_UnitData(_mainParty[i]).reset_EquipmentState())      //보유 && 강화가 뭔가 있다면
            {
                return true;
            }
        }
        return false;
    }

    bool checkUnitLvUp(List<int> _mainParty)
    {
        // Level-up applies only when some etc item with id 0 to 15 is held and an owned party unit
        // is below both the player level and MAX_UNITLEVEL.
        bool bLvIem = false;
        for (int i = 0; i < 16; i++)
        {
            if (instance.get_EtcItemCount(i) > 0)
            {
                bLvIem = true;
                break;
            }
        }

        for (int i = 0; i < _mainParty.Count; i++)
        {
            if (haveUnit(_mainParty[i]))    //보유
            {
                int _pLv = get_UnitData(_mainParty[i]).level;
                if (_pLv < playerLv && _pLv < (int)DefineClass.MAX_UNITLEVEL)
                {
                    if (bLvIem)
                        return true;
                }
            }
        }
        return false;
    }

    bool checkUnitSkillLvUp(List<int> _mainParty)
    {
        // Needs SkPo above zero and player level 5 or higher before any unit is checked.
        if (instance.playerPoint(MoneyType.SkPo) == 0 || instance.playerLv < 5)
            return false;

        for (int i = 0; i < _mainParty.Count; i++)      //보유중인 유닛들
        {
            UnitData _pUnit = get_UnitData(_mainParty[i]);
            if (_pUnit == null)  // 보유
                continue;

            for (int j = 0; j < _pUnit.haveSkillNum; j++)
            {
                SkillTableData _pSkillData = TableDataManager.instance.get_SkillTableData(_pUnit.unitTableData.aSkill[j]);
                // A skill can level when the unit level exceeds skill level + (100 - the skill's
                // max level) and the skill is below its MaxSkillLevel slot. Skill level 3 with max
                // 10 gives 93, so a level 95 unit qualifies.
                int _pMaxSkLv = _pUnit.skillLevelArr[j] + (100 - _pSkillData.maxSkillLv);

                // 조건은 몬스터 레벨 > 몬스터 스킬 마스터 가능한 레벨, 스킬 레벨 < 스킬 최대 레벨
                if (_pUnit.level > _pMaxSkLv && _pUnit.skillLevelArr[j] < DefineClass.MaxSkillLevel[j])
                {
                    return true;   //보유 && 스킬 레벨업 가능
                }
            }
        }

        return false;
    }


    /// <summary>
    /// 판매 알림 체크
    /// </summary>
    /// <returns></returns>
    public bool check_SellItem()
    {
        //현재 가지고 있는 팔수 있는 아이템이 있을 경우
        foreach (int _itemKey in instance.get_EtcItemDataDic().Keys)
        {
            // Only held items count, and only keys that give 2 when shifted right by 4, which is
            // ids 32 through 47.
            if (instance.get_EtcItemCount(_itemKey) > 0)
            {
                if (_itemKey >> 4 == 2)                       // 판매 아이템 타입인 경우
                    return true;

            }
        }

        return false;
    }

    /// <summary>
    /// 클릭의 UI 보상 데이터
    /// </summary>
    Dictionary<int, bool> m_DicClickUIReward = new Dictionary<int, bool>();
    /// <summary>
    /// The indexer throws on a type missing from the map, so set_UserData must have loaded
    /// RwdUITcLst first.
    /// </summary>
    public bool get_UIClickReward(ClickUIType _type) { return m_DicClickUIReward[(int)_type]; }

    /// <summary>
    /// The indexer adds or overwrites the entry.
    /// </summary>
    public void set_UIClickReward(ClickUIType _type, bool _bReward) { m_DicClickUIReward[(int)_type] = _bReward; }

    /// <summary>
    /// 특정 몬스터 진열대에서 페이로드 사용
    /// </summary>
    /// <param name="_nEvtIdx"></param>
    /// <param name="_nItemType"></param>
    /// <param name="_nItemIdx"></param>
    /// <returns></returns>
    public string make_Payload(int _nEvtIdx, int _nItemType, int _nItemIdx)
    {
        // Every value is written as a string, including the gold and GoBell balances read at call
        // time.
        Dictionary<string, object> _pDic = new Dictionary<string, object>();
        _pDic.Add(JsonKey.EvIdx, _nEvtIdx.ToString());
        _pDic.Add(JsonKey.ItTp, _nItemType.ToString());
        _pDic.Add(JsonKey.ItNum, _nItemIdx.ToString());
        _pDic.Add(JsonKey.VIPLv, VIPLv.ToString());
        _pDic.Add(JsonKey.UserLv, playerLv.ToString());
        _pDic.Add(JsonKey.UserID, UserID.ToString());
        _pDic.Add(JsonKey.Gold, m_Gold.ToString());
        _pDic.Add(JsonKey.GoBell, m_GoBell.ToString());
        return Json.Serialize(_pDic);
    }

    /// <summary>
    /// get UpgradeEventData
    /// </summary>
    public List<EventRewardData> m_upEvtRewardList = new List<EventRewardData>();
}
