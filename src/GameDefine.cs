/// <summary>
/// 탭 게이지 번호. 탭 테이블의 TapIdx 와 같다 (1 공격, 2 회복, 3 특수 스킬).
/// </summary>
public class GameDefine
{
	public const int TAP_GAUGE_ATK = 1;
	public const int TAP_GAUGE_HEAL = 2;
	public const int TAP_GAUGE_SP = 3;
}
