/*
 * Static helpers for the downloader. They resolve the platform-specific download root and
 * per-worker temporary folders, and derive the key a worker's Md5 comes from. They also size
 * directories, gate logging on DownloadConstants.Debug, and turn workers into pause snapshots and
 * back. CreateDownloadWorker picks the worker subclass from the URL extension. SnapShotToWorker
 * goes through it, so a restored worker gets the same subclass rule as a new one. Worker temp
 * folders sit under the lowercased "Download" subdirectory, each named by the worker's Md5.
 */
using System;
using System.IO;
using U3D.Threading;
using U3D.Threading.Tasks;
using UnityEngine;

public static class DownloadUtil
{
    /// <summary>
    /// 获取文件下载目录
    /// </summary>
    /// <returns>The directory under download directory.</returns>
    /// <param name="subDirectory">Sub directory.</param>
    public static string GetDirectoryUnderDownloadDirectory(string subDirectory)
    {
        // Only the relative part is lowercased, before the root is prepended, so "Download"
        // becomes "download" while the platform root keeps its case.
        var path = Path.Combine(LuaFramework.AppConst.DownloadFilesPath, subDirectory).ToLower();
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
                // Windows player and editor root the path at the directory Util.GetRootDirectory
                // derives from Util.DataPath; every other platform uses
                // Application.persistentDataPath.
                return Path.Combine(LuaFramework.Util.GetRootDirectory(LuaFramework.Util.DataPath), path);
            default:
                return Path.Combine(Application.persistentDataPath, path);
        }
    }

    /// <summary>
    /// 在下载目录下创建临时下载目录
    /// </summary>
    public static void CreateTempDownloadDirectory()
    {
        var path = GetDirectoryUnderDownloadDirectory("Download");
        // Creates the shared parent of the worker temp folders; an existing folder is left as it
        // is.
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    /// <summary>
    /// 文件路径进行MD5加密取文件名
    /// </summary>
    /// <returns>The md5file path.</returns>
    /// <param name="path">Path.</param>
    public static string MD5FilePath(string path)
    {
        // True when the path ends in an extension, e.g. ".png" for "ui/icon.png".
        var withExtension = Path.GetExtension(path).Length > 0;
        // With the MD5 switch off, "ui/icon.png" yields "icon", while an extensionless "ui/icon"
        // is hashed whole; with the switch on every path is hashed.
        return DownloadConstants.ReplaceFileNameWithMD5 || !withExtension ? LuaFramework.Util.md5(path) : Path.GetFileNameWithoutExtension(path);
    }

    /// <summary>
    /// 删除临时下载目录
    /// </summary>
    /// <param name="worker">Worker.</param>
    public static void DeleteTempPathForWorker(DownloadWorker worker)
    {
        // The non-recursive overload needs the worker's temp folder to be empty, otherwise it
        // throws IOException.
        Directory.Delete(GetTempDirectoryForWorker(worker));
    }

    /// <summary>
    /// 获取worker的临时下载目录
    /// </summary>
    /// <returns>The temp directory for worker.</returns>
    /// <param name="worker">Worker.</param>
    public static string GetTempDirectoryForWorker(DownloadWorker worker)
    {
        // Keyed by worker.Md5, which the worker derives from its UrlDetail through MD5FilePath.
        return Path.Combine(GetDirectoryUnderDownloadDirectory("Download"), worker.Md5);
    }

    public static long Min(long num1, long num2)
    {
        return num1 < num2 ? num1 : num2;
    }

    /// <summary>
    /// 文件路径所在的目录不存在则创建
    /// </summary>
    /// <param name="dir">Dir.</param>
    public static void CreateDirectoryIfNotExsit(string dir)
    {
        // Takes a file path, not a directory: only its parent folder is created, e.g. "a/b/c.bin"
        // ensures "a/b".
        dir = Path.GetDirectoryName(dir);
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
    }

    /// <summary>
    /// 调试相关
    /// </summary>
    /// <param name="message">Message.</param>
    #region "Debug Related Function"

    public static void LogError(string message)
    {
        // Errors are suppressed too unless DownloadConstants.Debug is set.
        if (DownloadConstants.Debug)
        {
            Debug.LogError(message);
        }
    }

    public static void Log(string message)
    {
        Log(message, null);
    }

    public static void Log(string message, UnityEngine.Object context)
    {
        if (DownloadConstants.Debug)
        {
            Debug.Log(message, context);
        }
    }

    public static DownloadErrorInfo ExceptionToError(string msg)
    {
        // Wraps a message as an error of type Other with an empty third argument.
        return new DownloadErrorInfo(DownloadErrorType.Other, msg, string.Empty);
    }
    #endregion

    /// <summary>
    /// Sums the file lengths of dir itself; subfolders count only with includeChildren, which then
    /// recurses through every level.
    /// </summary>
    public static long GetDirectorySize(string dir, bool includeChildren = false)
    {
        long size = 0;
        var currentDirectory = new DirectoryInfo(dir);
        foreach (var fileInfo in currentDirectory.GetFiles())
        {
            size += fileInfo.Length;
        }

        if (includeChildren)
        {
            foreach (var childDir in currentDirectory.GetDirectories())
            {
                size += GetDirectorySize(childDir.FullName, includeChildren);
            }
        }

        return size;
    }

    /// <summary>
    /// 把worker对象转换成暂停的快照对象
    /// </summary>
    /// <returns>The to snap shot.</returns>
    /// <param name="worker">Worker.</param>
    public static WorkerPauseSnapShot WorkerToSnapShot(DownloadWorker worker)
    {
        // Copies progress data and the three handlers; the worker's HTTP request and state are not
        // part of the snapshot.
        return new WorkerPauseSnapShot()
        {
            ID = worker.ID,
            Size = worker.Size,
            UrlBase = worker.UrlBase,
            UrlDetail = worker.UrlDetail,
            DownloadSize = worker.DownloadedSize,
            Progress = worker.Progress,
            Url = worker.Url,
            LocalPath = worker.LocalPath,
            Priority = worker.Priority,
            RetryCnt = worker.RetryCnt,
            SuccessHanlder = worker.SuccessHanlder,
            FailHandler = worker.FailHandler,
            UpdateHandler = worker.UpdateHandler,
        };
    }

    /// <summary>
    /// 把快照对象转换成worker对象
    /// </summary>
    /// <returns>The shot to worker.</returns>
    /// <param name="snapShot">Snap shot.</param>
    public static DownloadWorker SnapShotToWorker(WorkerPauseSnapShot snapShot)
    {
        // The factory picks the subclass from the URL extension, and its constructor recomputes
        // Url and Md5 and sets Waiting; only the fields assigned below come back from the
        // snapshot.
        var worker = CreateDownloadWorker(snapShot.UrlBase, snapShot.UrlDetail, snapShot.LocalPath);
        worker.ID = snapShot.ID;
        worker.Priority = snapShot.Priority;
        worker.RetryCnt = snapShot.RetryCnt;
        worker.SuccessHanlder = snapShot.SuccessHanlder;
        worker.FailHandler = snapShot.FailHandler;
        worker.UpdateHandler = snapShot.UpdateHandler;
        return worker;
    }
    
    //提供给handler构造关联对象的
    public static string BuildFullUrl(string urlBase, string urlDetail)
    {
        // Same concatenation the worker constructor uses for Url, with no separator added between
        // the two parts.
        return urlBase + urlDetail;
    }
    
    public static DownloadWorker CreateDownloadWorker(string urlBase, string urlDetail, string localPath)
    {
        var fullUrl = urlBase + urlDetail;
        // Extension of the full URL, lowercased so ".ZIP" matches ".zip".
        var ext = Path.GetExtension(fullUrl).ToLower();
        if (string.IsNullOrEmpty(ext))
        {
            // No extension falls back to the same subclass as the default branch.
            return new TextureDownloadWorker(urlBase, urlDetail, localPath);
        }

        switch (ext)
        {
            case ".zip":
                return new BigFileDownloadWorker(urlBase, urlDetail, localPath);
            default:
                return new TextureDownloadWorker(urlBase, urlDetail, localPath);
        }
    }
}
