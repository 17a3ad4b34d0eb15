/// <summary>
/// TextData.InventoryText 번호.
/// </summary>
public enum InventoryTextType
{
	TEXT_INVEN_ONE_PRICE = 13,		// 개당 가격
	TEXT_INVEN_COUNT = 14,			// 판매 수량
	TEXT_TOTAL_GOLD = 15,			// 획득 골드
	TEXT_TOTAL_SUBBELL = 16,		// 획득 은종
}
