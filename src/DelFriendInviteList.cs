/// <summary>
/// Parameterless callback raised for the friend invite list.
/// </summary>
public delegate void DelFriendInviteList();
