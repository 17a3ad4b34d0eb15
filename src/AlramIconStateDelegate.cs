/// <summary>
/// Callback telling an alarm icon whether it should be active.
/// </summary>
public delegate void AlramIconStateDelegate(bool isActive);
