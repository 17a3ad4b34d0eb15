public enum LoginMissionType
{
    /// <summary>
    /// Numbering starts at 1, so 0 has no member.
    /// </summary>
    NewUserLogin = 1,  // 최초 로그인
    EvenDailyLogin,    // 격일 로그인
    OddDailyLogin,     // 홀수일 로그인
}
