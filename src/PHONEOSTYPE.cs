using UnityEngine;
/// <summary>
/// phone OS type.</summary>
public enum PHONEOSTYPE
{
    /// <summary>
    /// Differs from OS: here NONE is zero and IOS is 1, ANDROID 2, whereas OS uses 1 and 2 with no
    /// zero.
    /// </summary>
    NONE,
    IOS,
    ANDROID
}
