using UnityEngine;

public enum PlyerInfoType
{
    /// <summary>
    /// Implicit values from zero; Evdafen is the default.
    /// </summary>
    Evdafen,   
    Pvp,
    Three
}
