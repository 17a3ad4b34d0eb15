public enum EtcItemType
{
	/// <summary>
	/// ExpUp is 0, so an unset field reads as ExpUp.
	/// </summary>
	ExpUp = 0,		// 경험치 증가 아이템
	EquipEnchant,	// 장비강화 아이템
    GoldBar,	// 황금막대기
    ClrTicket, // 영웅들의 유산
	PolishingTk,	// 연마 티켓
}
