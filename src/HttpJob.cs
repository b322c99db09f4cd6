/*
 * Downloads one byte range of a remote file into its own local slice file on a worker thread,
 * resuming from whatever the slice file already holds. Work turns Head and Size into a half-open
 * range and skips bytes already on disk. It then asks the server for the rest with a Range header
 * and appends the body in buffered reads until the stream ends or Abort is called. Success sets
 * done and state Complete; any error is kept in Exception and leaves Maintenance.
 */
using System;
using System.IO;
using System.Net;
using U3D.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Http请求
/// </summary>
public class HttpJob : IJob
{
    bool done;
    int downloadedSize;
    /// <summary>
    /// Divisor for Progress until the response length is known; Work then replaces it with the
    /// bytes requested.
    /// </summary>
    int totalSize = 1000000;
    bool abort;
    HttpWebResponse response;
    Stream remoteStream;

    JobState state;


    /// <summary>
    /// 以断点续传方式下载指定文件
    /// </summary>
    /// <param name="url">下载文件地址</param>
    /// <param name="fromPosition">从文件位置</param>
    /// <param name="length">中断下载大小</param>
    public HttpJob(string url, long fromPosition, long length)
    {
        Url = url;
        // Head is the slice's first byte in the remote file and Size its length, so the slice
        // covers Head up to but not including Head + Size.
        Head = fromPosition;
        Size = length;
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
            if (State == JobState.Waiting)
            {
                return 0;
            }

            if (State == JobState.Complete)
            {
                return 100;
            }


            // Ratio of bytes read in this run to bytes requested, e.g. 250,000 of 1,000,000 reads
            // 25.
            return Mathf.RoundToInt(((float)DownloadedSize / totalSize) * 100);
        }
    }

    public DownloadException Exception { get; private set; }

    public JobState State
    {
        get { return state; }
        set { state = value; }
    }

    public string Url { get; private set; }

    /// <summary>
    /// 本地存储地址
    /// </summary>
    public string LocalPath { get; set; }

    /// <summary>
    /// 起始下载位置
    /// </summary>
    public long Head { get; private set; }

    /// <summary>
    /// 截止下载位置
    /// </summary>
    public long Size { get; private set; }

    /// <summary>
    /// 已下载大小
    /// </summary>
    public int DownloadedSize
    {
        get { return downloadedSize; }
    }

    public int ID { get; set; }

    public void Abort()
    {
        abort = true;
    }

    public void Work()
    {
        DownloadUtil.Log("Http Job [" + Url + " ]Start At: " + System.DateTime.Now.ToString("hh:mm:ss") +
                         " Thread ID:" + System.Threading.Thread.CurrentThread.ManagedThreadId);
        state = JobState.Working;
        Debug.Log(string.Format("Http Job Start work {0}", LocalPath));
        FileStream localWritingStream = null;
        HttpWebRequest httpRequest = null;
        var chunkSize = DownloadConstants.MaxDownloadSliceSize;
        try
        {
            System.Threading.Interlocked.Increment(ref DownloadStats.FileContentRequest);
            var startPosition = (int)Head;
            // Exclusive end: Head 1000 and Size 500 give the bytes 1000 to 1499.
            var endPosition = startPosition + (int)Size;
            if (File.Exists(LocalPath))
            {
                localWritingStream = File.OpenWrite(LocalPath);
                // Bytes left from an earlier run are skipped, e.g. 200 bytes on disk move a start
                // of 1000 to 1200.
                var localStreamIncrement = (int)localWritingStream.Length;
                startPosition += localStreamIncrement;
                // A slice file at least MaxDownloadSliceSize long, or one already reaching the
                // end, counts as finished; returning here still runs the finally block, which sets
                // Complete.
                if (localWritingStream.Length >= chunkSize || startPosition == endPosition)
                {
                    done = true;
                    // Both counters read as one full slice, so DownloadedSize reports a finished
                    // download.
                    totalSize = chunkSize;
                    downloadedSize = chunkSize;
                    DownloadUtil.Log(string.Format("{0} has downloaded!", LocalPath));
                    return;
                }
            }
            else
            {
                // Creates the slice's parent folder first, since File.Create does not create
                // directories.
                DownloadUtil.CreateDirectoryIfNotExsit(LocalPath);
                localWritingStream = File.Create(LocalPath);
                DownloadUtil.Log(string.Format("Start download {0}", LocalPath));
            }

            //开始续传
            httpRequest = (HttpWebRequest)WebRequest.Create(Url);
            // Unlike the size lookup, the connection is kept alive, with a 60-second limit on the
            // response and on each read or write.
            httpRequest.KeepAlive = true;
            httpRequest.ServicePoint.ConnectionLimit = 256;
            httpRequest.ServicePoint.Expect100Continue = false;
            httpRequest.Proxy = null;
            httpRequest.Timeout = 60000;
            httpRequest.ReadWriteTimeout = 60000;
            // HTTP ranges are inclusive, so the last byte asked for is endPosition - 1.
            httpRequest.AddRange(startPosition, endPosition - 1);
            response = (HttpWebResponse)httpRequest.GetResponse();
            // A server that ignores the range answers 200 with the file from its first byte, which is
            // this slice only when the slice is the whole file.
            if (response.StatusCode != HttpStatusCode.PartialContent && (startPosition > 0 || response.ContentLength != Size))
            {
                throw new WebException(string.Format("Range not served: {0}", response.StatusCode));
            }
            // A missing Content-Length makes ContentLength -1; the bytes still wanted for the slice
            // are then read instead.
            totalSize = response.ContentLength < 0 ? endPosition - startPosition : (int)response.ContentLength;
            // Nothing left to fetch, e.g. a server reporting length 0; downloadedSize gets the
            // bytes the range still called for.
            if (totalSize <= 0)
            {
                done = true;
                downloadedSize = endPosition - startPosition;
                DownloadUtil.Log(string.Format("{0} has downloaded! Local:{1} Remote:{2}", LocalPath,
                    localWritingStream.Length, totalSize));
                return;
            }

            // OpenWrite leaves the position at 0, so seeking Length bytes from the current
            // position lands at the end and new data is appended.
            localWritingStream.Seek(localWritingStream.Length, SeekOrigin.Current);
            DownloadUtil.Log(string.Format("Continue download {0} form {1}", LocalPath, localWritingStream.Length));
            // Kept in a field, like response, so the finally block can close whatever was opened
            // before a failure.
            remoteStream = response.GetResponseStream();
            var buffer = new byte[DownloadConstants.DownloadStreamBufferSize];
            var bytesRead = 0;
            DownloadUtil.Log(string.Format("{0} Response content length{1}", LocalPath, totalSize));
            while (!abort)
            {
                // Abort is checked only between reads, so a blocked read ends only through data,
                // end of stream or the read timeout.
                bytesRead = remoteStream.Read(buffer, 0, buffer.Length);
                if (bytesRead <= 0)
                {
                    break;
                }

                downloadedSize += bytesRead;
                localWritingStream.Write(buffer, 0, bytesRead);
                // Flushing every buffer keeps the slice file as long as the bytes received, which
                // is what a later run resumes from.
                localWritingStream.Flush();
            }

            if (!abort)
            {
                DownloadUtil.Log(string.Format("Download {0} complete! Size:{1}", LocalPath, downloadedSize));
                // downloadedSize counts only this run's bytes, against totalSize for the remaining
                // range; a stream that ends short leaves done false.
                done = downloadedSize >= totalSize;
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogException(ex);
            // The exception is logged and kept, not rethrown; done stays false, so the state ends
            // as Maintenance.
            Exception = new DownloadException("HttpJob", ex);
        }
        finally
        {
            //增加及时关闭连接
            if (remoteStream != null)
            {
                // Closed in reverse order of opening: response body, slice file, response, then
                // the request.
                remoteStream.Close();
                remoteStream.Dispose();
                remoteStream = null;
            }

            if (localWritingStream != null)
            {
                localWritingStream.Close();
                localWritingStream.Dispose();
                localWritingStream = null;
            }

            if (response != null)
            {
                response.Close();
                response = null;
            }

            if (httpRequest != null)
            {
                httpRequest.Abort();
                httpRequest = null;
            }

            System.Threading.Interlocked.Decrement(ref DownloadStats.FileContentRequest);
            DownloadUtil.Log("Http Job [" + Url + " ]End At: " + System.DateTime.Now.ToString("hh:mm:ss") +
                             " Thread ID:" + System.Threading.Thread.CurrentThread.ManagedThreadId);
            // Also runs after the early returns above, so every exit sets Complete or Maintenance.
            state = done ? JobState.Complete : JobState.Maintenance;
        }
    }
}
