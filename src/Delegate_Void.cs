/// <summary>
/// General callback with no arguments and no return value.
/// </summary>
public delegate void Delegate_Void();
