using UnityEngine;

/// <summary>
/// One captured log message, as RuntimeLog stores it and RuntimeLogItem shows it.
/// </summary>
public class Log
{
    public LogType type;
    public string message;
    public string stackTrace;
}
