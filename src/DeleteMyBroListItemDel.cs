/// <summary>
/// Callback receiving the MyBroListItem to remove from the list.
/// </summary>
public delegate void DeleteMyBroListItemDel(MyBroListItem _item);
