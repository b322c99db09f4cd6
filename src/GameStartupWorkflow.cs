/*
 * Runs startup tasks one at a time, in the order they were added, and merges their progress into a
 * single loading bar. StartFlow gives each task a share of 100 percent in proportion to its power,
 * then starts the first. A task reports partial progress through OnProgress and ends with
 * OnTaskFinish, which adds its share to the running total, removes the task and starts the next.
 * Tick reaches only the task at the head of the list, and the tip and progress helpers forward to
 * the loading scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using LuaFramework;

public class GameStartupWorkflow
{
    private List<StartupTask> tasks = new List<StartupTask>();

    public GameManager gm;

    internal bool need_update_res;
    internal string update_res_url;
    internal string md5;



    /// <summary>
    /// Sum of the shares of finished tasks, from 0 to 100.
    /// </summary>
    float m_TotalPercent;

    public GameStartupWorkflow(GameManager gm)
    {
        m_TotalPercent = 0f;

        this.gm = gm;
    }

    public void AddTask(StartupTask t)
    {
        tasks.Add(t);
    }

    public void StartFlow()
    {
        var total_power = 0;
        foreach (var t in tasks)
        {
            total_power += t.power;
        }

        foreach (var t in tasks)
        {
            // Example: powers 1 and 3 give shares of 25 and 75.
            t.my_total_percent = 100.0f * ((float)t.power / total_power);
        }
        DoNextTask();
    }

    private void DoNextTask()
    {
        if (tasks.Count > 0)
        {
            Debug.Log("启动流程,开始:" + tasks[0].task_name);
            // Start may call OnTaskFinish synchronously, which removes this task and starts the
            // next one before Start returns.
            tasks[0].Start();
        }
    }

    public void OnProgress(StartupTask t, int p)
    {
        var percent = (p / 100.0f);
        // Example: 25 already done, a current share of 75 and p = 40 give 25 + 30 = 55.
        SetProgressPercent(m_TotalPercent + t.my_total_percent * percent);
    }


    public void OnAllTaskFinish()
    {
        Debug.Log("启动流程结束");
    }

    public void OnTaskFinish(StartupTask t, bool isSkip = false)
    {
        if (isSkip)
            Debug.Log(">>>跳过:" + t.task_name);
        else
            Debug.Log(">>>完成:" + t.task_name);

        m_TotalPercent += t.my_total_percent;
        SetProgressPercent(m_TotalPercent);

        tasks.Remove(t);

        DoNextTask();
    }

    internal void OnTaskError(StartupTask t, string error, Action callback = null)
    {
        // A null callback makes the tip's button quit the application.
        TipWindow.Instance.ShowWindow(error, "OK", callback);
        Debug.LogError(">>>出错:" + t.task_name + " " + error);
    }

    internal void SetDownloadingTip()
    {
        if (LoadingSceneCtrl.Instance == null)
        {
            return;
        }

        LoadingSceneCtrl.Instance.SetDownloadingTip();
    }

    internal void SetLoadingTip()
    {
        if (LoadingSceneCtrl.Instance == null)
        {
            return;
        }

        LoadingSceneCtrl.Instance.SetLoadingTip();
    }



    internal void ReadTipsTxt()
    {
        if (LoadingSceneCtrl.Instance == null)
        {
            return;
        }

        LoadingSceneCtrl.Instance.ReadTipsTxt();
    }

    internal void SetDecompressTip()
    {
        if (LoadingSceneCtrl.Instance == null)
        {
            return;
        }

        LoadingSceneCtrl.Instance.SetDecompressTip();
    }

    internal void OnTaskForceUpdate(StartupTask t, string msg, string btnName, Action cb)
    {
        ForceUpdateTipWindow.Instance.ShowWindow(msg, btnName, cb);
        Debug.LogError(">>>强制更新:" + t.task_name + " " + msg);
    }

    internal void SetProgressPercent(float val, float animTime = 0f)
    {
        if (gm.StartFromLoadingScene)
        {
            // Maps 0..100 onto 0..0.9 of the slider, so 55 becomes 0.495; without the loading
            // scene nothing is shown.
            val = (val / 100) * 0.9f;
            LoadingSceneCtrl.Instance.SetProgressPercent(val, animTime);
        }
    }

    internal void StartWithCoroutine(IEnumerator enumerator)
    {
        gm.StartWithCoroutine(enumerator);
    }

    public void Tick()
    {
        if (tasks != null && tasks.Count > 0)
        {
            tasks[0].Tick();
        }
    }
}
