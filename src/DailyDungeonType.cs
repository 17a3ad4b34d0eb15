public enum DailyDungeonType
{
	Gold = 0,	// 골드
	Exp,		// 경험치

	/// <summary>
	/// Max is 2, the number of daily dungeon kinds.
	/// </summary>
	Max
}
