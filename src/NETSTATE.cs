using UnityEngine;
/// <summary>
/// network state variable.</summary>
public enum NETSTATE
{
    /// <summary>
    /// Implicit values start at zero with NONE, so a default-initialized field reads as NONE.
    /// </summary>
    NONE,
    START,
    SERVER_DOWN,
    SERVER_CONNENTING,
    CONNECT,            
    CLOSE,              //종료
}
