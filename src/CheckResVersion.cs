/*
 * Asks the server whether this build and its downloaded lobby resources are current, then either
 * ends the startup task or sends the user to the store. Start sends a CheckUpdateHttpRequest, and
 * its reply arrives in GetUpdateHttpCompleted. A successful reply leads to a forced-update prompt,
 * a new-version window or straight to CheckHotFix. CheckHotFix leaves need_update_res,
 * update_res_url and md5 on the workflow for the download task that follows, and then calls
 * OnTaskFinish.
 */
using UnityEngine;
using LuaFramework;
public class CheckResVersion : StartupTask
{
    public string url;
    public string output_dir = Util.DataPath;

    public CheckResVersion(GameStartupWorkflow workflow, string task_name, int power)
        : base(workflow, task_name, power)
    {
    }

    public override void Start()
    {
        // A stored lobby version of 0 is taken as none yet, so the version packed with the app is
        // sent instead.
        int lobby_version = MyGame.VersionReader.GetLobbyVersion();
        if (lobby_version == 0)
        {
            lobby_version = MyGame.VersionReader.GetLobbyVersionInPack();
        }
        Debug.Log("ip:" + AppConst.HTTP_SERVER_IP + "本地大版本：" + Application.version + " 本地小版本：" + lobby_version);
        // The check is skipped when the debug switch turns off resource updates, or when the game
        // did not start from the loading scene.
        if (AppConst.DebugResUpdateDisabled || !workflow.gm.StartFromLoadingScene)
        {
            Debug.Log("skip");
            TaskSkip();
        }
        else
        {
            CheckUpdateHttpRequest request = new CheckUpdateHttpRequest(GetUpdateHttpCompleted);
            // The app id is sent as "0", the big version is the installed app version, and the
            // small version is the lobby version found above.
            request.SetRequestData("0", Application.version, lobby_version);
            request.doRequest();
        }
    }

    public static void OpenAppStore(string appID)
    {
        Application.OpenURL("market://details?id=" + appID);
    }

    public void GetUpdateHttpCompleted(CheckUpdateHttpRequest.OutputStruct outputStruct)
    {
        int statusCode = outputStruct.code;
        string errorStr = string.Empty;
        switch (statusCode)
        {
            case 0:
                CheckUpdateHttpRequest.VersionData versionData;
                versionData = outputStruct.data;
                // A forced update wins over every other field. The task is not finished on this
                // path, and the only action offered opens the store.
                if (versionData.forceUpdate)
                {
                    errorStr = "Please go to store to update our new machines & new features!";
                    workflow.OnTaskForceUpdate(this, errorStr, "UPDATE", () =>
                    {
                        NavigateToAppStore();
                    });
                }
                else if (versionData.bigVersion != Application.version)
                {
                    // The big version is compared as an exact string, so "1.2" against "1.2.0"
                    // counts as different and shows the window.
                    ShowNewVersionWindow(versionData);
                }
                else
                {
                    CheckHotFix(versionData);
                }
                break;
            case 1001:
                errorStr = "System maintenance, please wait.";
                workflow.OnTaskError(this, errorStr);
                break;
            case 2:
                errorStr = "System error, please reload game.";
                // Code 2 is also what CheckUpdateHttpRequest produces for an empty reply or a
                // failed parse. Only this case offers a retry action, which runs Start again and
                // re-sends the request.
                workflow.OnTaskError(this, errorStr, () =>
                    {
                        Start();
                    });
                break;
            case 1:
                errorStr = "System request error, please reload game.";
                workflow.OnTaskError(this, errorStr);
                break;
            case 1002:
                errorStr = "New version found, please update to enjoy the new feature! ";
                workflow.OnTaskError(this, errorStr);
                break;
            default:    //未知错误     
                errorStr = "System error " + outputStruct.code + ", please reload game.";
                workflow.OnTaskError(this, errorStr);
                break;
        }
    }

    private static void NavigateToAppStore()
    {
        OpenAppStore("com.example.app");
    }

    public void ShowNewVersionWindow(CheckUpdateHttpRequest.VersionData versionData)
    {
        // The first callback carries on to CheckHotFix with the same data, so the task still
        // finishes. The second only opens the store and reports nothing to the workflow.
        NewVersionWindow.Instance.Show(() =>
        {
            CheckHotFix(versionData);
        }, () =>
        {
            NavigateToAppStore();
        });
    }

    public void CheckHotFix(CheckUpdateHttpRequest.VersionData versionData)
    {
        // Resources are marked for download only when hot update is turned on in AppConst and the
        // server also reports an update.
        if (AppConst.HotUpdate && versionData.hasUpdate)
        {
            //检测更新，标记检测结果
            workflow.need_update_res = true;
            workflow.update_res_url = versionData.packageUrl;
            workflow.md5 = versionData.md5;
            workflow.OnTaskFinish(this);    //检测下载
        }
        else //没有更新
        {
            // The URL and md5 from an earlier check are left in place. DownloadRes downloads only
            // when need_update_res is true.
            workflow.need_update_res = false;
            workflow.OnTaskFinish(this);    //检测下载
        }
    }

    /// <summary>
    /// Progress comes only from the request callback, so nothing is polled here.
    /// </summary>
    public override void Tick()
    {

    }
}
