/*
 * Joins downloaded slice files, in the order given, into one target file on a worker thread. Work
 * creates or truncates the target and streams each slice through a buffer. It tracks bytes and
 * finished slices for Progress, and deletes the slices only after a full merge. Abort stops
 * between slices or reads and leaves the slices in place. Errors are kept in exception and end the
 * job in Maintenance.
 */
using System.IO;
using U3D.Threading.Tasks;
using UnityEngine;

/// <summary>
/// 文件合并任务
/// </summary>
public class MergeJob : IJob
{
    readonly string[] sources;
    readonly string target;

    bool done;
    /// <summary>
    /// Total bytes copied from all slices so far.
    /// </summary>
    int readStreamSize;
    /// <summary>
    /// The bytes of the slices merged before the current one.
    /// </summary>
    int mergedStreamSize;
    /// <summary>
    /// Length of the slice being copied; the starting value only serves as a divisor for Progress
    /// before the first slice opens.
    /// </summary>
    int currentStreamSize = 1000000;
    /// <summary>
    /// Slices fully copied; each one adds a whole share to Progress.
    /// </summary>
    int fileMergedCnt;
    bool abort;

    JobState state;


    public MergeJob(string[] slicedFiles, string targetFile)
    {
        sources = slicedFiles;
        target = targetFile;
        state = JobState.Waiting;
    }

    public bool HasDone
    {
        get { return done; }
    }

    public int Priority { get; set; }

    public int ID { get; set; }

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

            // Each slice's share in integer percent, e.g. 3 slices give 33 each.
            var fileProgress = 100 / sources.Length;
            // The current slice's bytes against its size; long keeps the product from overflowing.
            // Min caps the partial share at one slice's share.
            var progress = Mathf.Min((int)((long)(readStreamSize - mergedStreamSize) * fileProgress / currentStreamSize), fileProgress);
            // With 4 slices, two copied plus 400 of 1000 bytes of the third give 2 * 25 + 10 = 60.
            return fileMergedCnt > 0 ? fileMergedCnt * fileProgress + progress : progress;
        }
    }

    public DownloadException exception { get; private set; }

    public JobState State
    {
        get { return state; }
        set { state = value; }
    }

    public void Work()
    {
        DownloadUtil.Log("MergeJob [" + target + " ]Start At: " + System.DateTime.Now.ToString("hh:mm:ss") +
                         " Thread ID:" + System.Threading.Thread.CurrentThread.ManagedThreadId);
        try
        {
            System.Threading.Interlocked.Increment(ref DownloadStats.FileMergeJob);
            state = JobState.Working;
            DownloadUtil.Log(string.Format("Merge Job Start work {0}", ID));
            var targetPath = Path.GetDirectoryName(target);
            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }

            // File.Create truncates an existing target, so a rerun rewrites it from the first
            // slice.
            using (var finalFileStream = File.Create(target))
            {
                var buffer = new byte[DownloadConstants.FileMergeBufferSize];
                fileMergedCnt = 0;
                foreach (var slicedFile in sources)
                {
                    if (abort)
                    {
                        //用户请求终止任务 直接返回
                        return;
                    }

                    // FileMode.Open throws when a slice is missing, and the catch turns that into
                    // a Maintenance result.
                    using (var slicedFileStream = File.Open(slicedFile, FileMode.Open))
                    {
                        currentStreamSize = (int)slicedFileStream.Length;
                        var read = int.MaxValue;
                        while (read > 0 && !abort)
                        {
                            read = slicedFileStream.Read(buffer, 0, buffer.Length);
                            // The last Read returns 0, so the final Write copies nothing and the
                            // loop then exits.
                            finalFileStream.Write(buffer, 0, read);
                            finalFileStream.Flush();
                            readStreamSize += read;
                        }

                        DownloadUtil.Log(string.Format("Copy {0} content to {1}", slicedFile, target));
                    }

                    // Brings the per-slice byte count used by Progress back to zero for the next
                    // slice.
                    mergedStreamSize = readStreamSize;
                    fileMergedCnt++;
                }
            }

            if (!abort)
            {
                DownloadUtil.Log(string.Format("File {0} merge complete {1}", target, readStreamSize));
                done = true;
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogException(ex);
            exception = new DownloadException("MergeJob", ex);
        }
        finally
        {
            //如果合并完成则删除分段
            if (done)
            {
                // Reached only when every slice was copied without abort, so an interrupted merge
                // keeps its inputs on disk.
                foreach (var slicedFile in sources)
                {
                    DownloadUtil.Log(string.Format("Delete File {0}", slicedFile));
                    File.Delete(slicedFile);
                }
            }

            System.Threading.Interlocked.Decrement(ref DownloadStats.FileMergeJob);
            DownloadUtil.Log("MergeJob [" + target + " ]End At: " + System.DateTime.Now.ToString("hh:mm:ss") +
                             " Thread ID:" + System.Threading.Thread.CurrentThread.ManagedThreadId);
            state = done ? JobState.Complete : JobState.Maintenance;
        }
    }

    public void Abort()
    {
        abort = true;
    }
}
