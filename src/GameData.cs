/*
 * Holds the client's shared runtime state and a set of small data records. GameData keeps static
 * fields that screens and battles read and write between scenes: the current selections, battle
 * options, list sort settings and saved window states held as UISaveForm entries. reset_GameData
 * clears only a per-game subset of those fields. GetItemData pairs a MoneyType with an item index
 * and a count, and it resolves the name, sell price, owned count and level limit on each call
 * through TableDataManager and UserMain. GuildBattleRewardData, GuildRaidTableData, RaidReward and
 * LevelPackageTableData each build themselves from positional List<object> rows. JsonKey lists the
 * string keys for server communication, and the three MonoBehaviour classes expose scene
 * references, with MapInfo registering itself with CastleManager when it wakes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Snapshot of one window's view state: which window it was, the tab, the sort type and flags, the
/// index list, the scroll position and one untyped object. GameData.UISaveQueue keeps these forms
/// keyed by window type.
/// </summary>
public class UISaveForm
{
    public UI_InfoType UIType;      //어느 창 이었는지
    public int         TabIndex;    //장비창에서 어느 텝이었는지? 
    public SortType    SortType;    //장비,유닛창의 정렬 상태
    public bool[]      SortFlag;    //장비,유닛창의 정렬 상태
    public List<int>   IndexList;   //장비,유닛창에 등록된 유닛 리스트
    public Vector3     ScrollPos;   //스크롤 리스트 일때 이전 위치
    /// <summary>
    /// Untyped, so any reader must cast it back to whatever type was stored; a wrong cast fails
    /// only at run time.
    /// </summary>
    public object      UIObject;

    /// <summary>
    /// Only the window type and the tab are required. The other arguments default to SortType.Max,
    /// null, Vector3.zero and null, so readers must allow a null SortFlag, IndexList or UIObject.
    /// The array and the list are stored by reference and not copied, so later changes the caller
    /// makes to them also show up in the saved form.
    /// </summary>
    public UISaveForm(UI_InfoType _uiInfoType, int _tab, SortType _sortType = SortType.Max, bool[] _sortFlag = null, List<int> _idxList = null, Vector3 _scroll = default(Vector3), System.Object _uiObject = null)
    {
        UIType = _uiInfoType;
        TabIndex = _tab;
        SortType = _sortType;
        SortFlag = _sortFlag;
        IndexList = _idxList;
        ScrollPos = _scroll;
        UIObject = _uiObject;
    }
}

public class GameData
{
    //추가: 상시 변경 유무
    public const bool ProductVersion = true;
    /// <summary>
    /// Like ProductVersion, this is a compile-time constant. Its value is baked into every piece of
    /// code that reads it, so changing it needs a rebuild, and branches it disables can be dropped
    /// as unreachable.
    /// </summary>
    public const bool TutoFlag = true;

    /// <summary>
    /// Cleared by reset_GameData at the end of each game.
    /// </summary>
    public static bool FreeCompanyOut = false;

    /// <summary>
    /// Process-wide static flags. reset_GameData clears OpenDailyEvent, OpenChallengeEvent,
    /// OpenGrowPackage and bAutoRetry. It leaves USE_OBB, isGoogleReveiw, OpenPackageEvent,
    /// nAutoRetryCount, InAppOn and IsGuildChange as they are.
    /// </summary>
    public static bool USE_OBB = true;
    public static bool isGoogleReveiw = false;
    public static bool OpenDailyEvent = false;
    public static bool OpenChallengeEvent = false;
    /// <summary>
    /// Fixed two-slot array, all false at start; only indexes 0 and 1 are valid.
    /// </summary>
    public static bool[] OpenPackageEvent = new bool[2];
    public static bool OpenGrowPackage = false;
    public static bool bAutoRetry = false;
    /// <summary>
    /// Not touched by reset_GameData, so the count survives a reset even though bAutoRetry goes
    /// back to false.
    /// </summary>
    public static int nAutoRetryCount = 0;
    public static bool InAppOn = true;
    public static bool IsGuildChange = false;

    /// <summary>
    /// Null until something assigns it; nothing in this class ever sets or clears it.
    /// </summary>
    public static GuildUserData GuildUserData;
    public static int GuildMemberRanking;

    /// <summary>
    /// The Selected* fields hold only the latest choice of each kind, so a screen that sets one
    /// overwrites the previous value for every later reader. reset_GameData clears SelectedUnit and
    /// leaves the other selections in place.
    /// </summary>
    public static UnitData SelectedUnit;                        //선택된 유닛
    public static int SelectedUnsummonedUnit;                   //소환되지 않은 몬스터 인덱스(idx)
    public static UpgradeUnitMatData SelectedMat;               //선택된 승급 재료
    public static int SelectedMatSlotIndex;                     //선택된 슬롯 위치
    public static EquipmentData SelectedEquip;                  //선택된 장비
    public static int SelectedSkillIDX;                         //선택된 상급 기술
    public static MoneyType SelectedItemType;
    public static int SelectedItemIDX;                          //선택된 승급재료, 장비합성 재료 (IDX)
    public static DungeonType SelectedDungeonType;              //선택된 장비합성재료 던전 타입
    public static int SelectedDungeonDetailType;                //선택된 상세 던전 종류
    public static bool EnterWorldMap = false;                   //전체 던전 
    public static bool Debug_ChannelIn = false;                 //채널선택에서 디버깅 아이콘을 눌렀는지 확인. 디버깅용.
    public static bool Debug_VersionIn = false;
    public static ShopType SelectedShopType;                    //선택샵(듀토리움샵, 암시장, 술집)
    /// <summary>
    /// Created once and never replaced here. reset_GameData does not clear it, so its entries stay
    /// until some code empties it.
    /// </summary>
    public static List<int> GetGatchaNewUnit = new List<int>(); //최근 가챠돌리기로 획득한 유닛 리스트
    public static RankingTabType LinkRankingType;               //채팅창에서 랭킹창으로 넘어갈경우 넘어갈 탭
    public static ChattingKind LinkChatType;
    /// <summary>
    /// 전투 파티에 대입된 몬스터 인덱스 리스트. list 아무것도 안 들어가면 파티가 비어있고 몬스터 idx 가 필수!
    /// </summary>
    public static List<int> battlePartyList;
    /// <summary>
    /// 전투에서 0.2, 0.5 배속 선택.
    /// </summary>
    public static int battleTapSkillIDX;
    /// <summary>
    /// PreTeam Total Level
    /// </summary>
    public static int PreTeamLevel;
    /// <summary>
    /// PreTeam Total DarkPower
    /// </summary>
    public static int PreTeamWtBell;

    /// <summary>
    /// List-screen settings that start at JobType.Max, SortType.Lv and three false flags. They are
    /// static and not reset, so they carry over from one visit of the screen to the next.
    /// </summary>
    public static JobType UnitListJobType = JobType.Max;                    //유닛 리스트 창에서 선택된 직업
    public static SortType UnitListSortType = SortType.Lv;                  //유닛창의 정렬 상태
    public static bool[] UnitListSortFlag = new bool[3];                    //유닛창의 정렬 상태
    /// <summary>
    /// Despite the name, this is a Dictionary, so it holds at most one UISaveForm per UI_InfoType.
    /// Writing through the indexer replaces an earlier form for the same window, while
    /// Dictionary.Add with an existing key throws.
    /// </summary>
    public static Dictionary<UI_InfoType, UISaveForm> UISaveQueue = new Dictionary<UI_InfoType, UISaveForm>();
    public static int MonthPayRewardNum = 100; //지불여부 : 지불->(1) / 미지불->(0) : 지불유도보상>> (Max)99<무제한보상(청30개)>  / 일반보상(100)
    public static int uiPartyIndex;
    public static int uiPartyUnitIndex;

    /// <summary>
    /// Holds only one world map state at a time; it is neither initialised nor reset here.
    /// </summary>
    public static WorldUIData WorldUIData;                                  //월드맵 정보
    /// <summary>
    /// Cleared by reset_GameData. StageStarNum, TestStarNum, UseTicketNum and MapCameraTransNo
    /// below are not cleared.
    /// </summary>
    public static StageData SelectStage;                                    //선택한 스테이지
    public static int StageStarNum;                                         //클리어한 스테이지의 별 갯수
    public static int TestStarNum;                                          //클리어한 스테이지의 별 갯수강제세팅
    public static int UseTicketNum;                                         //입장 시 사용한 티겟티겟 갯수
    public static int MapCameraTransNo;                                     //맵 카메라 트랜스폼 몇번으로 움직일거야?

    public static DungeonType AchieveDungeonType;                           //도전과제에 들어갈 던전 입장 타입
    public static int AchieveWorldNum;                                      //도전과제에 들어갈 월드
    /// <summary>
    /// bFirstClear and bAllLive are both set back to false by reset_GameData.
    /// </summary>
    public static bool bFirstClear;                                         //첫클리어인지 체크
    public static bool bAllLive;                                            //클리어 당시 죽지 않았는지
    public static GambleData GambleData;

    /// <summary>
    /// Shared list created once. Entries are object references and persist until removed, because
    /// nothing in this class clears the list.
    /// </summary>
    public static List<Unit_CardObj> m_aUnitList = new List<Unit_CardObj>(); //셀렉한 유닛
    public static List<long> InviteBroList = new List<long>();              //초대한 친구이름
    public static bool bNextWorld;                                          //각각의 월드의 마지막 스테이지 몇페 클리어에 대한 UI를 띄웠는지.
    /// <summary>
    /// Reset to false by reset_GameData, but bSpeedUp below is not, so the speed choice outlives a
    /// game.
    /// </summary>
    public static bool bBattleAuto = false;                                 //배틀 중 오토인지 아닌지
    public static bool bSpeedUp = false;                                    //현재 배속상태
    /// <summary>
    /// One shared instance created at start-up. A writer fills this same object, so each new result
    /// overwrites the previous one.
    /// </summary>
    public static LvUpResult LvUpResultData = new LvUpResult();                        //신규유닛 승급시 리저트 UI에 뛰워줘야하는 레벨업Data
    /// <summary>
    /// Maps an int key to a count. It is created once and is not cleared by reset_GameData.
    /// </summary>
    public static Dictionary<int, int> UIClickCountDic = new Dictionary<int, int>();
	                                       //클릭 이벤트에 몇번 참여했는지? => 서버 값이 아닌 게임상에서 체크용 값임!!! 

    public GameData()
    {

    }

    /// <summary>
    /// 게임중에 체크하는 값들은 한게임 끝나면 다시 값을 초기화 시켜준다. 램에 있을때 값.. 리셋 값. 다른데도 들어가지?
    /// </summary>
    public static void reset_GameData()
    {
        // Clears only the per-game flags and references. Fields such as nAutoRetryCount, bSpeedUp,
        // the other Selected* values, the star and ticket numbers, UISaveQueue and UIClickCountDic
        // keep their values.
        bFirstClear         = false; //첫클리어인지 체크
        bAllLive            = false; //클리어 당시 죽지 않았는지
        SelectStage         = null;
        SelectedUnit        = null;
        bBattleAuto         = false;
        // bAutoRetry goes back to false here while nAutoRetryCount is left unchanged.
        bAutoRetry          = false;
        OpenChallengeEvent  = false;
        OpenDailyEvent      = false;
        bNextWorld          = false;
		FreeCompanyOut		= false;
        OpenGrowPackage     = false;
    }
}

/// <summary>
/// Describes one item or currency amount. The type and ID are fixed at construction, and only the
/// count can change, through Add_ItemCount. Each getter looks its answer up again on every call
/// through TableDataManager or UserMain, so results follow the current table and user data.
/// </summary>
public class GetItemData
{
    /// <summary>
    /// Selects which table or store the ID is looked up in, and whether an ID is needed at all.
    /// </summary>
    private MoneyType   m_ItemIconType; //화폐
    /// <summary>
    /// A value of zero or less means no specific item. The getters then return null or 0, except
    /// that get_ItemName and get_ItemCount still serve the currency types.
    /// </summary>
    private int         m_nItemID;      //장비 아이템일경우 IDX
    /// <summary>
    /// Kept as long so that large currency amounts fit.
    /// </summary>
    private long        m_nItemCount;   //개수

    public GetItemData(MoneyType _iconType, int _itemID, long _itemCount)
    {
        m_ItemIconType   = _iconType;
        m_nItemID        = _itemID;
        m_nItemCount     = _itemCount;
    }

    public MoneyType itemIconType
    {
        get { return m_ItemIconType; }
    }

    public int itemID
    {
        get { return m_nItemID; }
    }

    public long itemCount
    {
        get { return m_nItemCount; }
    }

    /// <summary>
    /// Adds the delta with no bounds check. For example, a count of 3 followed by Add_ItemCount(2)
    /// gives 5, and a negative delta lowers the count, possibly below zero.
    /// </summary>
    public void Add_ItemCount(long _itemCount)
    {
        m_nItemCount += _itemCount;
    }

    /// <summary>
    /// 요청한 아이템 종류에 따라서 아이템 Name을 반환해준다.
    /// </summary>
    /// <returns></returns>
    public string get_ItemName()
    {
        // Currencies need no ID. With itemID 0 and MoneyType.Gold the check passes and the name
        // comes from the currency text table, while itemID 0 with MoneyType.Equip returns null
        // here.
        if (itemID <= 0 && !check_UserPoint(itemIconType))
            return null;

        string strName = null;

        switch(itemIconType)
        {
            // Units and soulstones both resolve their name through the unit table, so a soulstone
            // shows the name of the unit with the same ID.
            case MoneyType.Mon:
            case MoneyType.SoStn:
                {
                    // The row returned by get_UnitTable is dereferenced directly, so the ID must
                    // exist in that table.
                    strName = TableDataManager.instance.get_UnitTable(itemID).name;
                }
                break;

            // Equipment, promotion material, upgrade material and other items each read the name
            // field of their own table row.
            case MoneyType.Equip:
                {
                    strName = TableDataManager.instance.get_EquipmentTableData(itemID).name;
                }
                break;

            case MoneyType.PmtMtr:
                {
                    strName = TableDataManager.instance.get_UpgradeUnitMatTableData(itemID).name;
                }
                break;

            case MoneyType.UpMtr:
                {
                    strName = TableDataManager.instance.get_EquipmentMatTableData(itemID).name;
                }
                break;

            case MoneyType.EtcIt:
                {
                    strName = TableDataManager.instance.get_EtcItemTableData(itemID).name;
                }
                break;

            // The ten currency types, which check_UserPoint also lists; the three lists must stay
            // in step.
            case MoneyType.ActPw:
            case MoneyType.WtBell:
            case MoneyType.SvBell:
            case MoneyType.BlkCo:
            case MoneyType.RedCo:
            case MoneyType.Gold:
            case MoneyType.GoBell:
            case MoneyType.DwTk:
            case MoneyType.DiaDwTk:
            case MoneyType.ClrTk:
                // Indexes TextData.UserPointText by the enum's integer value, so that array needs
                // an entry at each of these ten enum positions. A MoneyType that is not listed in
                // this switch leaves strName null.
                strName = TextData.UserPointText[(int)itemIconType];
                break;
        }

        return strName;
    }

    /// <summary>
    /// 요청한 아이템 종류에 따라서 각각의 판매가격을 반환해준다.
    /// </summary>
    /// <returns></returns>
    public int get_PriceNum()
    {
        // Unlike get_ItemName, this check has no currency exception, so any itemID of zero or less
        // returns 0, currencies included.
        if (itemID <= 0)
            return 0;

        int nPrice = 0;

        switch (itemIconType)
        {
            case MoneyType.Mon:
            case MoneyType.SoStn:
                // Units and soulstones share one fixed price constant whatever their ID is.
                nPrice = DefineClass.UNIT_PIECE_SELL_PRICE_SVBELL;
                break;

            // Equipment has no sell price here and yields 0. Currencies and any other types yield
            // 0 through the default branch.
            case MoneyType.Equip:
                break;

            case MoneyType.PmtMtr:
                // Promotion and upgrade materials ask their table row for get_SellPrice, while
                // other items read the row's sellPrice field directly.
                nPrice = TableDataManager.instance.get_UpgradeUnitMatTableData(itemID).get_SellPrice();
                break;

            case MoneyType.UpMtr:
                nPrice = TableDataManager.instance.get_EquipmentMatTableData(itemID).get_SellPrice();
                break;

            case MoneyType.EtcIt:
                nPrice = TableDataManager.instance.get_EtcItemTableData(itemID).sellPrice;
                break;
            default:
                break;
        }

        return nPrice;
    }

    /// <summary>
    /// Returns true for exactly the ten MoneyType values treated as user currencies. These are the
    /// same ten that the currency cases in get_ItemName and get_ItemCount list, so a new currency
    /// type has to be added in all three places.
    /// </summary>
    private bool check_UserPoint(MoneyType _type)
    {
        switch(_type)
        {
            case MoneyType.GoBell:
            case MoneyType.Gold:
            case MoneyType.ActPw:
            case MoneyType.SvBell:
            case MoneyType.BlkCo:
            case MoneyType.RedCo:
            case MoneyType.WtBell:
            case MoneyType.DwTk:
            case MoneyType.DiaDwTk:
            case MoneyType.ClrTk:
                return true;

            default:
                return false;
        }
    }

	/// <summary>
	/// 요청한 아이템 종류에 따라서 각각의 갯수를 반환해준다.
	/// </summary>
	/// <returns></returns>
	public long get_ItemCount()
    {
        // Uses the same check as get_ItemName: a missing ID returns 0 unless the type is a
        // currency.
        if (itemID <= 0 && !check_UserPoint(itemIconType))
            return 0;

        long nCount = 0;

        switch (itemIconType)
        {
            case MoneyType.Mon:
			case MoneyType.SoStn:
                {
                    // For units and soulstones the count is the piece count of the owned UnitData.
                    // If the user has no unit with this ID, the null check keeps the count at 0.
                    UnitData unitData = UserMain.instance.get_UnitData(itemID);
                    if (unitData != null)
                        nCount = unitData.piece;
                }
                    break;

			// Equipment counts are always reported as 0.
			case MoneyType.Equip:
				break;

			case MoneyType.PmtMtr:
                // Material and other item counts come from UserMain's per-ID counters.
                nCount = UserMain.instance.get_UpgradeUnitMatCount(itemID);
                break;

            case MoneyType.UpMtr:
                nCount = UserMain.instance.get_EquipmentMatCount(itemID);
                break;

            case MoneyType.EtcIt:
                nCount = UserMain.instance.get_EtcItemCount(itemID);
                break;

            case MoneyType.ActPw:
            case MoneyType.WtBell:
            case MoneyType.SvBell:
            case MoneyType.BlkCo:
            case MoneyType.RedCo:
            case MoneyType.Gold:
            case MoneyType.GoBell:
            case MoneyType.DwTk:
            case MoneyType.DiaDwTk:
            case MoneyType.ClrTk:
                // Currency amounts are read by type from playerPoint, and the item ID plays no
                // part, so itemID 0 works here.
                nCount = UserMain.instance.playerPoint(itemIconType);
                break;
        }

        return nCount;
    }

    /// <summary>
    /// 요청한 아이템 종류에 따라서 각각의 제한레벨을 Return 해줍니다.
    /// </summary>
    /// <returns></returns>
    public int get_LimitLevel()
    {
        // Any itemID of zero or less returns 0, currencies included.
        if (itemID <= 0)
            return 0;

        int nLevel = 0;

        switch (itemIconType)
        {
            case MoneyType.Mon:
            case MoneyType.SoStn:
                break;

            case MoneyType.Equip:
                // Only equipment (needLevel) and promotion material (limitLevel) have a level
                // limit. Units, soulstones, other materials and currencies all return 0.
                nLevel = TableDataManager.instance.get_EquipmentTableData(itemID).needLevel;
                break;

            case MoneyType.PmtMtr:
                nLevel = TableDataManager.instance.get_UpgradeUnitMatTableData(itemID).limitLevel;
                break;
            default:
                break;
        }

        return nLevel;
    }
}

/// <summary>
/// Reward row for one guild battle rank. It reads rank, gold and black coin from elements 0, 1 and
/// 2 of the row.
/// </summary>
public class GuildBattleRewardData
{
    private int m_nRank;                    //랭킹
    private int m_nGold;                    //보상골드
    private int m_nBlackCoin;               //보상검은돌

    public GuildBattleRewardData(List<object> _value)
    {
        int idx = 0;

        // Convert.ToInt32 accepts boxed numbers or numeric strings. A row with fewer than three
        // elements throws ArgumentOutOfRangeException.
        m_nRank             = System.Convert.ToInt32(_value[idx++]);
        m_nGold             = System.Convert.ToInt32(_value[idx++]);
        m_nBlackCoin        = System.Convert.ToInt32(_value[idx++]);
    }

    public int rank
    {
        get { return m_nRank; }
    }

    public int gold
    {
        get { return m_nGold; }
    }
    public int blackCoin
    {
        get { return m_nBlackCoin; }
    }
}


/// <summary>
/// Table data for one guild raid stage. The constructor records the stage index, set_StageData
/// fills in the stage stats, and each set_StageRewardData call appends one ranking reward row.
/// get_RewardData and get_MaxRewardBlackCoin then read the rows collected so far.
/// </summary>
public class GuildRaidTableData
{
    public int StgIDX;                  //스테이지 인덱스
    public int RwdBlcCo;                //참여보상 검은돌갯수
    public int BossMonIdx;              //보스 인덱스
    public int BossMaxHP;               //보스 체력%
    public int ClrBattlePoint;          //클리어 시 전투력%
    /// <summary>
    /// Kept in insertion order. get_RewardData assumes the rows were added with DmgRk ascending.
    /// </summary>
    public List<RaidReward> m_RankingReward = new List<RaidReward>();          //순위보상에 대한 정보
    
    /// <summary>
    /// Running sum of BlcCo over reward rows whose DmgRk is not zero. It only grows and is never
    /// cleared, so adding the same rows twice counts them twice.
    /// </summary>
    private int m_nMaxRewardBlackCoin;  //스테이지 최대 보상검은돌갯수

    public GuildRaidTableData(int _StgIDX)
    {
        StgIDX = _StgIDX;
        m_RankingReward.Clear();
    }
    public int get_MaxRewardBlackCoin()
    {
        // The rank reward sum is scaled by (GUILDRAID_15BONUS + 100) / 100, truncated to int, and
        // participation coins for every member and raid slot are added. For example, a sum of 200
        // with a bonus constant of 10 gives 200 * 1.1 = 220. Then RwdBlcCo 5 times 30 members
        // times 3 raids adds 450, for 670 in total.
        return (int)(m_nMaxRewardBlackCoin * ((DefineClass.GUILDRAID_15BONUS + 100f) / 100f)) + (RwdBlcCo * DefineClass.MAX_GUILD_USERNUM * DefineClass.MAX_BossRaidNUM);
    }
    public void set_StageData(List<object> _pData)
    {
        // Starts at element 1, so element 0 of the row is skipped and elements 1 to 4 are read.
        // The row needs at least five elements.
        int idx = 1;

        RwdBlcCo = System.Convert.ToInt32(_pData[idx++]); //참여보상
        BossMonIdx = System.Convert.ToInt32(_pData[idx++]); //보스인덱스
        BossMaxHP = System.Convert.ToInt32(_pData[idx++]); //보스HP
        ClrBattlePoint = System.Convert.ToInt32(_pData[idx++]); //전력
    }
    public void set_StageRewardData(List<object> _pData)
    {
        RaidReward pData = new RaidReward(_pData);
        m_RankingReward.Add(pData);

        // A row with DmgRk 0 is still stored and can be returned by get_RewardData, but its coins
        // do not count toward the maximum.
        if (pData.DmgRk != 0) //길드 순위보상에서 1~3등은 보상갯수만큼 다시계산, 4등이상부터는 1,2,3 제외
        {
            m_nMaxRewardBlackCoin += pData.BlcCo;
        }
    }
    public RaidReward get_RewardData(int nRank)
    {
        // Returns the first row whose DmgRk is at least the requested rank. With rows ranked 1, 2,
        // 3 and 10 added in that order, rank 5 gets the row for 10 and rank 2 gets the row for 2.
        for (int i = 0; i < m_RankingReward.Count; i++)
        {
            if (m_RankingReward[i].DmgRk >= nRank)
                return m_RankingReward[i];
        }

        // A rank beyond every row gets the last row. At least one reward row must have been added
        // first, or this index becomes -1 and the call throws.
        return m_RankingReward[m_RankingReward.Count - 1];
    }
}

/// <summary>
/// One ranking reward entry: the rank threshold, black coin and gold. It is built either from
/// direct values or from a table row.
/// </summary>
public class RaidReward
{
    public int DmgRk;                   //길드 순위보상
    public int BlcCo;                   //길드 랭킹보상
    public int Gold;                    //골드

    public RaidReward(int _dmgRk, int _blcCo, int _gold)
    {
        DmgRk = _dmgRk;
        BlcCo = _blcCo;
        Gold = _gold;
    }
    public RaidReward(List<object> _pData)
    {
        // Same layout as GuildRaidTableData.set_StageData: element 0 is skipped and elements 1 to
        // 3 are read, so the row needs at least four elements.
        int idx = 1;

        DmgRk = System.Convert.ToInt32(_pData[idx++]);
        BlcCo = System.Convert.ToInt32(_pData[idx++]);
        Gold = System.Convert.ToInt32(_pData[idx++]);
    }
}

//서버와 통신할 때 최상위 Key 클래스
public class JsonKey
{

    //최상위 및 공통 키
    public static string GetBaseURL = "GetBaseURL";
    /// <summary>
    /// Each key's value is its own field name. These are static fields and not constants, so
    /// assigning one would change that key for every message built afterwards.
    /// </summary>
    public static string ResultCode = "ResultCode";
    public static string Col = "Col";
    public static string Data = "Data";
    public static string Status = "Status";
    public static string ServerTime = "ServerTime";
    public static string TermsUrl = "TermsUrl";
    public static string LggCd = "LggCd";
    public static string IDX = "IDX";
    public static string ID = "ID";
    public static string KEY = "KEY";
    public static string TID = "TID";
    public static string AID = "AID";
    public static string Name = "Name";
    public static string Text = "Text";
    public static string Text2 = "Text2";
    public static string Type = "Type";
    public static string Log = "Log";
    public static string Ver = "Ver";
    public static string Sub = "Sub";
    public static string Len = "Len";
    public static string AssetType = "AssetType";
    public static string Forder = "Forder";
    public static string ServerID = "ServerID";
    public static string UserID = "UserID";
    public static string SessionID = "SessionID";
    public static string ItTp = "ItTp";
    public static string ItIdx = "ItIdx";
    public static string ItNum = "ItNum";
    public static string TmLst = "TmLst";
    
    //UserInfo Key
    public static string UserInfo = "UserInfo";
    public static string NkNm = "NkNm";
    public static string UserLv = "UserLv";
    public static string UserExp = "UserExp";
    public static string StgIdx = "StgIdx";
    public static string EltStgIdx = "EltStgIdx";
    public static string ActPw = "ActPw";
    public static string Gold = "Gold";
    public static string GoBell = "GoBell";
    public static string WtBell = "WtBell";
    public static string SvBell = "SvBell";
    public static string BlkCo = "BlkCo";
    public static string RedCo = "RedCo";
    public static string RsWkDgnCt = "RsWkDgnCt";
    public static string RsEquiDgnCnt = "RsEquiDgnCnt";
    public static string RsTmTwrCnt = "RsTmTwrCnt";
    public static string DwTk = "DwTk";
    public static string DiaDwTk = "DiaDwTk";
    public static string PdCnt = "PdCnt";
    public static string PdTime = "PdTime";
    public static string WtBellatime = "WtBellatime";
    public static string SkPo = "SkPo";
    public static string SkPoTime = "SkPoTime";
    public static string ComStgLst = "ComStgLst";
    public static string GetBnsLst = "GetBnsLst";
    public static string EnterStgLst = "EnterStgLst";
    public static string RstStgLst = "RstStgLst";
    public static string FreFstComTime = "FreFstComTime";
    public static string RewardPointLst = "RewardPointLst";
    public static string RwdUITcLst = "RwdUITcLst";
    public static string VIPLv = "VIPLv";
    public static string VIPP = "VIPP";
    public static string ChShopBlc = "ChShopBlc";
    public static string CmyFreeCnt = "CmyFreeCnt";
    public static string CmyPrice = "CmyPrice";
    public static string MonthPay = "MonthPay";
    public static string RsWtBellCnt = "RsWtBellCnt";
	public static string GoGsCnt = "GoGsCnt";
    public static string BuySkPCnt = "BuySkPCnt";
    public static string RsElCnt = "RsElCnt";
    public static string FreeRsCnt = "FreeRsCnt";
    public static string RsRkCnt = "RsRkCnt";
    public static string SpcDgnGage = "SpcDgnGage";
    public static string SpcDgnFlg = "SpcDgnFlg";
    public static string GoblinShopTime = "GoblinShopTime";
    public static string BlackShopTime = "BlackShopTime";

    public static string MonPartLst = "MonPartLst";

    //EventBannerKey
    public static string Goods = "Goods";
    
    //tap 정보
    
    public static string PFlg = "PFlg";
    public static string TapInfo = "TapInfo";
    public static string TapIdx = "TapIdx";
    public static string AddVal = "AddVal";

    //게스트 사냥터
    public static string EquiEnterCnt = "EquiEnterCnt";
    public static string WkEnterCnt = "WkEnterCnt";
    public static string StgCnt = "StgCnt";
    public static string CbrFreCnt = "CbrFreCnt";
    /// <summary>
    /// The win flag arrives as an int and not as a bool, so readers have to convert it.
    /// </summary>
    public static string WinFlg = "WinFlg";              //이기는 경우 참, 지는 경우 거짓 인데 int형으로 넘김 (아마도 0, 1인듯? )

    //Tower
    public static string PvpTk = "PvpTk";
    public static string JoinTime = "JoinTime";

    //===================================================   계정 이관 프로토콜
    public static string LvPkg = "LvPkg";
    public static string TnbIdx = "TnbIdx";

    //===================================================   공지사항 프로토콜
    public static string NoticeLst	    = "NoticeLst";
    public static string PmtMtrLst = "PmtMtrLst";
    public static string PmtMtrIdx = "PmtMtrIdx";
    public static string PmtMtrCnt = "PmtMtrCnt";
    public static string PmtMtrGrd = "PmtMtrGrd";
    public static string UpMtrLst = "UpMtrLst";
    public static string UpMtrIdx = "UpMtrIdx";
    public static string UpMtrCnt = "UpMtrCnt";

    public static string MonLst = "MonLst";
    public static string MonIdx = "MonIdx";
    public static string SoStn = "SoStn";
    public static string PmtRare = "PmtRare";
    public static string EvIdx = "EvIdx";

    //유닛 레벨/승급 정보

    public static string MonLv = "MonLv";                       //유닛 레벨
    public static string SkLv = "SkLv";                         //유닛 스킬 레벨
    public static string EquiGrds = "EquiGrds";                 //유닛장비레벨리스트
    public static string EquiRefs = "EquiRefs";                 //유닛장비연마리스트
    public static string EquiRefExp = "EquiRefExp";             //유닛장비 연마 경험치 리스트[12.20.4]
    public static string PmtMtrGrds = "PmtMtrGrds";             //도장등급리스트
    public static string MonExp = "MonExp";
    public static string PmtMtrSlotIdx = "PmtMtrSlotIdx";       //도장 슬롯 idx
    public static string PmtPare = "PmtPare";                   //도장 성급

    public static string EquiIdx = "EquiIdx";                   //장착 장비 idx
    public static string RepMonIdx = "RepMonIdx";               //대표몬스터 idx
    public static string BdIdx = "BdIdx";                       //무기양손듬/무기왼손듬/무기오른손듬-얼굴-머리-몸-발-액세서리(1/2)-날개 [0 or UnitPart idx]
    public static string TbnTp = "TbnTp";                       //썸네일 속성 타입

    public static string thumbnails = "thumbnails";
    public static string TtlFlg = "TtlFlg";                     //대표칭호

    //유저 Pol
    public static string MonPol = "MonPol";
    public static string UserPols = "UserPols";

    //스킨 string
    public static string SknNumLst = "SknNumLst";
    public static string ApySknNum = "ApySknNum";

    public static string GetUserData = "GetUserData";
    public static string BossMonIdx = "BossMonIdx";

    public static string CnsmGds     = "CnsmGds";
    public static string CnsmGdsptn  = "CnsmGdsptn";

    public static string ClkList = "ClkList"; //클릭 이벤트 체크 정보
    public static string RdChoCnt = "RdChoCnt";
    public static string RdChoCheck = "RdChoCheck";
    public static string RdChoList = "RdChoList";
    public static string RdChoSuccess = "RdChoSuccess";
    public static string MaxRdCho = "MaxRdCho";
    public static string RdCho = "RdCho";
    public static string BossDrop      = "BossDrop";
    public static string RelayDgnRst = "RelayDgnRst";

    //알바
    public static string EvdafenIdx = "EvdafenIdx";
    public static string EvdafenRsTm = "EvdafenRsTm";
    public static string EvdafenLst = "EvdafenLst";
    public static string MonStatus = "MonStatus";
    public static string EvdafenMonStatus = "EvdafenMonStatus";
    public static string SntmLoc = "SntmLoc";
    public static string PartMonLst = "PartMonLst";
    public static string ComFlg = "ComFlg";
    public static string AlbaLst = "AlbaLst";
    public static string StartTime = "StartTime";
    public static string PdTm = "PdTm";
    public static string AlbaHour = "AlbaHour";
    public static string AlbaKind = "AlbaKind";

    //약탈전

    public static string PlunderLst = "PlunderLst";
    public static string DefCnt = "DefCnt";
    public static string RivalPower = "RivalPower";
    public static string LstIdx = "LstIdx";
    public static string MaxHP = "MaxHP";
    public static string HP = "HP";
    public static string DrClrTk = "DrClrTk";
    public static string DrGold = "DrGold";
    public static string DrPmtMtr = "DrPmtMtr";
    public static string DrEqui = "DrEqui";
    public static string DrSoStn = "DrSoStn";
    public static string GetFlg = "GetFlg";
    public static string DrEtcItLst = "DrEtcItLst";

    //자유 도전
    public static string FreCmyLst = "FreCmyLst";
    public static string DrItLst = "DrItLst";
    public static string AssetIdx = "AssetIdx";
    public static string MonRsCnt = "MonRsCnt";
    public static string BossGrd = "BossGrd";
    public static string FreCmyRstTime = "FreCmyRstTime";
    public static string FreCmyTime = "FreCmyTime";

    public static string WvLst = "WvLst";
    public static string Rnd = "Rnd";
    public static string MonLoc = "MonLoc";
    public static string DrGo = "DrGo";
    public static string DrGoBell = "DrGoBell";
    public static string ClrTk = "ClrTk";
    public static string EtcIt1Idx = "EtcIt1Idx";      
    public static string EtcIt1Cnt = "EtcIt1Cnt";    
    public static string EtcIt2Idx = "EtcIt2Idx";     
    public static string EtcIt2Cnt = "EtcIt2Cnt";

    public static string DlyTm = "DlyTm";
    public static string EtcItLst = "EtcItLst";
    public static string TarGrd = "TarGrd";
    public static string TarExp = "TarExp";
    public static string EtcItIdx = "EtcItIdx";
    public static string EtcItCnt = "EtcItCnt";


    //멀티
    public static string RankBattle = "RankBattle";

    //수신 내 순위 무작위 10명의 정보
    public static string RankName = "RankName";
    public static string FloorName = "FloorName";
    public static string Distribution = "Distribution";

    public static string Rank = "Rank";
    public static string Tier = "Tier";

    public static string Ranking = "Ranking";
    public static string RkRsTm = "RkRsTm";
    public static string RkNum = "RkNum";
    public static string MaxScvWin = "MaxScvWin";
    public static string TopRkIdx = "TopRkIdx";

    public static string RkHis = "RkHis";
    public static string WinLose = "WinLose";

    public static string DayRkCnt = "DayRkCnt";   //하루 턴 수
    public static string PtnRkInfos = "PtnRkInfos";   //파트너 유저 정보
    public static string WinID = "WinID";   //승자

    //미션 퀘스트
    public static string InitMsnLst = "InitMsnLst";   //일일 출석 보상 리스트 Index
    public static string MsnLst = "MsnLst";   //퀘스트 리스트
    public static string MsnEvLst = "MsnEvLst";   //퀘스트 이벤트 리스트[12.26.16]
    public static string NextMsnIdx = "NextMsnIdx";   //다음 퀘스트 리스트 idx
    public static string ExeCnt = "ExeCnt";   //실행 수
    public static string ProcMsnLst = "ProcMsnLst";   //진행 중 퀘스트 리스트
    
    //우편
    public static string PostLst = "PostLst";
    public static string PostLastTime = "PostLastTime";

    //소환석 증가 Data
    public static string SoStnLog = "SoStnLog";
    public static string RnRkLst = "RnRkLst";
    public static string MyRk = "MyRk";
    public static string MyRkVal = "MyRkVal";

    //SHOP
    public static string ItemLst = "ItemLst";
    public static string RsCnt = "RsCnt";
    public static string BuyItCnt = "BuyItCnt";
    public static string ShopTp = "ShopTp";
    public static string ShopIdx = "ShopIdx";
    public static string Buyflg = "Buyflg";
    public static string VwCh = "VwCh";

    //Gashapon
    public static string MulNum = "MulNum";               //뽑기 한번에 할것인가?
    public static string GoldFreeTime = "GoldFreeTime";           //다음에 사용할 수 있는 쩝돌이 갯수가 시작되는 시간
    public static string GoBellFreeTime = "GoBellFreeTime";         //다음에 사용할 수 있는 다이아돌이 갯수가 시작되는 시간
    public static string GoldTwTk = "GoldTwTk";               //쩝돌이 1회권
    public static string Gage = "Gage";                   //회차 정보
    public static string SaleDrawGoBell = "SaleDrawGoBell";          //다이아몬드 할인동안 뽑기 가능 횟수
    public static string FirstDrawItem = "FirstDrawItem";          //첫 뽑기 Item 지급 여부
    public static string MonEv4GageTm = "MonEv4GageTm";          //게이지 갱신시간

    //채팅
    public static string ChatTp = "ChatTp";
    public static string ChatBlcLst = "ChatBlcLst";
    public static string SndUserID = "SndUserID";
    public static string Msg = "Msg";
    public static string Freechatcnt = "Freechatcnt";
    public static string BlcClrTp = "BlcClrTp";
    public static string BlcClrUserID = "BlcClrUserID";

    //이벤트
    public static string GwEvt = "GwEvt";
    public static string UserGwFlg = "UserGwFlg";
    public static string Event_Stime = "Event_Stime";
    public static string Event_Etime = "Event_Etime";
    public static string banner = "banner";


    //Event
    //이벤트 미션[12.26.16]
    public static string RwdMsnIdx = "RwdMsnIdx"; //일일 출석 보상 받은 리스트idx[attend]
    public static string EvTitCd  = "EvTitCd"; //이벤트 타이틀 분류 코드 - 등록일 30일 이내 = 1(N), 등록일 31일 이상 = 2(Up) >> 효과 : 획득 데이트 수치[attend]
    public static string EvTxt    = "EvTxt"; //보상리스트 string[attend]

    //Event_Sub
    public static string LgnEvLst       = "LgnEvLst"; //보상 이벤트 리스트[12.20.6]
    public static string MsnEvList      = "MsnEvList"; //보상 이벤트 미션 리스트[12.26.19]
    public static string InitEvMsnLst   = "InitEvMsnLst"; //일일퀘스트보상리스트#0.수령안함/1.수령함[12.26.16]
    public static string FirstBuyRwdLst = "FirstBuyRwdLst"; //첫구매보상리스트[12.26.16]
    public static string NumItemLst     = "NumItemLst"; //회차 Item Idx[ncy]
    public static string remainCnt      = "remainCnt"; //남은 횟수 1. 횟수, 2. 레드코인[ncy]
    public static string ChgItemLst     = "ChgItemLst"; //바꾼 Item Idex[ncy]
    public static string ChgEvCnt       = "ChgEvCnt"; //이벤트 바꾼 횟수[ncy]
    public static string BuyItemLst     = "BuyItemLst"; //구매한 Item Idx[ncy]
    public static string BufEvtLst      = "BufEvtLst"; //버프 이벤트 리스트[12.20.7][super]
    public static string BufTp          = "BufTp"; //버프 타입 : 1.확률부스트/2.우편지급[super]
    public static string AdDrR          = "AdDrR"; //확률 (100%)[super]
    public static string WrdIdx         = "WrdIdx"; //우편 보상 Idx[12.20.7][super]
    public static string OpenUserLv     = "OpenUserLv"; //오픈 레벨[12.20.8][owparty]
    public static string OpenVIPLv      = "OpenVIPLv"; //오픈 빕 레벨[12.20.9][owparty]
    public static string PkgEvLst       = "PkgEvLst"; //패키지 이벤트 리스트[12.20.10][owparty]
    public static string RwdUpEvtLst    = "RwdUpEvtLst"; //보상 Up[12.20.11][owparty]

    //도전과제[12.04]
    public static string AchiLst     = "AchiLst"; //도전과제 리스트 - Value : (IDX, 0.IDX~49, 1.IDX~99, 2.IDX~149,		3.In Progress Count)[12.04.1]
    public static string AchiIdx     = "AchiIdx"; //도전과제 idx
    public static string RwdAchiIdx  = "RwdAchiIdx"; //보상도전과제idx
                                                     // Guild Missionk
    public static string TotDayGudP  = "TotDayGudP";
    public static string TotGetGudP  = "TotGetGudP";
    public static string TotLosGudP  = "TotLosGudP";

    //GuildSelectData & GuildJoinData
    public static string GudLst   = "GudLst";
    public static string GudInfo  = "GudInfo";
    public static string GudIdx   = "GudIdx"; //길드 idx
    public static string GudNm    = "GudNm"; //길드명
    public static string GudRk    = "GudRk"; //길드 등급
    public static string GudFPRk  = "GudFPRk"; //길드 최고 등급
    public static string GudRkFlg = "GudRkFlg"; //길드 등급 버튼 표시 여부
    public static string GudRkTk  = "GudRkTk"; //길드 등급상승에 필요한 토큰 수
    public static string GudP     = "GudP"; //길드 포인트
    public static string GetGudP  = "GetGudP"; //획득GP (해당 길드에 가입 후 획득한 GP의 합) [12.13.10]
    public static string totGudP  = "totGudP"; //총 Guild P
    public static string GudUserID= "GudUserID"; //길드마스터 ID
    public static string Sub1UserID= "Sub1UserID"; //서브마스터 ID
    public static string Sub2UserID  = "Sub2UserID"; //서브마스터 ID
    public static string NowJoinFlg  = "NowJoinFlg"; //가입여부
    public static string MinUserLv  = "MinUserLv"; //최소레벨
    public static string GudDec  = "GudDec";
    public static string GudNoti  = "GudNoti";
    public static string GudMemLst  = "GudMemLst";
    public static string GuildCrtCost  = "GuildCrtCost";
    public static string GudAppUserLst  = "GudAppUserLst";

    public static string DisPatchTime  = "DisPatchTime";
    public static string DspTm  = "DspTm";

    /// <summary>
    /// Variable name the client sends to the server for guild-side whisper points.
    /// </summary>
    public static string GudWspP  = "GudWspP"; //길드 중심으로 서버에 전송하는 변수 이름

    // Guild Attack Defense 
    public static string EncgLst = "EncgLst";
    public static string MatchBldAlcLst = "MatchBldAlcLst";
    public static string GudMonNum = "GudMonNum";
    public static string VgdInfo = "VgdInfo";
    public static string PtnNum = "PtnNum";
    public static string GudMonFP  = "GudMonFP"; //유저 몬스터 점수합
    public static string VgdLst = "VgdLst";
    public static string GudPtnInfo = "GudPtnInfo";
    public static string AttData = "AttData";
    public static string DefData = "DefData";
    public static string RefBlkCo = "RefBlkCo";
    public static string WtLst = "WtLst";
    public static string BefDate = "BefDate";
    public static string NxtDate = "NxtDate";

    //Boss Raid
    public static string RaidEnterCnt = "RaidEnterCnt"; //잔여 보스 레이드 입장 횟수
    public static string ClrStgIdx = "ClrStgIdx";
    public static string OpenStgIdx = "OpenStgIdx";
    public static string BossHp = "BossHp";
    public static string RaidUserID = "RaidUserID";
    public static string SetStgIdx = "SetStgIdx";
    public static string RaidDmg = "RaidDmg";
    public static string RaidDmgLst = "RaidDmgLst";
    public static string RaidBoss = "RaidBoss";
    public static string RaidRkLst = "RaidRkLst";
    public static string RevWspHis = "RevWspHis";
    public static string EncgKind    = "EncgKind";
    public static string EncgTm = "EncgTm";

    //Guild Boss Rann
    public static string ApprntLst = "ApprntLst";
    public static string ApprntInfo = "ApprntInfo";
    public static string ApprntHis = "ApprntHis";
    public static string MyBrdInfo = "MyBrdInfo";
    public static string BstLst = "BstLst";
    public static string MyBrd = "MyBrd";
    public static string BrdLst = "BrdLst";
    public static string ItrInfo = "ItrInfo";
    public static string In_Date = "In_Date";
    public static string BrdIdx = "BrdIdx";
    public static string NcNum = "NcNum";
    public static string BadNum       = "BadNum";
    public static string InsBstFlg = "InsBstFlg";

}
/// <summary>
/// Level package definition read from one positional row. It holds a buy index, a minimum and
/// maximum user level, up to five item rewards and a final VmCh value. Element 0 is the buy index,
/// elements 1 and 2 are the level bounds, elements 3 to 17 are five (type, ID, count) triples, and
/// element 18 is VmCh, so a row needs at least nineteen elements.
/// </summary>
public class LevelPackageTableData
{
    private int                 m_nBuyItIdx;                    //id
    private int                 m_nMinOpenUserLv;     
    private int                 m_nMaxOpenUserLv;             
	private int                 m_nVmCh;
    private List<GetItemData>   m_GetItemList = new List<GetItemData>();

    public LevelPackageTableData(List<object> _values)
    {
        int idx = 0;
        m_nBuyItIdx                    = System.Convert.ToInt32(_values[idx++]);
        m_nMinOpenUserLv               = System.Convert.ToInt32(_values[idx++]);
        m_nMaxOpenUserLv               = System.Convert.ToInt32(_values[idx++]);

        // Goes through the property to the list that the field initializer already created; the
        // list is still empty at this point.
        getItemList.Clear();
        // Always consumes five triples, whether or not the slots are filled.
        for (int i = 0; i < 5; ++i)
        {
            MoneyType type     = (MoneyType)System.Convert.ToInt32(_values[idx++]);
            int       nItemIDX = System.Convert.ToInt32(_values[idx++]);
            int       nItemCnt = System.Convert.ToInt32(_values[idx++]);

            // A slot whose type is zero or less is skipped, but its three elements have already
            // been read. That keeps the later slots and VmCh aligned. For example, with slots 2
            // and 5 empty, getItemList holds three items and VmCh is still read from element 18.
            if ((int)type > 0)
            {
                // The int count is widened to GetItemData's long count.
                getItemList.Add(new GetItemData(type, nItemIDX, nItemCnt));
            }
        }
		m_nVmCh = System.Convert.ToInt32(_values[idx++]);	
	}

    public int buyItIdx
    {
        get { return m_nBuyItIdx; }
    }
    public int minOpenUserLv
    {
        get { return m_nMinOpenUserLv; }
    }
    public int maxOpenUserLv
    {
        get { return m_nMaxOpenUserLv; }
    }
    /// <summary>
    /// Returns the live list and not a copy, so callers can add or remove rewards.
    /// </summary>
    public List<GetItemData> getItemList
    {
        get { return m_GetItemList; }
    }

	public int VmCh
	{
		get { return m_nVmCh; }
	}
}

/// <summary>
/// Scene component that only exposes inspector-assigned dungeon anchor transforms and effect
/// objects; it has no logic.
/// </summary>
public class DungeonMapPosData : MonoBehaviour
{
	public Transform[] DungeonObjPos;
    public GameObject[] DungeonEffectObjs;
}
/// <summary>
/// Scene component that holds the two camera anchors for guild battle maps, one for the enemy side
/// and one for the player's side.
/// </summary>
public class GuildBattleMapInfo : MonoBehaviour
{
	public Transform m_EnemyCameraTr;
	public Transform m_MyCameraTr;
}
/// <summary>
/// Scene component for a loaded map. It carries the camera animation, camera anchors, a blocking
/// object, a map effect object, position data, the raid boss anchor and round colliders, and hands
/// itself to CastleManager on Awake.
/// </summary>
public class MapInfo : MonoBehaviour
{
	public Animation	m_MapCameraAnimation;
	public Transform[]	m_CameraTr;
	public GameObject	m_BlockObj;//맵에 있는 블라킹 오브젝트
	public GameObject	m_MapEffectObj;
	public MapPosData	m_posData;
	public Transform    m_raidBossTrans;
	public MeshCollider[] m_roundCollider;

	void Awake()
	{
		// Registration comes before the low-mode trimming, so at the moment CastleManager receives
		// this map, m_MapEffectObj is still set.
		CastleManager.instance.LoadCompleteMap(this);

		// If Main.instance does not exist, the effect object and the fog are left as they are.
		if (null != Main.instance)
		{
			if (Main.instance.isLowModeOption)
			{
				// Unity's Destroy is deferred to the end of the frame, so the field is nulled at
				// once and code here that reads it afterwards sees null.
				Destroy(m_MapEffectObj);
				m_MapEffectObj			= null;
				// RenderSettings.fog is a scene-wide setting, so this turns fog off for the whole
				// active scene and not just for this map.
				RenderSettings.fog		= false;
			}
		}
	}
}
