/// <summary>
/// Plain copy of a worker's or snapshot's state, filled by DownloadCore.QueryDownloadState.
/// </summary>
public class DownloadQueryResult {
    public string Url;
    public string LocalPath;
    public int WorkID;
    public int Progress;
    public int Priority;
    public WorkerState State;
    public string Error;
}
