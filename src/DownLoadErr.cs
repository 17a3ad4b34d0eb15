/// <summary>
/// Parameterless callback raised when a download error occurs.
/// </summary>
public delegate void DownLoadErr();
