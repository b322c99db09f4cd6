/*
 * Unity singleton that owns one DownloadCore and forwards the public download, query, pause,
 * resume, stop and focus calls to it. GameSetup sets BestHTTP's per-server connection limit to 6
 * and builds and starts the core with 5 running slots. Every Unity Update then drives the core
 * with current reachability, and OnDestroy stops it. When a DownloadDebugger is assigned, Download
 * registers the URL with it and wraps the success and fail handlers so it sees every result. The
 * forwarding calls need GameSetup to have created the core.
 */
using MyGame;
using MyGame.GameObjects.Components;
using System;
using UnityEngine;

public class DownloadManager : Singleton<DownloadManager> {
    private DownloadCore core;
    public DownloadDebugger debugger = null;

    // Main thread called 
    // urlBase: eg: the server address ending with the platform folder
    // urlDetail: eg: /assets/theme_account_105_104/platform_env  
    public DownloadWorker Download(string urlBase, string urlDetail, string localPath, int priority = 0, Action<DownloadProgressChangedEventArg> onUpdate = null, Action<DownloadSuccessedEventArg> onSuccess = null, Action<DownloadFailedEventArg> onFail = null) {
        // The caller's handlers are used unchanged unless a debugger is set.
        Action<DownloadSuccessedEventArg> successHandler = onSuccess;
        Action<DownloadFailedEventArg> failHandler = onFail;
        // When a debugger is attached, the user callbacks, where given, are called before the
        // debugger is told the result.
        if (debugger)
        {
            debugger.AddDownload(DownloadUtil.BuildFullUrl(urlBase, urlDetail));
            successHandler = arg =>
            {
                if (onSuccess != null) onSuccess(arg);
                debugger.OnDownloadSuccess(arg);
            };
            failHandler = arg =>
            {
                if (onFail != null) onFail(arg);
                debugger.OnDownloadFail(arg);
            };
        }
        // onUpdate passes through unwrapped; the debugger reads progress by querying state
        // instead.
        return core.Download(urlBase, urlDetail, localPath, priority, onUpdate, successHandler,  failHandler);
    }

    // If file is  dowwning, add callback to the worker.
    // Main thread invoke call
    public bool RepalceCallBackOfDownload(string url, Action<DownloadProgressChangedEventArg> onUpdate = null, Action<DownloadSuccessedEventArg> onSuccess = null, Action<DownloadFailedEventArg> onFail = null) {
        return core.RepalceCallBackOfDownload(url, onUpdate, onSuccess, onFail);
    }

    // Main thread called 
    public bool QueryDownloadState(string url, out DownloadQueryResult result) {
        return core.QueryDownloadState(url, out result);
    }

    protected override void GameSetup() {
        try {
            BestHTTP.HTTPManager.MaxConnectionPerServer = 6;
            // Reserve one thread to other http util.
            this.core = new DownloadCore(BestHTTP.HTTPManager.MaxConnectionPerServer - 1);
            this.core.Start();
        }
        catch(Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void PauseDownload(string url) {
        this.core.PauseWorker(url);
    }
    public void ResumeDownload(string url) {
        this.core.ResumeWorker(url);
    }
    public void StopDownload(string url) {
        this.core.StopWorker(url);
    }

    public void StartImmediately(string urlBase, string urlDetail)
    {
        this.core.FocusWorker(urlBase, urlDetail);
    }

    public void ShowOrHideDebuggerGUI() 
    {
        if (this.debugger)
        {
            this.debugger.showGUI = !this.debugger.showGUI;
        }
    }

    private void Update() {
        // Any reachability other than NotReachable counts as reachable, Wi-Fi or carrier data
        // alike.
        this.core.Update(Application.internetReachability != NetworkReachability.NotReachable);
    }

    private void OnDestroy() {
        if(this.core != null) {
            // Cleared after stopping, so a second OnDestroy does nothing.
            this.core.Stop();
            this.core = null;
        }
    }
}
