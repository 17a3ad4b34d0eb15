/// <summary>
/// Battle phases from Start = 0 through Round1 to Round3, then Finish.
/// </summary>
public enum BattleRound
{
	Start = 0,
	Round1,
	Round2,
	Round3,
	Finish
}
