namespace U3D.Threading.Tasks
{
    /// <summary>
    /// A unit of work that JobPipeline runs once on a pool thread; jobs sharing an ID form a group.
    /// </summary>
    public interface IJob
    {
        int ID { get; set; }

        JobState State { get; set; }

        void Work();

        void Abort();
    }
}
