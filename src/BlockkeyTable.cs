/// <summary>
/// Column order of one row of the chat block list.
/// </summary>
public enum BlockkeyTable
{
    UserId = 0,
    NickName,
}
