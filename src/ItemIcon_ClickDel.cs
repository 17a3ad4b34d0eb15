/// <summary>
/// Callback receiving the Item_IconObj of a clicked item icon.
/// </summary>
public delegate void ItemIcon_ClickDel(Item_IconObj _obj);
