using UnityEngine;
///<summary>
///NetResult enum
///</summary>
public enum NetResult
{
    /// <summary>
    /// ConnectFail is zero, so a default value reads as a connection failure.
    /// </summary>
    ConnectFail,
    TimeOut,
    JsonSyntaxError
}
