/*
 * Looks up a remote file's size on a worker thread and keeps the answers in a process-wide cache.
 * FileSizeRequestJob.Work first checks FileSizeCache. Only on a miss does it send a request and
 * read Content-Length, storing the result for later jobs with the same URL. Errors are caught into
 * Exception rather than thrown, and the final JobState tells callers whether FileSize is usable.
 */
using System.IO;
using System.Net;
using U3D.Threading.Tasks;
using UnityEngine;

/// <summary>
/// 文件大小缓存
/// </summary>
public class FileSizeCache
{
    /// <summary>
    /// Static, so every job shares it; each access locks the dictionary because jobs run on other
    /// threads.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, int> fileSizes =
        new System.Collections.Generic.Dictionary<string, int>();

    public FileSizeCache()
    {
    }

    public static void Save(string path, int size)
    {
        lock (fileSizes)
        {
            // Indexer assignment overwrites an earlier size for the same path instead of throwing.
            fileSizes[path] = size;
        }
    }

    public static bool Get(string path, out int size)
    {
        lock (fileSizes)
        {
            return fileSizes.TryGetValue(path, out size);
        }
    }
}

/// <summary>
/// 文件大小请求任务
/// 每次调用应该生成新的任务，做完了任务就销毁
/// </summary>
public class FileSizeRequestJob : IJob
{
    private string target;
    private bool done;
    private bool abort;
    private JobState state;


    /// <summary>
    /// 初始化文件大小请求任务
    /// </summary>
    /// <param name="url">目标文件地址</param>
    public FileSizeRequestJob(string url)
    {
        target = url;
        state = JobState.Waiting;
    }

    public bool HasDone
    {
        get { return done; }
    }

    public int Priority { get; set; }

    public int Progress
    {
        get
        {
            // Reports only 0 or 100, since a size lookup has no partial progress.
            if (State == JobState.Complete)
            {
                return 100;
            }
            return 0;
        }
    }

    public DownloadException Exception { get; private set; }

    public JobState State
    {
        get { return state; }
        set { state = value; }
    }


    public int ID { get; set; }

    public int FileSize { get; protected set; }

    public void Work()
    {
        DownloadUtil.Log("FileSize Job [" + target + " ]Start At: " + System.DateTime.Now.ToString("hh:mm:ss") +
                         " Thread ID:" + System.Threading.Thread.CurrentThread.ManagedThreadId);
        HttpWebRequest httpWebRequest = null;
        HttpWebResponse response = null;
        try
        {
            // Counts jobs in flight in the shared stats; the finally block undoes it on every
            // exit.
            System.Threading.Interlocked.Increment(ref DownloadStats.FileSizeRequest);
            state = JobState.Working;
            var fileSize = 0;
            if (FileSizeCache.Get(target, out fileSize))
            {
                FileSize = fileSize;
            }
            else
            {
                httpWebRequest = (HttpWebRequest)WebRequest.Create(target);
                // Settings are applied per request: no keep-alive, no proxy lookup and no Expect:
                // 100-continue handshake.
                httpWebRequest.ServicePoint.ConnectionLimit = 256;
                httpWebRequest.KeepAlive = false;
                httpWebRequest.Proxy = null;
                httpWebRequest.ServicePoint.Expect100Continue = false;
                response = httpWebRequest.GetResponse() as HttpWebResponse;
                // ContentLength is -1 when the response carries no Content-Length header, and that
                // -1 is cached like any real size.
                FileSize = (int)response.ContentLength;
                FileSizeCache.Save(target, FileSize);
                DownloadUtil.Log("FileSizeRequestJob Get Size: " + FileSize + " ID:" + ID);
            }
            // Set only after a size was obtained; an exception skips it.
            done = true;
        }
        catch (System.Exception ex)
        {
            // The error is kept for the caller, and the state ends as Maintenance below.
            Exception = new DownloadException("FileSizeRequestJob", ex);
        }
        finally
        {
            if (response != null)
                response.Close();
            // Aborting after Close releases the connection whether or not a response arrived.
            if (httpWebRequest != null)
                httpWebRequest.Abort();
            System.Threading.Interlocked.Decrement(ref DownloadStats.FileSizeRequest);
            DownloadUtil.Log("FileSize Job [" + target + " ]End At: " + System.DateTime.Now.ToString("hh:mm:ss") +
                             " Thread ID:" + System.Threading.Thread.CurrentThread.ManagedThreadId);

            // Complete marks success; every failure leaves Maintenance, which JobPipeline.Update
            // neither restarts nor removes.
            state = done ? JobState.Complete : JobState.Maintenance;
        }
    }


    /// <summary>
    /// 终止信号开关
    /// 线程执行的安全措施，无副作用
    /// </summary>
    public void Abort()
    {
        abort = true;
    }
}
