public enum MonGroupType
{
	/// <summary>
	/// Normal (0) is a separate value from Monster (1).
	/// </summary>
	Normal = 0,
	Monster,		//일반 몬스터
    StgBoss,        //스테이지 보스
	WorldBoss,      //월드 보스
	FreCmyBoss,     //자유 파견 보스
    RaidBoss,       //레이드 보스
    Tower,       //도전의 탑
	RealRaidBoss	//보스 레이드
}
