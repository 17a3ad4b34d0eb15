/// <summary>
/// Gacha draw kinds: GOLD_DRAWITEM is 0 and CASH_DRAWITEM is 1.
/// </summary>
public enum GatchaKIND
{
	GOLD_DRAWITEM = 0,
	CASH_DRAWITEM = 1,
}
