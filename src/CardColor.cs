public enum CardColor
{
    /// <summary>
    /// None is 0, meaning no colour picked.
    /// </summary>
    None = 0,   // 선택 없음
    Red,        // 빨간색 색상 선택
    Blue,       // 파란색 색상 선택
}
