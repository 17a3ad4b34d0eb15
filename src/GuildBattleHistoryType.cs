/// <summary>
/// Guild battle history filters: Offence = 0, Defence and All.
/// </summary>
public enum GuildBattleHistoryType
{
    Offence = 0,
    Defence,
    All,
}
