/*
 * Numbers every server request the client can issue, grouped by hundreds. Each block from 100 to
 * 1000 opens with a Category_ marker at its round value, and its requests count up from one above
 * that marker. Blocks from 1100 on have no marker and begin at the round value itself. Every value
 * is explicit, so adding or moving members leaves existing numbers unchanged.
 */
using UnityEngine;

///<summary>
///NetRequest enum
///</summary>
public enum NetRequest
{
    /// <summary>
    /// Zero, so default(NetRequest) and any unset field read as BaseURL rather than as a request.
    /// </summary>
    BaseURL = 0,
    //0001~ ( 데이터 리프레쉬 )
    Category_DRF = 100,//CATEGORY
    /// <summary>
    /// The data refresh block holds just this request, at 101, one above its marker.
    /// </summary>
    GetAgree = 101,

    //0101~ ( 정보 요청 )
    Category_Info       = 200,//CATEGORY
    /// <summary>
    /// Information requests run from 201 to 205, and ErrLog closes the block.
    /// </summary>
    GetVersion          = 201,
    GetNotice2          = 202,
    GetReferenceDB      = 203,
    GetSerTm            = 204,
	ErrLog				= 205,

    //0201~ ( 유저 정보 )
    Category_Member     = 300,//CATEGORY
    /// <summary>
    /// Member requests run from 301 to 307 under the 300 marker.
    /// </summary>
    SetMemberJoin       = 301,
    SetMemberLogin      = 302,
    SetMemberQuit       = 303,
	SetMemberCheck		= 304,
    ChgNkNm             = 305,
    SetMemberMon        = 306,
    ChgLgnChn           = 307,

    //0501~ ( 유저 정보 )
    Category_User       = 400,//CATEGORY
    /// <summary>
    /// User requests fill 401 to 428; for example, 401 / 100 = 4 in integer division, the same
    /// block as Category_User at 400.
    /// </summary>
    GetUserInfo         = 401,
    GetPostLst          = 402,
    GetPostRecv         = 403,
    GetMsnLst           = 404,
    GetAllMsnLst        = 405,
    GetMissionReward    = 406,
    GetMsnComRwd        = 407,
    GetTbnLst           = 408,
    SetUserInfo         = 409,
    GetChat             = 410,
	SetChat				= 411,
    GetChatBlc          = 412,
    SetChatBlc          = 413,
    GetAllMsnEvLst      = 414,
    GetMsnTitInfo       = 415,
    GetLgnEvLst         = 416,
    GetLgnEvRwd         = 417,
    GetMsnEvInfo        = 418,
    GetMsnEvRwd         = 419,
    GetMsnEvLst         = 420,
    SetGwEvt            = 421,
    GetCooponReward     = 422,
    GetAchiLst          = 423,
    GetAchiReward       = 424,
    HeartBeat           = 425,
    TestOut             = 426,
    GetUIRwd            = 427,
    GetPkgEvLst         = 428,

    //0601~ ( 인벤토리 )
    Category_Inven      = 500,//CATEGORY
    /// <summary>
    /// Inventory requests run from 501 to 519.
    /// </summary>
    GetMonLst           = 501,
    GetPmtMtrList       = 502,
    GetEtcItLst         = 503,
    GetUpMtrList        = 504,
    MonEv               = 505,
    PmtMtrWr            = 506,
    MonPmt              = 507,
    EquiUp              = 508,
    EquiRef             = 509,
    PmtMtrSnts          = 510,
    MonSkLvUp           = 511,
    SaleItem            = 512,
    ChgSvBell           = 513,
    UseEtcIt			= 514,
    SetParties          = 515,
    GetMonParties       = 516,
    MonPolsSetRand      = 517,
    MonPolsComit        = 518,
    GetMonPowerCheck    = 519,

    //0801~ ( 게임 플레이 )
    Category_Game       = 600,//CATEGORY
    /// <summary>
    /// Game play requests run from 601 to 612.
    /// </summary>
    StgStart            = 601,
    StgEnd              = 602,
    ComStgRwd           = 603,
    ClrTk               = 604,
    Adv                 = 605,
    RdCho               = 606,
    RsDgnCnt            = 607,
    GetDgnLst           = 608,
    RsSpcDgnCnt         = 609,
    CbrStart            = 610,
    CbrEnd              = 611,
    GetStgBns           = 612,

