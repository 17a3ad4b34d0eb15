public enum ClickUIType
{
    /// <summary>
    /// Numbering starts at 1, so default(ClickUIType) is 0, which has no named member.
    /// </summary>
    Lobby = 1,  // 로비에서 대기
    Story,      // 스토리에서 대기
    Dungeon,    // 던전에서 대기
    Gacha       // 뽑기 페이지에서 대기   
}
