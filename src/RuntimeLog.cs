/*
 * An in-game log viewer kept as one instance across scenes. HandleLog stores each Unity log in a
 * bounded first-in-first-out list. Opening the window fills a fixed pool of EACH_PAGE_COUNT reused
 * RuntimeLogItem rows with the current page, and a row's detail is shown through ShowItemDetail.
 * Stored logs can also be saved to a text file through WriteFiles, copied, or mailed with a
 * screenshot. List and detail heights are set half a second after their text changes, through
 * Invoke by method name, so renaming those methods breaks them without an error.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using LuaFramework;

public class RuntimeLog : MonoBehaviour
{
    public static RuntimeLog instance;

    [Header("日志存储数量上限")]
    public int LOG_MAX_COUNT = 1500;//日志存储数量上限
    [Header("日志每页数量上限")]
    public int EACH_PAGE_COUNT = 200; //一页最大数量
    [Header("每条日志字数上限")]
    public int TXT_MAX_LENGTH = 10000; //一段日志最大字符数

    public GameObject log_window;
    public RectTransform content;
    public GameObject itemTemplate;
    public RectTransform detailContent;
    public Text txtDetail;
    public InputField txtLogMailTitle;

    private int curPage = 0;  //当前显示第几页

    private List<RuntimeLogItem> item_list = new List<RuntimeLogItem>();  //log 对象列表
    private List<Log> log_list = new List<Log>(); //log列表

    private string detailContentMsg;
    private string color_begin = "<color=#";
    private string color_end = "</color>";

    private Log log_empty 
        = new Log() { type = LogType.Log, message = string.Empty }; //空日志，列表初始化为空使用

    void Awake()
    {
        // The first instance becomes the shared one and survives scene loads. Any later copy
        // destroys its own object, so only one log list exists.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Deactivating the object does not stop the rest of Start. The log callback is still
        // registered outside dev mode, so logs keep being stored.
        this.gameObject.SetActive(Util.GetDevMode());
        GetComponent<Canvas>().worldCamera = Camera.main;
        log_window.SetActive(false);
        // Clears the detail view. log_empty has no stack trace, and a null string concatenates as
        // empty.
        ShowItemDetail(0, log_empty);

        {
            Application.RegisterLogCallback(HandleLog);
        }
    }

    //收到日志
    public void HandleLog(string message, string stackTrace, LogType type)
    {
        // Keeps at most LOG_MAX_COUNT entries: with 1500 stored, the oldest is removed before the
        // new one is added. Indices shift as a result, so a row's number is its current position,
        // not a fixed id.
        if (log_list.Count >= LOG_MAX_COUNT) //先进先出，删除最旧日志
        {
            log_list.RemoveAt(0);
        }

        //存储每条日志的 message、stackTrace、类型
        Log log = new Log()
        {
            message = message,
            type = type,
            stackTrace = stackTrace
        };
        log_list.Add(log); //添加
    }

    //当日志字数超出指定字数，截断日志字符串
    private string Cut(string s)
    {
        if (s.Length > TXT_MAX_LENGTH)
        {
            s = s.Substring(0, TXT_MAX_LENGTH);
            // If the cut leaves a color opening tag after the last closing tag, an ellipsis and a
            // closing tag are added so the rich text stays balanced.
            int startIndex = s.LastIndexOf(color_begin);
            int endIndex = s.LastIndexOf(color_end);
            if (endIndex < startIndex)
            {
                if (startIndex >= 0)
                {
                    s += "\n\r ... ..." + color_end;
                }
                else
                {
                    s += "\n\r ... ...";
                }
            }
        }
        return s;
    }

    // 显示单个Item的详情
    public void ShowItemDetail(int index, Log content)
    {
        if (txtDetail != null)
        {
            string s = content.message + "\n\n" + content.stackTrace;
            // The full, untruncated text is kept for OnBtnCopyLogDetail; only the displayed text
            // is cut.
            detailContentMsg = s;
            txtDetail.text = string.Format("[{0:D}] ", index) + Cut(s);

            //更新详情界面高度
            Invoke("UpdateDetailHeight", 0.5f);
        }
    }

    //更新详情界面高度
    void UpdateDetailHeight()
    {
        // Adds 100 units of padding below the text's current height.
        float height = txtDetail.rectTransform.rect.height;
        height += 100;
        detailContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    //创建内容列表项（只创建一次）
    public void UpdateLogList()
    {
        int log_count = log_list.Count;
        int item_count = item_list.Count;
        // Rows are created only until the pool holds EACH_PAGE_COUNT. Later calls reuse them, and
        // sub is then zero.
        int sub = EACH_PAGE_COUNT - item_list.Count; //每页数量上限，此次需要创建差值数量的item

        //创建item
        if (sub > 0)
        {
            for (int i = 0; i < sub; i++)
            {
                GameObject go = GameObject.Instantiate(itemTemplate);
                RuntimeLogItem log_item = go.GetComponent<RuntimeLogItem>();
                item_list.Add(log_item); //添加

                go.transform.SetParent(content);   // 设置父物体
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                Vector3 v3 = go.transform.localPosition;
                v3.z = 0;
                go.transform.localPosition = v3;
            }
        }

        //刷新列表Item文本
        int start_index = curPage * EACH_PAGE_COUNT;  //计算首个Item的开始位置
        for (int i = 0; i < EACH_PAGE_COUNT; i++)
        {
            int index = start_index + i;
            RuntimeLogItem log_item = item_list[i];
            if (index < log_count)
            {
                log_item.SetContent(index, log_list[index]);
            }
            else
            {
                log_item.SetContent(index, log_empty);
            }
        }

        //更新列表内容高度
        Invoke("UpdateListHeight", 0.5f);
    }

    void UpdateListHeight() //更新列表内容高度
    {
        int count = item_list.Count;
        // The height follows the pool size, not the logs on the page: 200 rows give 30 × 200 + 100
        // = 6100.
        float height = 30 * count;
        height += 100;
        content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    public void OnBtnShowLog()
    {
        if (log_window.activeSelf)
        {
            log_window.SetActive(false); //关闭窗口
            ShowItemDetail(0, log_empty); //关闭时，重置详情
        }
        else
        {
            log_window.SetActive(true); //打开窗口
            // Opening always refreshes, so the list includes logs received while the window was
            // closed.
            UpdateLogList();  //刷新列表内容
        }
    }

    //保存日志到本地
    public void OnBtnSaveLogToFile()
    {
        //打包成文件
        WriteLogToFile();

    }
    private string WriteLogToFile()
    {
        Debug.LogWarning("开始保存日志...");
        System.Text.StringBuilder log_string = new System.Text.StringBuilder();
        for (int i = 0; i < log_list.Count; i++)
        {
            // Each entry gets a blank line, then its index, type, message, a newline and its stack
            // trace.
            log_string.Append("\n\n");
            log_string.Append(string.Format("[{0}]", i));
            log_string.Append(log_list[i].type);
            log_string.Append(log_list[i].message);
            log_string.Append("\n");
            log_string.Append(log_list[i].stackTrace);
        }

        // Returns the path written, which is empty if writing failed before a name was made.
        return WriteFiles.WriteFrameToFile(log_string.ToString());
    }

    public void OnBtnCopyLogDetail()
    {
        if (!string.IsNullOrEmpty(detailContentMsg))
        {
            PlatformTool.CopyTextToClipboard(detailContentMsg);
        }
    }


    public void OnBtnSendLog()
    {
        StartCoroutine(SendMailCoroutine());
    }

    IEnumerator SendMailCoroutine()
    {
        //打包日志
        string file = WriteLogToFile();
        List<string> attachments = new List<string>();
        attachments.Add(file); //添加要发送的文件列表

        //截屏
        string captureFile = CaptureScreen();
        attachments.Add(captureFile);

        // The log file and the screenshot are written in this frame; the yield waits one frame
        // before the title is read and the mail is sent.
        yield return null;

        string mailTitle = txtLogMailTitle.text;
        if (string.IsNullOrEmpty(mailTitle))
        {
            // An empty title falls back to the log file's name without folder or extension.
            mailTitle = System.IO.Path.GetFileNameWithoutExtension(file);
        }

        //发送邮件
        MailManager.SendEmailWithAttachments(AppConst.SMTP_HOST, AppConst.SMTP_PORT, mailTitle, "调试Bug使用", "debug.log@mail.example", "debug.log@mail.example", "SMTP_AUTH_CODE_PLACEHOLDER",
        attachments, (success, msg) =>
        {
            // The result is only reported to the console; nothing is retried.
            Debug.Log("Send Mail :" + success + " Message:" + msg);
        });
    }


    //截屏
    private string CaptureScreen()
    {
        // Captures at a fixed 1920×1080 whatever the screen size, by rendering the camera into an
        // off-screen texture.
        int width = 1920;
        int height = 1080;

        //需要对当前摄像机进行渲染
        Camera camera = Camera.main;
        if (camera == null)
        {
            camera = Camera.allCameras[0];
        }
        //截图的渲染贴图
        RenderTexture rt = new RenderTexture(width, height, 24);
        camera.targetTexture = rt;

        //截图使用的纹理贴图
        Texture2D photo = new Texture2D(width, height, TextureFormat.RGB24, false);
        //开始渲染
        camera.Render();
        // ReadPixels reads from the active render texture, so it must be set first.
        RenderTexture.active = rt;
        //读取屏幕像素信息并存储为纹理
        photo.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        //停止渲染
        camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);

        //生成png文件
        byte[] bytes = photo.EncodeToPNG();
        Destroy(photo);
        //写入文件
        string path = System.IO.Path.Combine(Application.persistentDataPath, "screenshot.png");
        // Each capture replaces the previous screenshot.png, so only the latest one is kept.
        if (System.IO.File.Exists(path))
        {
            System.IO.File.Delete(path);
        }

        System.IO.File.WriteAllBytes(path, bytes);
        return path;
    }

	
	//前一页
	public void OnBtnPrevPage()
	{
		if(curPage > 0)
		{
			curPage--;
			UpdateLogList();
		}
	}
	
	//下一页
	public void OnBtnNextPage()
	{
		// With no logs, (0 - 1) / 200 truncates to 0, so the page stays at 0.
		int log_count = log_list.Count;
		// The last page holding a log. For example, 450 logs at 200 per page allow pages 0 to 2,
		// and 400 logs pages 0 and 1.
		int show_page = (log_count - 1) / EACH_PAGE_COUNT;
		if(curPage < show_page)
		{
			curPage++;
			UpdateLogList();
		}
	}


    public void OnBtnClose()
    {
        log_window.SetActive(false); //关闭窗口
        ShowItemDetail(0, log_empty); //关闭时，重置详情
    }
}
