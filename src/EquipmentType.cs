/// <summary>
/// Equipment slot kinds from Weapon = 0 to Necklace, then Max.
/// </summary>
public enum EquipmentType
{
    Weapon = 0,
    Armor,
    Ring,
    Gloves,
    Shoes,
    Necklace,
    Max
}
