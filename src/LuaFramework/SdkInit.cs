/*
 * Startup task that is polled by Tick and finishes once Firebase reports it is initialised or more
 * than one second has passed since its first Tick.
 */
using System;

namespace LuaFramework
{
    class SdkInit : StartupTask
    {
        private bool is_start = false;
        private TimeSpan startTime = new TimeSpan(DateTime.Now.Ticks);

        public SdkInit(GameStartupWorkflow workflow, string task_name, int power) : base(workflow, task_name, power)
        {
        }

        public override void Start()
        {
        }

        public override void Tick()
        {
            if (!is_start)
            {
                is_start = true;
                // The clock starts at the first Tick rather than at construction, so the limit
                // counts from when this task heads the list.
                startTime = new TimeSpan(DateTime.Now.Ticks);
            }
            // Duration keeps the difference positive.
            TimeSpan elapsed = startTime.Subtract(new TimeSpan(DateTime.Now.Ticks)).Duration();

            if (FirebaseHelper.IsFirebaseInited()
                || elapsed.TotalSeconds > 1)
            {
                workflow.OnTaskFinish(this, false);
            }
        }
    }
}
