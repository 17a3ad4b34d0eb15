public enum DungeonResult
{
	/// <summary>
	/// Sucess is 0, so an unset field reads as success.
	/// </summary>
	Sucess = 0,	// 성공
	Fail,		// 실패
	TimeOut,	// 시간초과
	UserOut,	// 사용자의 의한 나가기
	Draw,
}
