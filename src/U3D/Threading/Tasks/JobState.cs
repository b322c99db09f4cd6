namespace U3D.Threading.Tasks
{
    /// <summary>
    /// Life of a job: Waiting until the pipeline starts it, Working while it runs, then Complete,
    /// or Maintenance when it ended without finishing.
    /// </summary>
    public enum JobState
    {
        Waiting,
        Working,
        Complete,
        Maintenance
    }
}
