/// <summary>
/// Process-wide static counters for content, size and merge requests, all starting at zero.
/// </summary>
public class DownloadStats {
    public static int FileContentRequest = 0;
    public static int FileSizeRequest = 0;
    public static int FileMergeJob = 0;
}
