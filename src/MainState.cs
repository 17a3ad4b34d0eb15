/// <summary>
/// Each Load state sits right before its play state, e.g. LoadUserBattle 8 and UserBattle 9.
/// </summary>
public enum MainState
{
	None 				= 0,
	CheckLang,			// 언어 체크
    Init,				// 초기화 (파일 버전 체크 포함)
	Title,				// 기본 타이틀
	Intro,				// 스토리
    Menu,				// 메뉴창
	LoadGame,			// 게임만 로드
	Game,				// 게임 플레이
	LoadUserBattle,		// 유져와의 배틀 데이터 로드
	UserBattle,			// 유져와의 배틀
	LoadEvdafenBattle,		// 엘바 배틀 데이터 로드
	EvdafenBattle,			// 엘바 배틀
	LoadGuildBattle,	// 유져와의 길드 배틀 데이터 로드
	GuildBattle,		// 유져와의 길드 배틀
	FreeCompany,		// 자유 파견
	LoadRaidBattle,		// 길드 레이드 배틀 데이터 로드
	GuildRaid,			// 길드 배틀
	LoadRealRaid,
	RealRaid,
	LoadThreeUserBattle,	// 3대3 배틀 유져
	ThreeUserBattle,    // 3대3 배틀
	/// <summary>
	/// EndGame is 21. Implicit values shift if states are inserted above it.
	/// </summary>
	EndGame,			// 게임 종료
	Rank_TopTen,		// 전투 상태의 끝 (restartGame 의 전투 해제 범위)
}
