using UnityEngine;

public enum NotificationOption
{
    /// <summary>
    /// Max equals the count of real options and can size arrays or bound loops.
    /// </summary>
    GameNoti,
    Max,
}
