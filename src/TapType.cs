using UnityEngine;
/// <summary>
/// tap type.</summary>
public enum TapType
{
    /// <summary>
    /// Values start at 1; zero is not a named tap type.
    /// </summary>
    TapDmg = 1,
    TapHeal = 2,
    TapSpSk = 3,
    Max,
}
