/// <summary>
/// Table ids the title asks the game server for (GetReferenceDB), 1 to 45. ItemEnchent (the
/// material grade table) is asked for alone before the others, because the promotion material rows
/// read their sell price from it while they load. Ids 39 to 45 hold no table of their own; their
/// replies carry no rows, and the reply for 45 ends the loading.
/// </summary>
public enum TableIndex
{
    Unit = 1,
    UnitSkin,
    Skill,
    SkillUpPrice,
    Grow,
    UpgradeGrow,
    UnitEvolution,
    UnitPolishing,
    PartyCombie,
    BattlePoint,
    Exp,
    VIP,
    World,
    Stage,
    StageExtraReward,
    Achieve,
    Shop,
    CashStore,
    LevelPackage,
    ItemEnchent,
    UpgradeUnitMat,
    UpgradeUnitMatRecipe,
    Equipment,
    EquipmentMat,
    EquipmentEvolution,
    EtcItem,
    Tap,
    TapSpSkill,
    Mission,
    MissionCode,
    UserBattle,
    GuildRaid,
    GuildRaidReward,
    GuildBattleReward,
    RealRaid,
    TownLimit,
    BroReward,
    Border,
}
