/// <summary>
/// Base for progress, success and failure event args; it holds worker ID, URL, local path and
/// percent progress, set by derived constructors.
/// </summary>
public abstract class DownloadEventArg
{
    public bool CanCrossScenes = false;
    public DownloadEventArg(int id, string url, string local, int progress)
    {
        WorkerID = id;
        Url = url;
        LocalPath = local;
        Progress = progress;
    }
   
    public string Url { get; protected set; }

    public string LocalPath { get; protected set; }

    public int Progress { get; protected set; }

    public int WorkerID { get; protected set; }
}
