public enum ChangeType 
{
    /// <summary>
    /// None is 0, so no shape change is the default.
    /// </summary>
    None = 0,
    Frog,   // 개구리
    Stone,  // 돌
}
