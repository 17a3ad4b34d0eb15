/// <summary>
/// Callback receiving a MoneyType and table ID for a clicked list item.
/// </summary>
public delegate void ListItemClickDel(MoneyType _type, int _tableID);
