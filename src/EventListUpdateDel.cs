/// <summary>
/// Parameterless callback raised when the event list must update.
/// </summary>
public delegate void EventListUpdateDel();
