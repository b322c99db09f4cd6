/*
 * Downloads a file in one BestHTTP request with caching off, then writes the whole response body
 * to LocalPath in the completion callback. Each outcome of the request maps to WorkerState
 * Complete or Failed with an ErrorMsg. The request reference is dropped once the callback has run.
 */
using System;
using System.IO;
using BestHTTP;
using Random = UnityEngine.Random;
using LuaFramework;

/// <summary>
/// 文件下载工作者类
/// </summary>
public class TextureDownloadWorker : DownloadWorker
{
    private bool isFirstFragment = true;

    public TextureDownloadWorker(string urlBase, string urlDetail, string localPath)
        : base(urlBase, urlDetail, localPath)
    {
        // Marks this worker type as one that cannot pause.
        canPause = false;
    }


    /// <summary>
    /// 开始下载
    /// </summary>
    public override void DoDownload()
    {
        try
        {
            this.request = new HTTPRequest(new Uri(this.Url), this.OnDownloadFinish);
            this.request.DisableCache = true; // No cache, with this we avoid that the request create a FileStream under the hood
            this.request.Priority = Priority;
            this.request.Send();
        }
        catch (System.Exception ex)
        {
            // A failure while building or sending the request is recorded as Failed, not thrown.
            ErrorMsg = ex.Message;
            state = WorkerState.Failed;
        }
    }

    /// <summary>
    /// 下载完成回调
    /// </summary>
    /// <param name="req">Req.</param>
    /// <param name="resp">Resp.</param>
    protected override void OnDownloadFinish(HTTPRequest req, HTTPResponse resp)
    {
        try
        {
            switch (req.State)
            {
                case HTTPRequestStates.Finished:
                    if (resp.IsSuccess)
                    {
                        Util.MakeSureDirExist(LocalPath);
                        // resp.Data holds the full body in memory; WriteAllBytes replaces any
                        // existing file at LocalPath.
                        File.WriteAllBytes(LocalPath, resp.Data);
                        state = WorkerState.Complete;
                    }
                    else
                    {
                        // A non-success status keeps the response body text in the error message.
                        ErrorMsg = string.Format("Status Code: {0}-{1} Message: {2}", resp.StatusCode,
                            resp.Message, resp.DataAsText);
                        state = WorkerState.Failed;
                    }
                    break;
                case HTTPRequestStates.Error:
                    // An Error state may come without an exception, hence the fallback text.
                    ErrorMsg = req.Exception != null ? req.Exception.Message : "No Exception";
                    state = WorkerState.Failed;
                    break;
                case HTTPRequestStates.Aborted:
                    ErrorMsg = "Abort";
                    state = WorkerState.Failed;
                    break;

                case HTTPRequestStates.ConnectionTimedOut:
                    ErrorMsg = "ConnectionTimedOut";
                    state = WorkerState.Failed;
                    break;

                case HTTPRequestStates.TimedOut:
                    ErrorMsg = "TimedOut";
                    state = WorkerState.Failed;
                    break;
            }
        }
        catch (System.Exception ex)
        {
            ErrorMsg = ex.Message;
            state = WorkerState.Failed;
        }
        finally
        {
            // Cleared on every outcome, so a later Stop finds no request and skips Abort and
            // Reset.
            request = null;
        }
    }

    public override void OnStop()
    {

    }
}
