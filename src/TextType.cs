/*
 * Lists the text categories with implicit values counting up from TimeText at 0. Adding a member
 * before MAX shifts every later value and raises MAX by one.
 */
using UnityEngine;
/// <summary>
/// text type.</summary>
public enum TextType
{
    TimeText,
    PopUpText,
    GlovalText,
    UnitUIText,
    JobTypeText,
    EquipTypeText,
    UnitUpgradeName,
    EquipGradeName,
    StatTypeText,
    StageUIText,
    RankBattleUIText,
    InGameText,
    UserPointText,//점표시 재화표시 UI 부근 설명
    TitleText,
    InventoryText,
    UserInfoText,
    EvdafenText,
    PostUIText,
    ForgeUIText,
    GachaUIText,//뽑기 UI 용
    GachaUIReplaceKeyword,//뽑기 UI 치환용
    ChargeUIText,
    ShopUIText,
    KeepOutText,
    TownText,
    ChattingUIText,
    NotificationText,
    CashShopText,
    ShopTypeText,
    EventUIText,
    UserPointInfoText,
    FreeCompanyText,
    ServerStatusText,
    GuildUIText,
    BroUIText,
    TipText,
    PolishingUIText,
    UIInfoText,
    UnitIInfoText,
    RaidText,
    ChattingText,
    LanguageText,
    ClickLobbyText,//로비 문구
    ClickStoryText,
    ClickDungeonText,
    ClickGachaText,
    /// <summary>
    /// MAX equals 46, which is the number of categories listed before it.
    /// </summary>
    MAX,
}
