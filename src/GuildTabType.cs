public enum GuildTabType
{
	GuildMain = 0,	// 길드 메인
	GuildBattle,	// 길드 배틀
	GuildBossRaid,	// 길드 보스 레이드
	GuildEncourage,	// 길드 후원
	GuildRanking,	// 길드 랭킹
	GuildShop,		// 길드 상점

	/// <summary>
	/// Max is 6, the number of guild tabs.
	/// </summary>
	Max
}
