/// <summary>
/// Callback receiving the EquipmentMatTableData of a clicked equipment icon.
/// </summary>
public delegate void EquipIcon_ClickDel(EquipmentMatTableData _data);
