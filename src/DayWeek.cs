/// <summary>
/// One bit per day, so days combine with |. Sunday|Saturday is 0x41 and all days is 0x7F.
/// </summary>
public enum DayWeek
{
    /// <summary>
    /// Without [Flags], ToString of a combined value prints the number, e.g. "65".
    /// </summary>
    Sunday      = 0x01,     // 일요일
    Monday      = 0x02,     // 월요일
    Tuesday     = 0x04,     // 화요일
    Wednesday   = 0x08,     // 수요일
    Thursday    = 0x10,     // 목요일
    Friday      = 0x20,     // 금요일
    Saturday    = 0x40,     // 토요일
}
