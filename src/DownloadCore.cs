/*
 * Schedules file downloads as DownloadWorker objects that move between lists: waiting (sorted by
 * priority), running (capped at maxRunningWorkerCnt), retrying, pausing and duplicate, plus pause
 * snapshots that stand in for stopped workers. Callers queue work through Download and steer it
 * with pause, resume, stop and focus calls. A periodic Update call then does the rest while the
 * network is reachable: it promotes duplicates, polls running workers and fires their callbacks,
 * requeues failures as new workers, starts waiting workers in free slots and sweeps paused
 * workers. Download keeps one worker per URL across the waiting and running lists; later requests
 * for that URL wait as duplicates and get the first worker's final result. Resuming or retrying
 * never restarts a worker object: it builds a new one through Download and copies the old ID onto
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DownloadCore
{
    /// <summary>
    /// Set when FocusWorker stops other workers. While it is set, Update calls
    /// ResumeAllPausedDownloads as soon as the running list is empty, and that call clears it.
    /// </summary>
    private bool hasPausedAllBySuperDownload;
    /// <summary>
    /// StartDownloadIfAnyThreadIsAvailable only fills the gap between this cap and the current
    /// running count.
    /// </summary>
    private int maxRunningWorkerCnt;
    /// <summary>
    /// Pause records from both PauseWorker and FocusWorker; QueryDownloadState reports them as
    /// Paused, and the resume paths rebuild workers from them.
    /// </summary>
    private List<WorkerPauseSnapShot> pausingSnapshots = new List<WorkerPauseSnapShot>(8);
    /// <summary>
    /// Kept in ascending Priority order by AddWorkerToWaitingQueue; workers are started from the
    /// tail, so the highest priority starts first.
    /// </summary>
    private List<DownloadWorker> waitingWorkersQueue = new List<DownloadWorker>(8);
    private List<DownloadWorker> runningWorkersQueue = new List<DownloadWorker>(8);
    /// <summary>
    /// Failed workers that may still retry; RetryWorkersInRetryingQueue empties it on each
    /// reachable Update.
    /// </summary>
    private List<DownloadWorker> retryingWorkersQueue = new List<DownloadWorker>(8);
    /// <summary>
    /// Workers stopped by PauseWorker(url); they stay here only until the next sweep in
    /// RemoveCompletelyAbortedWorkerInPausedQueue.
    /// </summary>
    private List<DownloadWorker> pausingWorkersQueue = new List<DownloadWorker>(8);
    /// <summary>
    /// Requests for a URL that was already waiting or running; their handlers fire with that
    /// worker's final result instead of a second download.
    /// </summary>
    private List<DownloadWorker> duplicateWorkersQueue = new List<DownloadWorker>(8);
    /// <summary>
    /// URLs resumed while their worker was still in the pausing list; the sweep resumes them from
    /// their snapshots.
    /// </summary>
    private List<string> waitingForResumeQueue = new List<string>(8);
    /// <summary>
    /// IDs start at 1 and advance on every Download call, even when a retry or resume then
    /// overwrites the new ID with the old one.
    /// </summary>
    private int workerIDGenerator = 1;
    /// <summary>
    /// Reachability seen by the previous Update; failure handling reads it before this call's value
    /// is stored. Starts as true.
    /// </summary>
    private bool netReachableLastFrame = true;

    /// <summary>
    /// Scratch list shared by several methods; each clears it first, and none calls another of its
    /// users while iterating it, so the uses never overlap.
    /// </summary>
    private List<DownloadWorker> tempWorkerContainer = new List<DownloadWorker>();
    private List<DownloadWorker> sameWorkers = new List<DownloadWorker>();
    private List<string> abortedTask = new List<string>(8);

    // Main threaed invoke
    public DownloadCore(int maxThread)
    {
        maxRunningWorkerCnt = maxThread;
    }

    // Main thread invoke
    public DownloadWorker Download(string urlBase, string urlDetail, string localPath, int priority = 0, Action<DownloadProgressChangedEventArg> onUpdate = null, Action<DownloadSuccessedEventArg> onSuccess = null, Action<DownloadFailedEventArg> onFail = null)
    {
        try
        {
            DownloadWorker newWorker = DownloadUtil.CreateDownloadWorker(urlBase, urlDetail, localPath);
            newWorker.ID = this.workerIDGenerator++;
            newWorker.Priority = priority;
            newWorker.UpdateHandler = onUpdate;
            newWorker.SuccessHanlder = onSuccess;
            newWorker.FailHandler = onFail;
            // Each new worker gets the full retry budget; the retry path lowers it after this
            // returns, and resumed workers start fresh.
            newWorker.RetryCnt = DownloadConstants.DefaultMaxRetryCnt;
            DownloadUtil.Log(string.Format("Add worker {0}  url:{1} to local:{2}", newWorker.ID, newWorker.Url, localPath));

            // Due to HttpRange may be not supported by source server,  we cann't  accept two worker download the same file
            if (!this.ExsitDownload(newWorker.Url))
            {
                this.AddWorkerToWaitingQueue(newWorker);
            }
            else
            {
                // Gets no download of its own; DownloadDuplicateWorker promotes it only once no
                // other worker for the URL remains.
                this.AddWorkerToDuplicateQueue(newWorker);
            }

            return newWorker;
        }
        catch (Exception e)
        {
            // Any exception thrown while building or queuing is logged, and null is returned
            // instead of a worker.
            Debug.LogException(e);
            return null;
        }
    }

    // If file is  dowwning, add callback to the worker.
    // Main thread invoke call
    public bool RepalceCallBackOfDownload(string url, Action<DownloadProgressChangedEventArg> onUpdate = null, Action<DownloadSuccessedEventArg> onSuccess = null, Action<DownloadFailedEventArg> onFail = null)
    {
        // Only waiting and running workers are found, so duplicates, snapshots and retrying
        // workers keep their old handlers; a null argument clears that handler.
        DownloadWorker worker = this.GetDownload(url);
        if (worker != null)
        {
            worker.UpdateHandler = onUpdate;
            worker.SuccessHanlder = onSuccess;
            worker.FailHandler = onFail;
            return true;
        }
        return false;
    }

    // Main thread invoke 
    public bool QueryDownloadState(string url, out DownloadQueryResult result)
    {
        // A live worker takes precedence over a snapshot for the same URL.
        DownloadWorker worker = this.GetDownload(url);
        var pausing = false;
        if (worker != null)
        {
            result = new DownloadQueryResult();
            result.Url = worker.Url;
            result.LocalPath = worker.LocalPath;
            result.WorkID = worker.ID;
            result.Progress = worker.Progress;
            result.State = worker.State;
            result.Priority = worker.Priority;
        }
        else
        {
            // A snapshot counts as found only when its Url is non-empty.
            WorkerPauseSnapShot snapShot = pausingSnapshots.Find((shot) => { return shot.Url == url; });
            if (!string.IsNullOrEmpty(snapShot.Url))
            {
                pausing = true;
                result = new DownloadQueryResult();
                result.Url = snapShot.Url;
                result.LocalPath = snapShot.LocalPath;
                result.WorkID = snapShot.ID;
                result.Progress = snapShot.Progress;
                result.State = WorkerState.Paused;
                result.Priority = snapShot.Priority;
            }
            else
            {
                result = null;
            }
        }
        // True when either a live worker or a snapshot was found; otherwise result is null.
        return worker != null || pausing;
    }

    // Main thread invoke 
    public bool ExsitDownload(string url)
    {
        return this.GetDownload(url) != null;
    }

    // Main thread invke
    public DownloadWorker GetDownload(string url)
    {
        // The waiting list is searched before the running one. Duplicate, retrying and pausing
        // lists are not searched, so ExsitDownload and Download's duplicate check see only these
        // two.
        DownloadWorker worker = waitingWorkersQueue.Find((w) => { return w.Url == url; });
        if (worker != null)
        {
            return worker;
        }

        return runningWorkersQueue.Find((w) => { return w.Url == url; });
    }

    // Background thread invoke 
    public void Start()
    {
        try
        {
            DownloadUtil.CreateTempDownloadDirectory();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    // Background Thread invoke 
    public void Update(bool networkReachable)
    {
        try
        {
            // While unreachable, nothing is polled, retried or started; only the reachability flag
            // is updated.
            if (networkReachable)
            {
                // Order matters: failures found by UpdateRunningWorker are requeued by the retry
                // step before free slots are filled, so a retry can start within the same call.
                this.DownloadDuplicateWorker();
                this.UpdateRunningWorker();
                this.RetryWorkersInRetryingQueue();
                this.StartDownloadIfAnyThreadIsAvailable();
                // Workers resumed by this sweep, or by the auto-resume below, reach the waiting
                // list after slots were filled, so they start on a later call.
                this.RemoveCompletelyAbortedWorkerInPausedQueue();

                // Auto Resume all downloads if focus download is done
                if (this.runningWorkersQueue.Count == 0 && hasPausedAllBySuperDownload)
                {
                    ResumeAllPausedDownloads();
                }
            }
            // Stored after processing, so the failure checks in this call saw the previous call's
            // value.
            this.netReachableLastFrame = networkReachable;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void ResumeAllPausedDownloads()
    {
        if (pausingSnapshots.Count > 0)
        {
            // Every snapshot is resumed, including those made by PauseWorker(url), not only the
            // ones FocusWorker created.
            foreach (var snapShot in pausingSnapshots)
            {
                if (!string.IsNullOrEmpty(snapShot.Url))
                {
                    var progressWhenPaused = snapShot.Progress;
                    // Due to priority reason, the resume worker may not be the running worker immediatly
                    // This make an issue that sometimes updateCallback may return the progress that is bigger 
                    // than pausing's one.
                    // A filter to remove all usless callback
                    var worker = Download(
                        snapShot.UrlBase,
                        snapShot.UrlDetail,
                        snapShot.LocalPath,
                        snapShot.Priority,
                        (arg) =>
                        {
                            // Example: paused at 40, an update reporting 35 or 40 is dropped, and
                            // one reporting 41 is forwarded.
                            if (arg.Progress > progressWhenPaused && snapShot.UpdateHandler != null)
                            {
                                snapShot.UpdateHandler(arg);
                            }
                        },
                        snapShot.SuccessHanlder,
                        snapShot.FailHandler
                    );
                    // Maintain the same old worker id
                    worker.ID = snapShot.ID;
                }
            }
            // Cleared after the loop, because the list is being enumerated inside it.
            this.pausingSnapshots.Clear();
            hasPausedAllBySuperDownload = false;
        }
    }

    // Background thread invoking
    public void Stop()
    {
        try
        {
            // Only running workers are told to stop; the other lists are simply emptied.
            foreach (var worker in runningWorkersQueue)
            {
                worker.Stop();
            }
            this.pausingSnapshots.Clear();
            this.waitingWorkersQueue.Clear();
            this.runningWorkersQueue.Clear();
            this.duplicateWorkersQueue.Clear();
            this.waitingForResumeQueue.Clear();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void StopWorker(string url)
    {
        try
        {
            // One URL can sit in several lists at once, for example running plus duplicates, so
            // each list is cleaned.
            this.waitingWorkersQueue.RemoveAll((w) => { return w.Url == url; });
            var worker = this.runningWorkersQueue.Find((w) => { return w.Url == url; });
            if (worker != null)
            {
                worker.Stop();
                this.runningWorkersQueue.Remove(worker);
            }
            this.duplicateWorkersQueue.RemoveAll((w) => { return w.Url == url; });
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void PauseWorker(string url)
    {
        try
        {
            // Only a running worker can be paused; waiting or duplicate entries for the URL are
            // left alone.
            DownloadWorker w = this.runningWorkersQueue.Find((worker) => { return worker.Url == url; });
            if (w != null)
            {
                // Stops the worker, parks it in the pausing list and records a snapshot; removal
                // from the running list happens on the next line.
                PauseWorker(w);
                this.runningWorkersQueue.Remove(w);
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    // Not callback should be attached
    public void ResumeWorker(string url)
    {
        try
        {
            DownloadWorker worker = this.pausingWorkersQueue.Find((w) => { return w.Url == url; });
            if (worker != null)
            {
                // For a downloading which has not been stopped,
                // we need add to waiting queue after thread has been aborted.
                if (!this.waitingForResumeQueue.Contains(url))
                {
                    // The sweep empties the pausing list before it replays these URLs, so the
                    // replayed ResumeWorker call takes the snapshot branch. The Contains check
                    // keeps each URL queued only once.
                    this.waitingForResumeQueue.Add(url);
                }
            }
            else
            {
                // For a already stopped worker, we can resume downloadding directly.
                ResumeDownloadFromSnapShot(url);
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
    private void ResumeDownloadFromSnapShot(string url)
    {
        WorkerPauseSnapShot snapShot = pausingSnapshots.Find((ss) => { return ss.Url == url; });
        if (!string.IsNullOrEmpty(snapShot.Url))
        {
            // The snapshot is removed before Download, so a second resume of the same URL finds
            // nothing and does nothing.
            pausingSnapshots.Remove(snapShot);
            // Due to priority reason, the resume worker may not be the running worker immediatly
            // This make an issue that sometimes updateCallback may return the progress that is bigger 
            // than pausing's one.
            // A filter to remove all usless callback
            var progressWhenPaused = snapShot.Progress;
            // Goes through Download, so if the URL was requested again in the meantime, this
            // worker lands in the duplicate list.
            var worker = Download(
                snapShot.UrlBase,
                snapShot.UrlDetail,
                snapShot.LocalPath,
                snapShot.Priority,
                (arg) =>
                {
                    if (arg.Progress > progressWhenPaused && snapShot.UpdateHandler != null)
                    {
                        snapShot.UpdateHandler(arg);
                    }
                },
                    snapShot.SuccessHanlder,
                    snapShot.FailHandler
                );
            // Maintain the same old worker id
            worker.ID = snapShot.ID;
        }
    }
    // Main thread
    public void FocusWorker(string urlBase, string urlDetail)
    {
        try
        {
            string url = DownloadUtil.BuildFullUrl(urlBase, urlDetail);
            // Only a waiting or running target is focused; otherwise nothing changes.
            DownloadWorker targetWorker = this.GetDownload(url);
            if (targetWorker != null)
            {
                // No priority compares greater than int.MaxValue, so reinsertion appends the
                // target at the tail of the waiting list, the end that starts first.
                targetWorker.Priority = int.MaxValue;
                // Remove returns true only for a waiting target; a running target keeps its slot.
                if (this.waitingWorkersQueue.Remove(targetWorker)) this.AddWorkerToWaitingQueue(targetWorker);
                // Pause all;
                foreach (var worker in this.runningWorkersQueue)
                {
                    // Workers with canPause false keep running and stay in the running queue.
                    if (worker != targetWorker && worker.canPause)
                    {
                        // A worker paused here gets only a snapshot and no pausing-list entry, so
                        // it comes back through ResumeAllPausedDownloads or ResumeWorker(url).
                        worker.Stop();
                        hasPausedAllBySuperDownload = true;
                        WorkerPauseSnapShot snapShot = DownloadUtil.WorkerToSnapShot(worker);
                        this.pausingSnapshots.Add(snapShot);
                    }
                }
                // Paused workers leave the running queue, so their slots are free for the target
                // worker.
                this.runningWorkersQueue.RemoveAll((w) => { return w != targetWorker && w.canPause; });
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    private void PauseWorker(DownloadWorker worker)
    {
        try
        {
            if (worker != null)
            {
                worker.Stop();
                if (!this.pausingWorkersQueue.Contains(worker))
                {
                    this.pausingWorkersQueue.Add(worker);
                }
                this.pausingSnapshots.Add(DownloadUtil.WorkerToSnapShot(worker));
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    private void UpdateRunningWorker()
    {
        // Each worker is polled once: progress callbacks first, then a success fires at once, and
        // a failure either ends the download or goes to the retrying list.
        foreach (DownloadWorker runningWorker in this.runningWorkersQueue)
        {
            runningWorker.InvokeProgressCallbackIfPossible();
            if (runningWorker.State == WorkerState.Complete)
            {
                TriggerDownloadSuccessEvent(runningWorker);
            }
            else if (runningWorker.State == WorkerState.Failed)
            {
                // A failure is final only with no retries left and the network up on the previous
                // call. For example, RetryCnt 0 after an unreachable call is still sent to retry.
                if (runningWorker.RetryCnt < 1 && IsLastFrameNetReachable())
                {
                    TriggerDownloadFailEvent(runningWorker);
                }
                else
                {
                    this.retryingWorkersQueue.Add(runningWorker);
                }
            }
        }
        // Finished, failed and aborted workers are removed in a second pass because the loop above
        // enumerates this list; aborted ones get no callback.
        this.tempWorkerContainer.Clear();
        foreach (var worker in this.runningWorkersQueue)
        {
            var state = worker.State;
            if (state == WorkerState.Abort || state == WorkerState.Complete || state == WorkerState.Failed)
            {
                this.tempWorkerContainer.Add(worker);
            }
        }
        foreach (DownloadWorker worker in this.tempWorkerContainer)
        {
            this.runningWorkersQueue.Remove(worker);
        }
    }

    private void RetryWorkersInRetryingQueue()
    {
        this.tempWorkerContainer.Clear();
        foreach (DownloadWorker worker in this.retryingWorkersQueue)
        {
            UnityEngine.Debug.Log(string.Format("{0} download failed {1} times, add to retry queue", worker.Url, 4 - worker.RetryCnt));
            // The failed worker already left the running list in UpdateRunningWorker, so Download
            // queues a fresh worker that inherits its handlers and priority.
            DownloadWorker newWorker = this.Download(
                worker.UrlBase,
                worker.UrlDetail,
                worker.LocalPath,
                worker.Priority,
                worker.UpdateHandler,
                worker.SuccessHanlder,
                worker.FailHandler
            );
            // The budget shrinks by one per retry, for example 3 becomes 2, and the old ID is
            // kept.
            newWorker.RetryCnt = worker.RetryCnt - 1;
            newWorker.ID = worker.ID;
            this.tempWorkerContainer.Add(worker);
        }

        // Remove all this woker after loop
        foreach (DownloadWorker removed in this.tempWorkerContainer)
        {
            this.retryingWorkersQueue.Remove(removed);
        }
    }

    // Sort item with DownloadWorker.Priority
    private void AddWorkerToWaitingQueue(DownloadWorker worker)
    {
        // The worker is inserted before the first strictly higher priority, so the list stays
        // ascending and sits after existing equals. Example: [0, 0, 5] plus a 0 gives [0, 0, new
        // 0, 5].
        var position = this.waitingWorkersQueue.Count;
        for (int i = 0; i < this.waitingWorkersQueue.Count; i++)
        {
            if (worker.Priority < this.waitingWorkersQueue[i].Priority)
            {
                position = i;
                break;
            }
        }
        this.waitingWorkersQueue.Insert(position, worker);
    }

    // Why not duplicate worker append to  waiting queue?. 
    // This method: download callback could be added, job is harmless.
    // waiting queue: download callback could be added, and job may be redundant 
    private void AddWorkerToDuplicateQueue(DownloadWorker worker)
    {
        this.duplicateWorkersQueue.Add(worker);
    }

    private void StartDownloadIfAnyThreadIsAvailable()
    {
        if (this.waitingWorkersQueue.Count > 0)
        {
            // Starts at most the cap minus the running count; for example, a cap of 5 with 3
            // running starts up to 2.
            for (int i = this.runningWorkersQueue.Count; i < this.maxRunningWorkerCnt; ++i)
            {
                if (this.waitingWorkersQueue.Count == 0)
                {
                    break;
                }
                // else remove tail and append it to running queue
                int last = this.waitingWorkersQueue.Count - 1;
                // Taking the tail picks the highest priority; among equal priorities, the most
                // recently queued worker starts first.
                DownloadWorker worker = this.waitingWorkersQueue[last];
                this.waitingWorkersQueue.RemoveAt(last);

                this.runningWorkersQueue.Add(worker);

                worker.DoDownload();
            }
        }
    }

    /// <summary>
    /// UpdateRunningWorker calls this only when RetryCnt is below 1, so there the else branch runs;
    /// the first branch decrements counts instead of calling the main handler.
    /// </summary>
    private void TriggerDownloadFailEvent(DownloadWorker worker)
    {
        if (worker.RetryCnt > 0)  // Has prop but still retry as far as you can to do.
        {
            bool netReachable = IsLastFrameNetReachable();
            if (netReachable)
            {
                worker.RetryCnt--;
            }
            // Duplicates with retries left lose one only if the network was up; those with none
            // get their fail handler. Either way, every duplicate for the URL leaves the duplicate
            // list.
            this.TriggerSameDownloadEventWithDuplicateWorkers(worker, (w) =>
            {
                if (w.RetryCnt > 0)
                {
                    if (netReachable)
                    {
                        w.RetryCnt--;
                    }
                }
                else
                {
                    // Duplicate args carry their own ID and URL, but the main worker's sizes and
                    // error.
                    DownloadFailedEventArg arg = new DownloadFailedEventArg(
                          w.ID,
                          w.Url,
                          w.LocalPath,
                          worker.DownloadedSize,
                          worker.Size,
                          DownloadUtil.ExceptionToError(worker.ErrorMsg)
                      );
                    if (w.FailHandler != null) w.FailHandler(arg);
                }
            });
        }
        else
        {
            // Failed even after retrying
            // Invoke download fail callback;
            DownloadFailedEventArg arg = new DownloadFailedEventArg(
                worker.ID,
                worker.Url,
                worker.LocalPath,
                worker.DownloadedSize,
                worker.Size,
                DownloadUtil.ExceptionToError(worker.ErrorMsg)
            );
            if (worker.FailHandler != null) worker.FailHandler(arg);
            // Invoke dumplicate workers callback
            this.TriggerSameDownloadEventWithDuplicateWorkers(worker, (w) =>
            {
                DownloadFailedEventArg argX = new DownloadFailedEventArg(
                       w.ID,
                       w.Url,
                       w.LocalPath,
                       worker.DownloadedSize,
                       worker.Size,
                       DownloadUtil.ExceptionToError(worker.ErrorMsg)
                   );
                if (w.FailHandler != null) w.FailHandler(argX);
            });

        }
    }

    private void TriggerDownloadSuccessEvent(DownloadWorker worker)
    {
        DownloadSuccessedEventArg arg = new DownloadSuccessedEventArg(
            worker.ID,
            worker.Url,
            worker.LocalPath,
            worker.Size
        );
        if (worker.SuccessHanlder != null) worker.SuccessHanlder(arg);
        // Duplicates are given the main worker's LocalPath and Size, since they ran no download of
        // their own.
        this.TriggerSameDownloadEventWithDuplicateWorkers(worker, (w) =>
        {
            DownloadSuccessedEventArg argX = new DownloadSuccessedEventArg(
                w.ID,
                w.Url,
                worker.LocalPath,
                worker.Size
            );
            if (w.SuccessHanlder != null) w.SuccessHanlder(argX);
        });
    }

    private void TriggerSameDownloadEventWithDuplicateWorkers(DownloadWorker worker, Action<DownloadWorker> handler)
    {
        // Matches are collected first so that removing them does not change the duplicate list
        // while it is being enumerated.
        this.sameWorkers.Clear();
        foreach (var w in this.duplicateWorkersQueue)
        {
            if (w.Url == worker.Url)
            {
                this.sameWorkers.Add(w);
            }
        }

        foreach (var w in this.sameWorkers)
        {
            handler(w);
            this.duplicateWorkersQueue.Remove(w);
        }
    }

    public void RemoveCompletelyAbortedWorkerInPausedQueue()
    {
        // Every call empties the pausing list, whatever each worker's state, then replays queued
        // resumes for the URLs it just removed.
        this.tempWorkerContainer.Clear();
        this.abortedTask.Clear();
        foreach (var worker in this.pausingWorkersQueue)
        {
            this.tempWorkerContainer.Add(worker);
            this.abortedTask.Add(worker.Url);
        }
        foreach (var worker in this.tempWorkerContainer)
        {
            this.pausingWorkersQueue.Remove(worker);
        }

        // Resume those worker which will be paused after thread has beed aborted;
        foreach (var url in this.abortedTask)
        {
            // Only URLs queued by ResumeWorker are resumed; the others stay paused as snapshots.
            if (this.waitingForResumeQueue.Contains(url))
            {
                this.ResumeWorker(url);
                this.waitingForResumeQueue.Remove(url);
            }
        }
    }
    private void DownloadDuplicateWorker()
    {
        this.tempWorkerContainer.Clear();
        foreach (DownloadWorker worker in this.duplicateWorkersQueue)
        {
            // A duplicate is promoted only when its URL is in none of the four lists. Because a
            // promoted one goes into the waiting list straight away, the others for that URL stay
            // behind it.
            if (this.runningWorkersQueue.Find((w) => { return w.Url == worker.Url; }) == null &&
                this.retryingWorkersQueue.Find((w) => { return w.Url == worker.Url; }) == null &&
                this.waitingWorkersQueue.Find((w) => { return w.Url == worker.Url; }) == null &&
                this.pausingWorkersQueue.Find((w) => { return w.Url == worker.Url; }) == null)
            {
                AddWorkerToWaitingQueue(worker);
                this.tempWorkerContainer.Add(worker);
            }
        }
        foreach (DownloadWorker duplicateWorker in this.tempWorkerContainer)
        {
            this.duplicateWorkersQueue.Remove(duplicateWorker);
        }
    }

    private bool IsLastFrameNetReachable()
    {
        return this.netReachableLastFrame;
    }
}
