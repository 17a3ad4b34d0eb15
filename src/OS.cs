using UnityEngine;
///<summary>
///OS enum
///</summary>
public enum OS
{
    /// <summary>
    /// Values start at 1, so zero is not a named OS; a default field holds no member.
    /// </summary>
    IOS = 1,
    AOS = 2
}
