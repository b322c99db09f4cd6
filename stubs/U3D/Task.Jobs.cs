// Stand-in for U3D.Threading.Tasks.Task: the Run form that JobPipeline calls, with a continuation.
using System;

namespace U3D.Threading.Tasks
{
    public partial class Task
    {
        /// <summary>Runs the work on a pool thread, then calls then (if any) with the finished task.</summary>
        public static Task Run(Action action, Action<Task> then)
        {
            var task = Run(action);
            if (then != null) task.impl.ContinueWith(t => then(task));
            return task;
        }
    }
}
