/*
 * Holds jobs and drives them from repeated Update calls. Each call starts every Waiting job
 * through Task.Run and drops the jobs that reached Complete.
 */
using System;
using System.Collections.Generic;
using U3D.Threading;
using U3D.Threading.Tasks;

/// <summary>
/// 任务管道
/// </summary>
public class JobPipeline
{
    List<IJob> pipeline = new List<IJob>();

    /// <summary>
    /// 添加任务
    /// </summary>
    /// <param name="job">Job.</param>
    public void Add(IJob job)
    {
        pipeline.Add(job);
    }

    /// <summary>
    /// 从管道中移除任务
    /// </summary>
    /// <param name="job">Job.</param>
    public void Remove(IJob job)
    {
        pipeline.Remove(job);
    }

    public void AbortAndRemoveJobOfGroup(int groupID)
    {
        List<IJob> toRemove = new List<IJob>();
        foreach (var item in pipeline)
        {
            if (item.ID == groupID)
            {
                //终止任务
                if (item.State == JobState.Waiting || item.State == JobState.Working)
                {
                    item.Abort();
                }

                toRemove.Add(item);
            }
        }

        // Matching jobs are collected first and removed afterwards, since removing inside the
        // foreach would invalidate the enumerator; jobs no longer Waiting or Working are removed
        // without Abort.
        pipeline.RemoveAll(toRemove.Contains);
    }

    public void Update()
    {
        foreach (var job in pipeline)
        {
            if (job.State == JobState.Waiting)
            {
                Task.Run(job.Work, null);
                // Set right after queuing, so the next Update does not start the job again before
                // Work sets the state itself.
                job.State = JobState.Working;
            }
        }

        //移除已完成的作业
        pipeline.RemoveAll((IJob job) => { return job.State == JobState.Complete; });
    }
}
