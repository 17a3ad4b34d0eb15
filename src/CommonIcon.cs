/// <summary>
/// 공통 아이콘 스프라이트 번호 (CommonIcon_{0}).
/// </summary>
public enum CommonIcon
{
	PLUS_YELLOW = 50,
	PLUS_RED = 51,
	RAYCRYSTAL = 106,
}
