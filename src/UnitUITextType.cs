/// <summary>
/// TextData.UnitUIText 번호.
/// </summary>
public enum UnitUITextType
{
	TEXT_POSSESSOR = 41,		// 보유
}
