// Stand-in for U3D.Threading.Tasks.Task: runs the work on a pool thread.
using System;

namespace U3D.Threading.Tasks
{
    public partial class Task
    {
        readonly System.Threading.Tasks.Task impl;
        Task(System.Threading.Tasks.Task impl) { this.impl = impl; }

        public static Task Run(Action action) { return new Task(System.Threading.Tasks.Task.Run(action)); }
    }
}
