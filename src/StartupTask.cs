/// <summary>
/// Base for a workflow step: Start begins it, Tick is polled while it heads the list, and it ends
/// through OnTaskFinish or TaskSkip.
/// </summary>
public abstract class StartupTask
{
    protected GameStartupWorkflow workflow;
    public string task_name;
    public int power;
    /// <summary>
    /// Share of the whole progress bar, filled in by StartFlow from power.
    /// </summary>
    public float my_total_percent;

    public abstract void Start();
    public abstract void Tick();

    public StartupTask(GameStartupWorkflow workflow, string task_name, int power)
    {
        this.workflow = workflow;
        this.task_name = task_name;
        this.power = power;
    }

    public void TaskSkip()
    {
        workflow.OnTaskFinish(this, true);
    }
}
