/// <summary>
/// Result codes the server puts in Data.ResultCode; 0 is success.
/// </summary>
public enum ResultCode
{
	SUCCESS = 0,
	ALREADY_JOIN = 104,			// 이미 가입(연동)됨
	NEED_NICKNAME = 105,		// 닉네임 등록 필요
	NICK_CHANGE_TIME = 114,		// 닉네임 변경 대기시간
	EVENT_ITEM_IS_DEAD = 712,	// 이벤트 아이템 기간 종료
	NOT_GUILD_MEMBER = 809,		// 바다르 미가입
	NETWORK_IGNORE = 876,		// 네트워크 상태 (팝업 없음)
}
