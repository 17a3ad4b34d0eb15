/// <summary>
/// Battle outcome values: None = 0, then Win, Lose and Draw.
/// </summary>
public enum BattleResult
{
    None = 0,
    Win,
    Lose,
    Draw
}
