using System;
using System.IO;

/// <summary>
/// Shared tuning values for the downloader; all are mutable statics.
/// </summary>
public class DownloadConstants
{
    /// <summary>
    /// BestHttp's Stream Buffer's size
    /// </summary>
	public static int DownloadStreamBufferSize = 4096;

    /// <summary>
    /// When Merge temp file,this is the buffer's size
    /// </summary>
	public static int FileMergeBufferSize = 1024;

    /// <summary>
    /// The max size of slice file to limit the size of temp file
    /// </summary>
	public static int MaxDownloadSliceSize = 20971520;

    /// <summary>
    /// The max count of downloading at once
    /// </summary>
	public static int MaxThreadCnt = 8;

    /// <summary>
    /// Replace file's name with the MD5 of it's url or not
    /// </summary>
	public static bool ReplaceFileNameWithMD5 = true;

	public static bool Debug = true;

    /// <summary>
    /// How frequent the OnUpdate handler will be invoked
    /// </summary>
	public static int DownloadUpdateHandlerInvokeInterval = 1;

    /// <summary>
    /// The default count of retry when meet a error during Downing
    /// </summary>
	public static int DefaultMaxRetryCnt = 3;

    /// <summary>
    /// Storage's Max Space Size
    /// </summary>
	public static long DownloadFileStorageMaxSpace = 1024 * 1024 * 1024;
}
