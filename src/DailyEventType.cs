public enum DailyEventType
{
    /// <summary>
    /// Numbering starts at 1, so 0 has no member. DayClrTk follows at 4.
    /// </summary>
    WtBell_12Hour = 1,  // 결정의종 이벤트 (12시간)
    WtBell_18Hour = 2,  // 결정의종 이벤트 (18시간)
    WtBell_21Hour = 3,  // 결정의종 이벤트 (21시간)
    DayClrTk,           // 일일 클리어 이벤트
}
