using UnityEngine;

public enum NotificationOption
{
    /// <summary>
    /// Max equals the count of real options and can size arrays or bound loops.
    /// </summary>
    GameNoti,
    Max,
    // 로컬 알림 id: Activity 부터 알림 시각(12시, 18시, 21시)마다 하나씩 이어짐
    Activity = 100,
    TeamPower,
    PartyChange,
}
