/// <summary>
/// Progress event that carries bytes read and total size alongside a percent supplied by the caller
/// rather than computed here.
/// </summary>
public class DownloadProgressChangedEventArg : DownloadEventArg
{
    public DownloadProgressChangedEventArg(int id, string url, string local, int progress, int readSize, int totalSize) : base(id, url, local, progress)
    {
        this.TotalSize = totalSize;
        this.DownloadSize = readSize;
    }
    
    public int TotalSize { get; protected set; }
    
    public int DownloadSize { get; protected set; }

}
