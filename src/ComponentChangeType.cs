public enum ComponentChangeType
{
    /// <summary>
    /// None is 0, the default of an unset field.
    /// </summary>
    None = 0,       // 없는 상태
    Add,            // 붙음
    Remove          // 떨어짐
}
