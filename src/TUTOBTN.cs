/// <summary>
/// Touch indexes of the network dungeon buttons for the tutorial.
/// </summary>
public enum TUTOBTN
{
    RealRaidBTN = 55,
    PVPBTN = 56,
}
