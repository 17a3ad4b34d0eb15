/*
 * Declares shared game types: enums for towns, tribes, tutorials, screens, unit ownership and tile
 * flags, plus delegate signatures for UI clicks, loading progress, network data and chat. Nothing
 * here holds state or runs logic; other code uses these values and signatures as its common
 * vocabulary.
 */
using System;
using System.Collections.Generic;

public enum TownType
{
    Mercenary,
    GoldMine,
    ExpMine,
    EquipEnchantMine,
    Empty,
}

public delegate void TransDel(Trans _trans);
public delegate void TranslteTextDel(ChattingData _pData);

public enum TribeType
{
    None,
    HumanFemale,
    HumanMale,
    Monster,
    Devil,
}

/// <summary>
/// Each member is a distinct power of two, so several tutorial steps can be combined in one int
/// with bitwise OR and tested with AND, for example TUTO_GOGS_FREE | TUTO_SKILL_UP_FREE gives 10.
/// </summary>
public enum TutoBitFlag
{
    NONE = 0,
    TUTO_MONPMT_FREE = 1,
    TUTO_GOGS_FREE = 2,
    TUTO_EL_FIRST_CLEAR = 4,
    TUTO_SKILL_UP_FREE = 8,
    TUTO_DRAWITEM_FREE = 16,
    TUTO_MISSION_897 = 32,
    TUTO_SPCDGNGGE = 64,
    TUTO_FIRSTEQUIUP = 128,
    TUTO_FIRSTEQUIREF = 256,
    TUTO_FIRST_TAP_OPEN = 512,
    TUTO_FIRST_TAP_RFNMNT = 1024,
    TUTO_ORISTAKE_USERSET = 2048,
    TUTO_FRECMY_ANGELRA = 4096,
    TUTO_FIRST_JOIN_GUILD = 8192,
    TUTO_FIRST_UNIT_EVOLUTION = 16384,
    TUTO_FIRST_GOBELL_5 = 32768,
    TUTO_CHOICE_MONLST = 131072,
    TUTO_FIRST_POLISHING = 262144,
    TUTO_FIRST_TAB_UI = 524288,
    TUTO_MISSION_1025 = 1048576,
    TUTO_FIRST_DIABUY_DRAWITEM = 2097152,
    TUTO_FIRST_RAID_ENTER = 4194304,
    TUTO_FIRST_PVP_ENTER = 8388608,
    TUTO_FIRST_RANK_ENTER = 16777216,
}

public enum TutoBtnScriptType
{
    Tk2dUiItem,
    Tk2dUiToggleButton,
}

/// <summary>
/// Values are implicit and consecutive from 0, so NONE is the default of an uninitialised field.
/// </summary>
public enum TutoKind
{
    NONE,
    TALK_TUTO,
    TUTO_VIDEO,
    TOUCH_BTN,
    TUTO_END,
    TUTO_STARTPOINT,
    TUTO_DELAY,
    TUTO_DELAY_TOUCH,
    ARROW_DELAY,
    TUTO_RESERVATION,
    TOUCH_SHILED_SEC,
}

