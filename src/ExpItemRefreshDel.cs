/// <summary>
/// Callback receiving the table ID of an experience item to refresh.
/// </summary>
public delegate void ExpItemRefreshDel(int _tableID);
