public enum DungeonType
{
	/// <summary>
	/// Values run from 0 to Three at 11. No Max member exists.
	/// </summary>
	Normal = 0,		// 일반 필드
	Elite,			// 성향 필드
	Daily,			// 일일 던전
	Equip,			// 장비 던전

	Sp,			// Sp 던전
	TimeTower,		// 도전의 탑
	RaidBoss,		// 레이드 보스
	JinRaidBoss,    // 진 레이드 보스
	RealRaid,		// 실시간 레이드 보스
	Rank,           // 랭크 배틀
	Evdafen,			// 엘바
    Three,
}
