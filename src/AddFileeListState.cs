/// <summary>
/// Steps of the file list and download flow, from NONE through END, plus ERROR.
/// </summary>
public enum AddFileeListState
{
    NONE,
    FILELIST,
    FILELIST_READY,
    FILEDOWN_POPUP,
    FILEDOWN,
    FILEDOWN_READY,
    END,
    ERROR
}
