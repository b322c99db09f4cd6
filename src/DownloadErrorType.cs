/// <summary>
/// Kind of a download error.
/// </summary>
public enum DownloadErrorType
{
    Other,
    Net
}
