/// <summary>
/// Callback receiving the GetItemData for an obtained item.
/// </summary>
public delegate void GetItemDataDel(GetItemData data);
