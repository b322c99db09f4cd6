/*
 * Startup task that sets the loading tip, asks GameManager to initialise its resource manager and
 * finishes at once.
 */
using UnityEngine;
using LuaFramework;

public class Preload : StartupTask
{
    public Preload(GameStartupWorkflow workflow, string task_name, int power) : base(workflow, task_name, power)
    {
    }

    public override void Tick()
    {
    }

    public override void Start()
    {
        workflow.SetLoadingTip();
        workflow.gm.InitResManager();
        // Passing true only labels the log entry as skipped.
        workflow.OnTaskFinish(this, true);
        return;
    }
}
