/// <summary>
/// Parameterless callback raised when socket data is received.
/// </summary>
public delegate void DelSocketRecv();
