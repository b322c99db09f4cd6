/// <summary>
/// Life of a download worker, from queued to its end.
/// </summary>
public enum WorkerState
{
    Waiting,
    Paused,
    Abort,
    Downloading,
    Complete,
    Failed
}
