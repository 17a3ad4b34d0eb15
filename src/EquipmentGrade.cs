/// <summary>
/// Equipment grades numbered from Normal = 1 up to Legend, then Max.
/// </summary>
public enum EquipmentGrade
{
    Normal = 1,
    Magic,
    Rare,
    Epic,
    Unique,
    Legend,
    Max
}
