/// <summary>
/// Callback receiving a long file size for the download popup.
/// </summary>
public delegate void DownLoadPopup(long fileSize);
