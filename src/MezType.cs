public enum MezType
{
    /// <summary>
    /// Fear is 1 and Charm is 2, matching the type numbers in their notes.
    /// </summary>
    None = 0,
    Fear,   // 공포 상태, 타입 1
    Charm,  // 매료 상태, 타입 2
}
