/// <summary>
/// Callback receiving an Equipment_IconObj and its index for deletion.
/// </summary>
public delegate void EquipIcon_DeleteDel(Equipment_IconObj _data, int _idx);
