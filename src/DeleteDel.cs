/// <summary>
/// Callback receiving the long user ID to delete.
/// </summary>
public delegate void DeleteDel(long _userID);