/// <summary>
/// Values are implicit and consecutive from TitleUI = 0, so inserting a member shifts every later
/// number, which matters wherever these values are stored or sent as ints.
/// </summary>
public enum UI_InfoType
{
    TitleUI,
    ServerSelect,
    SetMemberMonUI,
    InGameUI,
    InGameBossUI,
    InGamePvpUI,
    InGameEvdafenUI,
    InGameFreeCompanyUI_2,
    InGameGuildUI,
    InGameRaidUI,
    InGameRealRaidUI,
    EvdafenUI,
    EvdafenRuleUI,
    EvdafenEnterSetPartyUI,
    TownUI,
    TownRuleUI,
    TownBattleUI,
    NormalWorld,
    EliteWorld,
    DungeonMainUI,
    DailyDungeon,
    EquipDungeon,
    TimeTowerUI,
    Lobby_Menu,
    UnitUI,
    Unit_Main,
    Material_InfoWindow,
    Equipment_InfoWindow,
    SoStone_NaviWindow,
    Skill_InfoWindow,
    NormalStageInfoEnter,
    EliteStageInfoEnter,
    NormalStageSetPartyEnter,
    EliteStageSetPartyEnter,
    GuildBattleEnter,
    GuildBattleEnemyInfo,
    UI_BossRaidEnter,
    BattleWin,
    BattleLose,
    ResultSweep,
    PvPWin,
    PvPLose,
    EvdafenWin,
    EvdafenLose,
    Result_BossRaid,
    Result_GuildBattle,
    Dungeon_SelectLevel,
    Inventory_Main,
    Detail_InfoWindow,
    RankBattle_Main,
    RankBattle_Rule,
    RankBattle_RankReward,
    RankBattle_BattleHistory,
    RankBattle_GameEnter,
    MissionList_Mission,
    MissionList_TotalMission,
    Post_Main,
    Ranking_Main,
    User_InfoWindow,
    TownMakeUI,
    SelectFreeCompanyHero,
    LobbyShopUI,
    CashShopUI,
    GachaUI,
    ChattingUI,
    EventUI,
    Challenge7,
    PackageUI1,
    PackageUI2,
    GuildList,
    GuildMain,
    GuildEncourage,
    GuildEncourageHis,
    GuildBossRaid,
    GuildBossRaidRule,
    GuildBossRewardInfo,
    GuildBossRaidYesterday,
    GuildBattle,
    GuildBattleRule,
    GuildBattleRewardRule,
    GuildBattleHistory,
    GuildDefenseFirstTeamSet,
    GuildBattleRankReward,
    GuildBattleUserReward,
    FreeCompanyResultUI,
    FreeCompanyBossResetUI,
    FreeCompanyGetItemUI,
    TapMainUI,
    BroUI,
    NetDungeonMainUI,
    RealRaidMainUI,
    GameGuideUI,
    OptionSetting_Window,
    ChangeNickName_Window,
    ChangeCharacter_Window,
    ChangeFrame_Window,
    GrowEventUI,
    RankBattleEnemyInfo,
    UnitBoard,
    RealRaidEnterUI,
    RealRaidHeroChangeUI,
    ThreeBattle_SetParty,
    ThreeBattle_GameEnter,
    InGameThreeBattleUI,
    PvpRuleUI,
    RealRaidWinUI,
    RealRaidLoseUI,
    QuickSweepUI,
    RealPvPResult,
    GuildMyInfoWindow,
    GuildMemberInfoWindow,
    BroDetailInfo,
    LevelPackageUI1,
    LevelPackageUI2,
    LevelPackageUI3,
    HistoryUI,
    EvdafenEnterInfoUI,
    /// <summary>
    /// Init is 117 and Max is 118, which equals the count of members before Max.
    /// </summary>
    Init,
    Max,
}

public enum UI_Type
{
    TitleUI,
    MenuUI,
    GameUI,
    Sub,
}

/// <summary>
/// Stored in a single byte; three distinct values exist (0, 1, 2) and the later names only alias
/// them.
/// </summary>
public enum UNIT_OWNER : byte
{
    Player,
    UnitCopy,
    SummonUnit,
    /// <summary>
    /// GameUnit and Basic are both 0, the same value as Player, so comparisons cannot tell them
    /// apart and ToString on 0 may return any of the three names.
    /// </summary>
    GameUnit = Player,
    Basic = Player,
    /// <summary>
    /// CopyUnit equals UnitCopy (1).
    /// </summary>
    CopyUnit = UnitCopy,
}

public enum UnitEffPos
{
    None,
    Head,
    Center,
    Bot,
    Ground,
}

public delegate void UnitIcon_ClickDel(Unit_IconObj _obj);

public enum UpgradeMatState
{
    None,
    HAVE,
    SET,
}

public delegate void UserIconClickDel(int _tableID, bool _isLock, bool _isOn);
public delegate void UserInfoDel(int _userID, int _userLv, int _borderIDX, int _monIDX, string _name, string _guildName);
public delegate void WhisperDel(int _userID, string _name);

public enum WorldOpenType
{
    Scenario,
    DropPos,
    ClearStage,
}

public delegate void assetLoadCompleteDel(string _name);
public delegate void listItemClickDel(MissionListItem item);
public delegate void loadCompleteDel(string name);
public delegate void loadUpdateDel(float nPer);
public delegate void nativeEventDel(string param);
public delegate void netReceiveDataDel(Dictionary<string, object> data);
public delegate void selectServerListDel(int nIndex);

/// <summary>
/// The flags sit in bits 24, 25 and 26 (16777216 is 1 &lt;&lt; 24), clear of the low 24 bits; with
/// [Flags], FlipX | Rot90 prints as "FlipX, Rot90".
/// </summary>
[Flags]
public enum tk2dTileFlags
{
    None = 0,
    FlipX = 16777216,
    FlipY = 33554432,
    Rot90 = 67108864,
}

public delegate void voidDel();
/// <summary>
/// Passes a tutorial step's index together with its data.
/// </summary>
public delegate void voidDelTutoData(int _index, TutoData _data);
public delegate void webViewCloseDel(string param);
