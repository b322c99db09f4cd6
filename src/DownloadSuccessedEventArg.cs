/// <summary>
/// Success event whose progress is fixed at 100, with the total size stored separately.
/// </summary>
public class DownloadSuccessedEventArg : DownloadEventArg
{

    public DownloadSuccessedEventArg(int id, string url, string local, int size):base(id, url, local, 100)
    {
        this.TotalSize = size;
    }

    public int TotalSize { get; protected set; }
}
