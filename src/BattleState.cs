/// <summary>
/// Each battle mode has its own contiguous run of states, loading first and result last. Values are
/// implicit, so an insertion shifts every later number.
/// </summary>
public enum BattleState
{
	Init = 0,
    LoadUnit,           //유닛 데이터 로딩
    InitBattle,         //스테이지 전투 초기화
    MoveBattle,        //이동하면서 전투 준비
	Cartoon,	        //카툰 테스트
	Story,				//스토리 테스트
    Start,              //전투 시작 연출
    Battle,             //전투 진행
	StgBossBattle,		//스테이지 보스 전투
    WaitResult,         //전투 결과 준비
    WinEffect,        // 승리 연출 나옴
    BossEffect,         //보스 이펙트
    NextMoveWait,       //이동 준비
    Lose,               // 실패
    Clear,             //클리어

    /// <summary>
    /// User battle runs 15 to 18, Evdafen 19 to 22 and guild battle 23 to 27.
    /// </summary>
    LoadUserBattleUnit,  //유닛 데이터 로딩
    InitUserBattle,    //유져와의 배놀기 초기화
    UserBattle,       //유져와의 배틀
    UserBattleResult,

    LoadEvdafenBattleUnit,  //유닛 데이터 로딩
    InitEvdafenBattle,    //엘바 배틀 초기화
    EvdafenBattle,         //엘바 배틀
    EvdafenBattleResult,   //엘바 배틀 결과 연출

	LoadGuildBattleUnit,    //유닛 데이터 로딩
    InitGuildBattle,    //유져와의 길드 배틀 초기화
	MoveRaidBattle,		//길드 배틀 시작 연출
    GuildBattle,       //유져와의 길드 배틀
    GuildBattleResult,

	/// <summary>
	/// Guild raid runs 28 to 31, real-time raid 32 to 39 and three-way battle 40 to 45.
	/// </summary>
	LoadGuildRaidUnit,	//유닛 데이터 로딩
	InitGuildRaid,    //길드 레이드 초기화
	GuildRaid,       //길드 레이드
	GuildRaidResult,

	LoadRealRaidUnit,
	WaitRealRaidLoadCom,
	InitRealRaidBattle,
	StartRealRaidBattle,
	RealRaidBattle,
	RealRaidWin,
	RealRaidLose,
	RealRaidResult,

	LoadThreeBattleUnit,
	InitThreeBattle,    //유져와의 배놀기 초기화
	WaitThreeBattleLoadCom,
	ThreeBattle,       //유져와의 배틀
	ThreeBattleResultWait,
	ThreeBattleResult,

	/// <summary>
	/// ReleaseBattle is 46. UIBattleInit and UIBattle follow at 47 and 48.
	/// </summary>
	ReleaseBattle,      //모든게 Clear	
	//불필요 ui 는 ----
	UIBattleInit,
	UIBattle,
	LoadMap
}
