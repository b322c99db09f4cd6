/*
 * Base for one file download. The constructor fixes Url, LocalPath and Md5 and starts the worker
 * as Waiting. DoDownload then sends a BestHTTP request whose completion lands in the subclass's
 * OnDownloadFinish. Pause, Stop and Reset drive the WorkerState. Progress is a percentage of
 * DownloadedSize against size, and InvokeProgressCallbackIfPossible reports it to UpdateHandler
 * only in steps of at least DownloadConstants.DownloadUpdateHandlerInvokeInterval.
 */
using System;
using BestHTTP;

/// <summary>
/// 文件下载工作者类
/// </summary>
public abstract class DownloadWorker
{
    #region "protected attribute"
    /// <summary>
    /// Starts at Int32.MaxValue, which keeps Progress near 0 while this default holds.
    /// </summary>
    protected int size = Int32.MaxValue;
    /// <summary>
    /// Progress value last sent to UpdateHandler; the throttle in InvokeProgressCallbackIfPossible
    /// measures from it.
    /// </summary>
    private int lastUpdateHandlerInvokeProgress;
    protected WorkerState state;
    public int RetryCnt;
    public bool canPause;
    protected HTTPRequest request;
    #endregion

    public Action<DownloadSuccessedEventArg> SuccessHanlder;
    public Action<DownloadFailedEventArg> FailHandler;
    public Action<DownloadProgressChangedEventArg> UpdateHandler;

    public DownloadWorker(string urlBase, string urlDetail, string localPath)
    {
        this.UrlBase = urlBase;
        this.UrlDetail = urlDetail;
        this.Url = urlBase + urlDetail;
        this.LocalPath = localPath;
        // Derived from urlDetail alone through DownloadUtil.MD5FilePath, not from the full Url.
        this.Md5 = DownloadUtil.MD5FilePath(urlDetail);
        this.state = WorkerState.Waiting;
    }

    #region 属性

    public int ID { get; set; }

    /// <summary>
    /// worker完成地址
    /// </summary>
    public string Url { get; set; }

    /// <summary>
    /// 本地保存路径
    /// </summary>
    public string LocalPath { get; set; }

    /// <summary>
    /// md5值
    /// </summary>
    public string Md5 { protected set; get; }

    public int Priority { get; set; }

    /// <summary>
    /// 下载进度
    /// </summary>
    public int Progress
    {
        get
        {
            if (size == 0)
            {
                UnityEngine.Debug.Log(Url + " size is zero");
                return 0;
            }
            // The 100L makes the product long, so e.g. 30,000,000 bytes times 100 does not
            // overflow int; 5000 of 20000 gives 25.
            return (int)(DownloadedSize * 100L / size);
        }
    }

    public string UrlBase { get; set; }

    public string UrlDetail { get; set; }

    /// <summary>
    /// 下载失败时，错误信息
    /// </summary>
    public string ErrorMsg { protected set; get; }

    public WorkerState State { get { return state; } }

    public int Size
    {
        get { return size; }
    }
    public int DownloadedSize { get; set; }

    #endregion

    #region "public function"

    /// <summary>
    /// 暂停调用
    /// </summary>
    public void Pause()
    {
        // Only flags the state; an in-flight request keeps running.
        this.state = WorkerState.Paused;
    }

    /// <summary>
    /// 停止下载
    /// </summary>
    public void Stop()
    {
        if (request != null)
        {
            request.Abort();
            // Reset sets Waiting, which the Abort assignment below then overrides, so OnStop runs
            // after the request is gone.
            Reset();
        }
        this.OnStop();
        this.state = WorkerState.Abort;
    }

    /// <summary>
    /// 开始下载
    /// </summary>
    public virtual void DoDownload()
    {
        this.request = new HTTPRequest(new Uri(Url), OnDownloadFinish);
        this.request.Send();
    }

    /// <summary>
    /// 此函数会回调UIHangler
    /// </summary>
    public void InvokeProgressCallbackIfPossible()
    {
        var progress = Progress;
        // Fires only once progress has risen by the interval since the last report, e.g. from 20
        // it needs 25 with an interval of 5; it never fires without a handler.
        if (progress - lastUpdateHandlerInvokeProgress >= DownloadConstants.DownloadUpdateHandlerInvokeInterval && UpdateHandler != null)
        {
            this.UpdateHandler.Invoke(new DownloadProgressChangedEventArg(ID, this.Url, this.LocalPath, progress, DownloadedSize, this.Size));
            lastUpdateHandlerInvokeProgress = progress;
        }
    }

    public void Reset()
    {
        // Dereferences request without a check, so Reset may only be called while a request
        // exists, as Stop ensures.
        this.request.Dispose();
        this.request = null;
        // Clears the retry count as well, so a reset worker starts its retries afresh.
        this.RetryCnt = 0;
        this.state = WorkerState.Waiting;
    }
    #endregion

    /// <summary>
    /// 停止请求回调
    /// </summary>
    public abstract void OnStop();

    /// <summary>
    /// 下载完成回调
    /// </summary>
    /// <param name="req">Req.</param>
    /// <param name="resp">Resp.</param>
    protected abstract void OnDownloadFinish(HTTPRequest req, HTTPResponse resp);
}
