using System;

/// <summary>
/// What a paused worker keeps, so that it can be rebuilt on resume. The default value (no Url)
/// means "no snapshot".
/// </summary>
public struct WorkerPauseSnapShot
{
    public int ID;
    public int Size;
    public string UrlBase;
    public string UrlDetail;
    public int DownloadSize;
    public int Progress;
    public string Url;
    public string LocalPath;
    public int Priority;
    public int RetryCnt;
    public Action<DownloadSuccessedEventArg> SuccessHanlder;
    public Action<DownloadFailedEventArg> FailHandler;
    public Action<DownloadProgressChangedEventArg> UpdateHandler;
}
