/// <summary>
/// 공통 배경 스프라이트 번호 (CommonBG_{0}).
/// </summary>
public enum CommonBG
{
	NormalTap = 10,
	ElitTap = 11,
}
