public enum BuffType
{
    /// <summary>
    /// None is 0, the default of an unset field.
    /// </summary>
    None = 0,   // 없는 상태
    Buff,       // 일반 버프
    Debuff,     // 디버프 - 주로 방해 효과
    Tower,      // 도전의 탑 버프
	Stage,		// 스테이지 버프
}
