/// <summary>
/// Callback after an item sale with table ID, money type and held count.
/// </summary>
public delegate void ItemSellRecieveDel(int _tableID, MoneyType _type, int _haveCount);
