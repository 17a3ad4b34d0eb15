public enum InterruptType
{
    /// <summary>
    /// None is 0. KnockBack follows at 4.
    /// </summary>
    None = 0,       // 없는 상태
    Push,       // 밀기 인터럽트
    Grab,       // 잡기 인터럽트
    Binding,    // 결박 인터럽트
    KnockBack
}
