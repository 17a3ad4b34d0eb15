/// <summary>
/// 마을 획득 아이템 아이콘 스프라이트 번호 (CommonIcon_{0}).
/// </summary>
public enum CommonIconStr
{
	gold = 13,
	ICO_UI_EXP = 14,
	ringRefine = 15,
}
