using UnityEngine;

///<summary>
///ServerStatus
///</summary>
public enum ServerStatus
{
    /// <summary>
    /// Values are explicit from 0 to 4.
    /// </summary>
    Good = 0,
    Busy = 1,
    Close = 2,
    New = 3,
    Full = 4
}
