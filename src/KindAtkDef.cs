/// <summary>
/// Attack or defence selector: Def = 0, Atk, and Total.
/// </summary>
public enum KindAtkDef
{
    Def = 0,
    Atk,
    Total
}
