/// <summary>
/// Matches System.DayOfWeek numbering. DayWeek equals 1 &lt;&lt; index, so Wednesday is 1 &lt;&lt;
/// 3 = 0x08.
/// </summary>
public enum DayWeekIndex
{
    Sunday      = 0,    // 일요일
    Monday      = 1,    // 월요일
    Tuesday     = 2,    // 화요일
    Wednesday   = 3,    // 수요일
    Thursday    = 4,    // 목요일
    Friday      = 5,    // 금요일
    Saturday    = 6,    // 토요일
}
