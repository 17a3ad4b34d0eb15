/// <summary>
/// Parameterless callback invoked when a network receive is handled.
/// </summary>
public delegate void DelNetReceiveCall();
