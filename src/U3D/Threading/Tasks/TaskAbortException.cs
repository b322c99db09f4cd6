/*
 * Declares a parameterless exception type in the tasks namespace.
 */
using System;

namespace U3D.Threading.Tasks
{
    class TaskAbortException : Exception
    {
        public TaskAbortException()
        {
        }
    }
}
