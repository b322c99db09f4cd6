/*
 * A static log cache and file writer. The first read of WritFile creates the single instance,
 * which subscribes to Unity log messages and appends each one, with its type and local time, to a
 * shared cache. WriteStringToFile dumps that cache, while WriteFrameToFile writes a given text to
 * a new file and returns its path. Both first create the Log folder under the persistent data
 * path.
 */
using UnityEngine;
using System.IO;
using System.Text;
using LuaFramework;

/**
 * 日志保存类
 */
public class WriteFiles
{
    private static StringBuilder m_LogCache = new StringBuilder();
    private static string m_DataPath = Application.dataPath.Replace("/", string.Empty).Replace(":", string.Empty);
    private static WriteFiles sInstance = null;
    /// <summary>
    /// Taken once when the class is first used, so every WriteStringToFile call rewrites the same
    /// file with the whole cache so far.
    /// </summary>
    private static string time_span = Util.GetTime().ToString();
    private static string mDevicePersistentPath = Application.persistentDataPath;

    private static bool sSubscribed = false;

    /// <summary>
    /// Created lazily through WritFile. The first instance subscribes to all Unity logs, once for
    /// the shared cache, and deletes any PushLog.txt left from earlier.
    /// </summary>
    public WriteFiles()
    {
        if (!sSubscribed)
        {
            sSubscribed = true;
            Application.logMessageReceived += HandleLog;
        }

        if (File.Exists(mDevicePersistentPath + "/Log/PushLog.txt"))
        {
            File.Delete(mDevicePersistentPath + "/Log/PushLog.txt");
        }

    }
    public static WriteFiles WritFile
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new WriteFiles();
            }
            return sInstance;
        }
    }
    ~WriteFiles()
    {
        Application.logMessageReceived -= this.HandleLog;
    }

    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        // Stack traces are kept only for errors and exceptions; other types store the message
        // alone.
        if (type == LogType.Error || type == LogType.Exception)
        {
            Log(type, logString + " stackTrace:" + stackTrace);
        }
        else
        {
            Log(type, logString);
        }
    }

    public void Log(LogType type, string message)
    {
        // Each line reads Type [local date-time]:message. The cache only grows and is never
        // cleared.
        m_LogCache.Append(type.ToString() + " [" + System.DateTime.Now.ToString() +"]:" + message + "\n");
    }

    public static void WriteStringToFile()
    {
        try
        {
            Directory.CreateDirectory(mDevicePersistentPath + "/Log");

            FileStream fs = new FileStream(mDevicePersistentPath + "/Log/PushLog_"+ time_span+".txt", FileMode.Create, FileAccess.Write, FileShare.Write);
            StreamWriter sw = new StreamWriter(fs);
            sw.WriteLine(m_LogCache.ToString());
            sw.Flush();
            sw.Close();
            fs.Close();
        }
        catch (System.Exception)
        {
            Debug.Log("写入文件失败！");
        }
    }

    public static string WriteFrameToFile(string txt)
    {
        string file = string.Empty;
        try
        {
            Directory.CreateDirectory(mDevicePersistentPath + "/Log");

            // Each call takes a fresh Util.GetTime() value for the name, so repeated saves get
            // separate files unless two calls get the same value.
            file = mDevicePersistentPath + "/Log/PushFrameLog_" + Util.GetTime().ToString() + ".txt";
            FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.Write);
            StreamWriter sw = new StreamWriter(fs);
            sw.WriteLine(txt);
            sw.Flush();
            sw.Close();
            fs.Close();
            Debug.Log("...保存日志成功!" + file);
        }
        catch (System.Exception e)
        {
            // On failure the error is logged and file is still returned. It is empty if the
            // failure came before the name was set.
            Debug.LogError("写入文件失败！"+ e.Message);
        }
        return file;

    }


}
