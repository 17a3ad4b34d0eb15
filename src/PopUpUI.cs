/*
 * Lists the popup kinds with implicit values counting up from NormalPop at 0. Because no value is
 * explicit, inserting a member shifts every later number. The list ends with None, so None does
 * not sit at zero.
 */
using UnityEngine;

/// <summary>
/// popup ui type.</summary>
public enum PopUpUI
{    
    NormalPop,
    BigPop,
    InputPopup,
    GlovalPopup,
    MemberJoinPop,
    AgreePop,
    TipPopup,
    TimePop,
    UpgradeSuccessPop,
    Unit3DModelPop,
    TeamLevelUpPop,
    GamePausePopup,
    RankBestPopUp,
    GuildBattleCoinInfoPopup,
    EvdafenTextPopUp,
    RewardPopUp,   //arrow를 이용한 점선 연출이 없는 보상 팝업
    ClearStarAchievePopUp,
    VIPGuidePop,
    TownAttackResultPopUp,
    ChargeGoldPopUp,
    ChargeWtBellPopUp,
    CouponPop,
    NewMenuOpenPopup,
    VipLevelUpPopup,
    MissionComPopup,
    DailyEvent,
    Game_InfoWindow,
    VIPBenefitGuide2,
    GetUnitPopUp,
    PostGetItemPop,
    Post_InfoWindow,
    Post_BroInviteWindow,
    BossRaidTargetSettingPop,
    UnitCombieBookPopup,
    UnitPartyCombieBookPopup,
    SpMissionListPopUp,
    TownAtkLstPopup,
    TownLopListPopup,
    UnitPopup,
    GoldItemSellPopup,
    UnitBoardStarPop,     //유닛판 팝업 부차적인것
    RealRaidInvitePopUp,  //실시간 공격대 초대 팝업
    LanguagePop,
    UpEventPopUp,
    WorldStoryPopUp,
    HeroStoryPopUp,
    ThreeBattleOverTimePop,
    GameGuidePopUp,
    MoviePlayerPop,
    StageExtraRewardPopup,
    /// <summary>
    /// None is last and equals 50, so default(PopUpUI) is NormalPop, not None.
    /// </summary>
    None,
}
