public enum DungeonMapType
{
	TimeTower = 0,	// 도전의 탑
	Market = 1,		// 재화 상점
	EquipDungeon = 2,	// 장비 던전
	Evdafen = 3,		// 엘바
	DayDungeon = 4,	// 일일 던전
	RankBattle = 5,		// 랭크
	Alchemy = 6,		// 연금술사
	Guardian = 7,		// 가디언
	NetMode = 8,		// 네트워크모드

	/// <summary>
	/// Values are pinned to 0 through 8, and Max is 9.
	/// </summary>
	Max
}
