public enum MoneyType
{
	/// <summary>
	/// None is 0, and the currencies start at 1.
	/// </summary>
	None = 0,	// 선택 안됨 (UI 나오지 않음)
	
	// 기본 재화
	Cash = 1,	// 클로드 원석 (캐쉬)
	GoBell,		// 골드종 (골드를 넌전히 채우면 이퀄 증폭으로 골드량 증가하는 재화)
	Gold,		// 골드
	ActPw,		// 활동력
	SvBell,		// 재의 종 - 필드의 스태이지를 클리어 시 기본 제공 받는 재화 
	BlkCo,		// 검은 코인 - 던전(특수 스테이지) 클리어 시 득템하는 종류 검은 코인
	RedCo,		// 붉은 코인 - 장판or유저대전(스테이지) 클리어 시 붉은 코인
	WtBell,		// 결정의 종 - 이벤트시 출현으로 결정의 종 성공시 클리어한 갯수에 따라 상이하게 깡골드를 포함하여 얻어가게 되는 금액 증가 재화

	SpclDTk,	// 스페셜 던전 가능 횟수
	AllMsDTk,	// 바른 장비 던전 가능 회수
	GoDTk,		// 골드 던전 가능 횟수
	ExpDTk,		// 수련 던전 가능 횟수
	GmDTk,		// 가이온의 무덤 가능 횟수
	RsWkDgnCnt,		// 연마 티켓 - 다이아 던전시 보상 아이템
	RsEquiDgnCnt,	// 장비 강화 던전 - 다이아 던전시 보상 아이템
	ChgNkNmCnt,		// 변경권
	/// <summary>
	/// The implicit run above ends at ChgNkNmCnt, which is 16, so pinning GrowPay to 19 leaves 17
	/// and 18 unnamed.
	/// </summary>
	GrowPay = 19,       // 성장 지원금
	PvPTk,			// 실버 방향 나침반(PVP입장권)
	RelyDgnTK,		// 검은 달의 구슬(고대의 숲 입장권)
	GudDgnTk,		// 사신의 낫(악마의 제단 입장권)
	DwTk,			// 공명의 실(도전의 입장권)
	DiaDwTk,		// 차원문(다이아 던전입장권)
	GageTk,			// 사이보그 - 어비스 모드
	ClrTk,			// 일일 클리어 입장권
	/// <summary>
	/// ClrTk above is 26, so 27 follows with no gap. From here each number is pinned.
	/// </summary>
	Mon = 27,           //루비
	SoStn = 28,         //소울스톤
	PmtMtr = 29,		//프로모션 재화(엘바)
	UpMtr = 30,			//강화 재화
    MTRPMTMTR = 31,     // 재료교환 중급
	PackageCash = 32,	//원석 패키지
	Jw = 33,			//보석
	SkPo = 34,			//스킬포인트
	EtcIt = 35,			//기타 아이템
	TTLFLG = 36,
	MonthPay = 37,      // 월급

	/// <summary>
	/// 38 to 53 have no member, and 54, 60 and 65 are set by hand.
	/// </summary>
	PdCnt = 54,         // 패트롤 횟수
	RsTmTwrCnt = 60,    // 도전의 탑 초기화
    LevelPackage = 65,  // 등급 패키지 구입하기

	// UI용 이미지 타입 From Here
	Equip = 100,
	SkTex,
	WorldMapTex,
	Post,
	Loading,
	CartoonTex,
	LevelPackageTex,
	/// <summary>
	/// Max is 107, one past LevelPackageTex, not a count of members.
	/// </summary>
	Max
}
