/// <summary>
/// Failure event with sizes and error; progress is readSize*100/totalSize computed in long, or 0
/// when totalSize is 0, so 512 of 2048 gives 25.
/// </summary>
public class DownloadFailedEventArg : DownloadEventArg {
    public DownloadFailedEventArg(int id, string url, string local, int readSize, int totalSize, DownloadErrorInfo error)
        : base(id, url, local, totalSize == 0 ? 0 : (int)(readSize * 100L / totalSize))
    {
        this.TotalSize = totalSize;
        this.DownloadSize = readSize;
        this.Error = error;
    }
    public int TotalSize { get; protected set; }
    public int DownloadSize { get; protected set; }
    public DownloadErrorInfo Error { get; protected set; }
}
