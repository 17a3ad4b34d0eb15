/// <summary>
/// Callback receiving the ShopListItem of an event item to delete.
/// </summary>
public delegate void EventItemDeleteDel(ShopListItem _item);
