/*
 * Tests log capture to disk and the in-game log viewer. The first test logs through Debug and
 * through the shared WriteFiles writer, then checks the frame file and the flushed log file in the
 * Log folder. Viewer builds a RuntimeLog by hand with small page, count and length limits, so
 * paging, dropping old entries and truncation all show up after a few lines; Rows reads the texts
 * of the rows on screen. The viewer tests page and open details, then copy, save and mail the log,
 * the mail going to a one-message SMTP listener on the loopback address.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Log capture to files (WriteFiles) and the in-game log viewer (RuntimeLog, RuntimeLogItem) with
/// its copy, save and mail buttons.
/// </summary>
public class LogTests
{
    [Fact]
    public void WriteFilesCapturesTheLogAndWritesItUnderLog()
    {
        using (var run = new DlRun())
        {
            // WritFile is the shared writer: Debug output and direct Log calls end up in the same
            // file.
            var writer = WriteFiles.WritFile;
            Debug.Log("first line");
            Debug.LogError("broken");
            writer.Log(LogType.Warning, "direct");
            string frame = WriteFiles.WriteFrameToFile("frame text");
            string dir = Path.GetDirectoryName(frame);
            Assert.Equal("Log", Path.GetFileName(dir));
            Assert.StartsWith("PushFrameLog_", Path.GetFileName(frame));
            Assert.Equal("frame text", File.ReadAllText(frame).TrimEnd());

            // This flushes the collected entries into one PushLog_ file in the same Log folder as
            // the frame file; Single fails if there is more than one.
            WriteFiles.WriteStringToFile();
            string text = File.ReadAllText(Directory.GetFiles(dir, "PushLog_*.txt").Single());
            // Each entry is written as "Type [something]:message"; the error entry also has "
            // stackTrace:" after its message.
            Assert.Matches(@"Log \[[^\]]+\]:first line\n", text);
            Assert.Matches(@"Error \[[^\]]+\]:broken stackTrace:\n", text);
            Assert.Matches(@"Warning \[[^\]]+\]:direct\n", text);
            // The Log folder is removed so that the Single lookup in a later test finds only that
            // test's file.
            Directory.Delete(dir, true);
        }
    }

    /// <summary>The viewer as its prefab wires it, started in dev mode with a main camera.</summary>
    static RuntimeLog Viewer()
    {
        // The switch is set before the first frame and removed afterwards, so it only has to be in
        // place while the viewer starts.
        PlayerPrefs.SetString("log_switch", "true");
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var go = new GameObject("RuntimeLog");
        go.AddComponent<Canvas>();
        var log = go.AddComponent<RuntimeLog>();
        log.log_window = new GameObject("window");
        log.content = (RectTransform)new GameObject("content").transform;
        log.detailContent = (RectTransform)new GameObject("detail").transform;
        log.txtDetail = new GameObject("detailText").AddComponent<Text>();
        log.txtLogMailTitle = new GameObject("title").AddComponent<InputField>();
        log.itemTemplate = new GameObject("item");
        var row = log.itemTemplate.AddComponent<RuntimeLogItem>();
        row.text = log.itemTemplate.AddComponent<Text>();
        row.manager = log;
        // Three rows per page, five entries kept, and 30 characters before the detail text is cut.
        log.EACH_PAGE_COUNT = 3;
        log.LOG_MAX_COUNT = 5;
        log.TXT_MAX_LENGTH = 30;
        // One frame lets the component's start-up code run while the switch is still set.
        Player.RunFrames(1);
        PlayerPrefs.DeleteKey("log_switch");
        return log;
    }

    static string[] Rows(RuntimeLog log)
    {
        // Rows come back in hierarchy order, which is the order of the current page.
        return log.content.GetComponentsInChildren<RuntimeLogItem>().Select(r => r.text.text).ToArray();
    }

    [Fact]
    public void TheViewerKeepsTheNewestLogsInPagesWithADetailView()
    {
        using (var run = new DlRun())
        {
            var log = Viewer();
            for (int i = 0; i < 6; i++) Debug.Log("line " + i);
            Debug.Log("<color=#f00>" + new string('x', 40) + "</color>\rmore");
            log.OnBtnShowLog();
            Assert.True(log.log_window.activeSelf);
            Assert.Equal(new[] { "[0] line 2", "[1] line 3", "[2] line 4" }, Rows(log));
            log.OnBtnNextPage();
            log.OnBtnNextPage();
            Assert.Equal(new[] { "[3] line 5", "[4] <color=#f00>" + new string('x', 40) + "</color>", "[5] " }, Rows(log));
            // The expected height, 3 * 30 + 100 = 190, is reached only after frames let the layout
            // settle.
            Player.RunFrames(20);
            Assert.Equal(3 * 30 + 100, log.content.sizeDelta.y);

            log.content.GetComponentsInChildren<RuntimeLogItem>()[1].ShowDetail();
            // The detail keeps 18 x's, then adds "\n\r ... ..." before the closing tag, so the cut
            // text still has its color tag closed.
            Assert.Equal("[4] <color=#f00>" + new string('x', 18) + "\n\r ... ...</color>", log.txtDetail.text);
            log.OnBtnPrevPage();
            Assert.Equal("[0] line 2", Rows(log)[0]);
            log.OnBtnShowLog();
            Assert.False(log.log_window.activeSelf);
            Assert.Equal("[0] \n\n", log.txtDetail.text);
        }
    }

    [Fact]
    public void TheViewerCopiesSavesAndMailsTheLogWithAScreenshot()
    {
        using (var run = new DlRun())
        {
            var log = Viewer();
            Debug.Log("alpha");
            Debug.LogWarning("beta");
            log.OnBtnShowLog();
            // Row 1 is the warning; the copied text is its bare message followed by two newlines,
            // with no index or type.
            log.content.GetComponentsInChildren<RuntimeLogItem>()[1].ShowDetail();
            log.OnBtnCopyLogDetail();
            Assert.Equal("beta\n\n", PlatformTool.GetTextOnClipboard());

            log.OnBtnSaveLogToFile();
            // The last log line starts with the save message; removing that prefix leaves the path
            // of the saved file.
            string saved = run.Log.Last().Substring("...保存日志成功!".Length);
            // Saved lines have the form "[index]Typemessage", with no separators between the
            // parts.
            Assert.Contains("[0]Logalpha\n", File.ReadAllText(saved));
            Assert.Contains("[1]Warningbeta\n", File.ReadAllText(saved));

            // Sending writes the log and the screenshot, then mails them a frame later to the SMTP
            // server the settings name, here a listener on this machine.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The listener runs on a worker thread because AcceptTcpClient blocks while frames
            // keep running on this one.
            var mail = System.Threading.Tasks.Task.Run(() => Smtp(listener));
            LuaFramework.AppConst.SMTP_HOST = "127.0.0.1";
            LuaFramework.AppConst.SMTP_PORT = ((IPEndPoint)listener.LocalEndpoint).Port;
            log.txtLogMailTitle.text = "bug report";
            log.OnBtnSendLog();
            // Sending saves the log file first, so the same prefix gives the path of the file that
            // is attached.
            string file = run.Log.Last().Substring("...保存日志成功!".Length);
            string shot = Path.Combine(Application.persistentDataPath, "screenshot.png");
            byte[] png = File.ReadAllBytes(shot);
            // Checks the start of the PNG signature and the eight bytes at offset 16, which are
            // the IHDR width and height, against the expected screenshot size.
            Assert.Equal(new byte[] { 137, 80, 78, 71, 0, 0, 7, 128, 0, 0, 4, 56 }, png.Take(4).Concat(png.Skip(16).Take(8)));
            // The mail is sent a frame after the button press, so frames run until the listener
            // has returned.
            Assert.True(Player.RunUntil(() => mail.IsCompleted));
            Assert.Contains("Subject: bug report", mail.Result);
            Assert.Contains(Path.GetFileName(file), mail.Result);
            Assert.Contains("screenshot.png", mail.Result);
        }
    }

    /// <summary>A one-mail SMTP listener on 127.0.0.1; returns the message as received.</summary>
    static string Smtp(TcpListener listener)
    {
        // Accepts one client and answers 250 to every command except DATA and QUIT. It collects
        // the lines between DATA and the lone "." and returns them once QUIT ends the session.
        using (var client = listener.AcceptTcpClient())
        {
            var reader = new StreamReader(client.GetStream());
            // SMTP lines end with CRLF, and AutoFlush sends each reply at once so the client is
            // not left waiting for it.
            var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
            var data = new StringBuilder();
            bool inData = false;
            writer.WriteLine("220 localhost");
            for (string line; (line = reader.ReadLine()) != null;)
            {
                // The inData checks come first, so body lines that read "DATA" or "QUIT" are kept
                // as message text.
                if (inData && line == ".") { inData = false; writer.WriteLine("250 OK"); }
                else if (inData) data.AppendLine(line);
                else if (line == "DATA") { inData = true; writer.WriteLine("354 go on"); }
                else if (line == "QUIT") { writer.WriteLine("221 bye"); break; }
                else writer.WriteLine("250 OK");
            }
            // Stopping the listener frees the port; the using then closes the client connection.
            listener.Stop();
            return data.ToString();
        }
    }
}
