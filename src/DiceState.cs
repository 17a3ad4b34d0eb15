/// <summary>
/// Dice outcome: None = 0, then Win or Lose.
/// </summary>
public enum DiceState
{
    None = 0,
    Win,
    Lose
}