    //0A01~ ( 상점 )
    Category_Shop       = 700,//CATEGORY
    /// <summary>
    /// Shop requests run from 701 to 718.
    /// </summary>
    DrawItem            = 701,
    ItemLst             = 702,
    RsShop              = 703,
    BuyItem             = 704,
    BuyWtBell           = 705,
    GoGs                = 706,
    BuySkP              = 707,
    CashBuyItem         = 708,
    CashBuyItem_dev     = 709,
    FirstBuyRwdLst      = 710,
    ShopNumEvtLst       = 711,
    ChgItemLst          = 712,
    BuyChgItem          = 713,
    VIPItemLst          = 714,
    BuyVIPItem          = 715,
    DrawItemNotice      = 716,
    BuySkn              = 717,
    ChgSkn              = 718,

    //0X01~ ( 결제 )
    Category_Payment    = 800,
    /// <summary>
    /// The payment block holds just this request, at 801.
    /// </summary>
    Payment             = 801,

    //0Y01~ ( 랭크 )
    Category_Rank       = 900,
    /// <summary>
    /// Rank requests run from 901 to 911.
    /// </summary>
    Enter               = 901,
    RkFight             = 902,
    MatchPtn            = 903,
    RnRkLiveLst         = 904,
    RnRkLst             = 905,
    RkEnd               = 906,
    MonFPPkLst          = 907,
    PTMonFPPkLst        = 908,
    RkHIs               = 909,
    RsRkCnt             = 910,
    RsRkCTm             = 911,

    //0Z01~ ( 길드 )
    Category_Guild      = 1000,
    /// <summary>
    /// Guild requests run from 1001 to 1031, thirty-one values under the 1000 marker.
    /// </summary>
    CreateBldAlc        = 1001,
    FindBldAlcLst       = 1002,
    FindBldAlc          = 1003,
    BldAlcLobby         = 1004,
    BldAlcDetail        = 1005,
    BldAlcJoin          = 1006,
    BldAlcJoinLst       = 1007,
    BldAlcApprvl        = 1008,
    BldAlcRjctn         = 1009,
    MonDsp              = 1010,
    GetAccmltGo         = 1011,
    BldAlcUserEncg      = 1012,
    BldAlcGetEncg       = 1013,
    BldAlcEncgHis       = 1014,
    BldAlcOut           = 1015,
    BldAlcChgOpt        = 1016,
    ChgBldAlcHead       = 1017,
    ChgSubHeadUser      = 1018,
    BldAlcMatchPtn          = 1019,
    BldAlcMatchReset        = 1020,
    BldAlcRank              = 1021,
    BldAlcFPRk              = 1022,
    BldAlcFightHis          = 1023,
    BldAlcFightStart        = 1024,
    BldAlcFightEnd          = 1025,
    BldAlcVanguard          = 1026,
    BldAlcRaid              = 1027,
    BldAlcRaidStart         = 1028,
    BldAlcRaidResult        = 1029,
    BldAlcSetRaidStg        = 1030,
    BldAlcRaidRwdRk         = 1031,

    /// <summary>
    /// This block has no marker, so it starts at 1100 itself and runs to 1103.
    /// </summary>
    EvdafenEnter               = 1100,
    EvdafenEnd                 = 1101,
    EvdafenReward              = 1102,
    EvdafenSntmBuf             = 1103,

    /// <summary>
    /// Another block without a marker starts at 1200 and runs to 1205.
    /// </summary>
    AlbaEnter               = 1200,
    AlbaStart               = 1201,
    AlbaReward              = 1202,
    PlunderLst              = 1203,
    PlunderStart            = 1204,
    PlunderLog              = 1205,

    /// <summary>
    /// These continue the 1200 block from 1206 to 1209 instead of opening a new hundred.
    /// </summary>
    FreCmyEnter             = 1206,
    FreCmyStart             = 1207,
    FreCmyRwd               = 1208,
    FreCmyBossReset         = 1209,

    //0C01~ ( 기타 )
    TapRfnmnt = 1300,
    /// <summary>
    /// This follows TapRfnmnt at 1300 in a block of two with no marker.
    /// </summary>
    SetTabUI = 1301,

    //0G02~ ( 브로 )
    BroLstRecm = 1400,
    /// <summary>
    /// This follows BroLstRecm at 1400, and the block runs to 1408.
    /// </summary>
    BroNickFind = 1401,
    BroInvite = 1402,
    BroCut = 1403,
    MyBroLst = 1404,
    BroRewardView = 1405,
    BroRewardRecv = 1406,
    BroHis = 1407,
    BroActPwGift = 1408,

    /// <summary>
    /// The last block starts at 1500 and ends at 1504, the highest value in the enum.
    /// </summary>
    BrdLst = 1500,
    SetBrd = 1501,
    DelBrd = 1502,
    ChkBrd = 1503,
    ChkMon = 1504,
}
