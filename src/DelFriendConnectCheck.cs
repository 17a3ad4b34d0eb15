/// <summary>
/// Callback receiving the bool result of a friend connection check.
/// </summary>
public delegate void DelFriendConnectCheck(bool _check);
