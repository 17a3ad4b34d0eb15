/// <summary>
/// Evdafen room kinds: Monster = 0, Reward, HolyPlace, then Max.
/// </summary>
public enum EvdafenType
{
    Monster = 0,
    Reward,
    HolyPlace,
    Max
}
