/*
 * Runs the segmented download by hand against a local server, with a JobPipeline that is updated
 * on the test thread. RunPipeline adds the jobs and pumps Update until each one is Complete or
 * Maintenance, the state these jobs end in when they fail. The test finds the file's size, fetches
 * three slices (one of them resumed from a part file), merges the slices, then checks a chunked
 * response and a server that ignores Range.
 */
using System.IO;
using System.Linq;
using System.Threading;
using U3D.Threading.Tasks;
using Xunit;

/// <summary>
/// The segmented download: FileSizeRequestJob, HttpJob slices and MergeJob run by a JobPipeline.
/// </summary>
public class SegmentedDownloadTests
{
    static bool RunPipeline(JobPipeline pipeline, params IJob[] jobs)
    {
        foreach (var job in jobs) pipeline.Add(job);
        // Update runs inside the spin on this thread; after 10 seconds the call returns false if
        // any job is still running.
        return SpinWait.SpinUntil(() => { pipeline.Update(); return jobs.All(j => j.State == JobState.Complete || j.State == JobState.Maintenance); }, 10000);
    }

    [Fact]
    public void AFileIsFetchedInSlicesAndMergedInOrder()
    {
        using (var run = new DlRun())
        {
            var data = run.Serve("big.bin", 10000);
            var pipeline = new JobPipeline();
            var size = new FileSizeRequestJob(run.Files + "big.bin");
            var missing = new FileSizeRequestJob(run.Files + "missing.bin");
            Assert.True(RunPipeline(pipeline, size, missing));
            Assert.Equal(JobState.Complete, size.State);
            Assert.Equal(10000, size.FileSize);
            // A missing file ends in Maintenance, and its exception is tagged with the job's name.
            Assert.Equal(JobState.Maintenance, missing.State);
            Assert.Equal("FileSizeRequestJob", missing.Exception.Tag);

            // Slice 1 already holds 1000 bytes from an earlier run, so it asks only for the rest.
            var slices = new[] { 0, 4000, 8000 }.Select(head => new HttpJob(run.Files + "big.bin", head, System.Math.Min(4000, size.FileSize - head))
                { LocalPath = run.Local("big.bin.part" + head) }).ToArray();
            Directory.CreateDirectory(run.Local(""));
            // The part file holds the real bytes 4000 to 4999, so after the resume the merged file
            // can match the source.
            File.WriteAllBytes(slices[1].LocalPath, data.Skip(4000).Take(1000).ToArray());
            Assert.True(RunPipeline(pipeline, slices));
            Assert.All(slices, s => Assert.Equal(JobState.Complete, s.State));
            // The Range headers are sorted by length and then by text, so the order in which the
            // requests arrive does not matter.
            Assert.Equal(new[] { "bytes=0-3999", "bytes=5000-7999", "bytes=8000-9999" },
                run.Gets("big.bin").Where(l => l.Contains("Range")).Select(l => l.Split(' ').Last()).OrderBy(r => r.Length).ThenBy(r => r));

            var merge = new MergeJob(slices.Select(s => s.LocalPath).ToArray(), run.Local("big.bin"));
            Assert.True(RunPipeline(pipeline, merge));
            Assert.Equal(JobState.Complete, merge.State);
            Assert.Equal(data, File.ReadAllBytes(run.Local("big.bin")));
            // The merge is expected to delete each part file once it has been joined.
            Assert.All(slices, s => Assert.False(File.Exists(s.LocalPath)));

            // A slice sent chunked, without a Content-Length, is read all the same.
            run.Server.Chunked = true;
            var chunked = new HttpJob(run.Files + "big.bin", 2000, 3000) { LocalPath = run.Local("chunked") };
            Assert.True(RunPipeline(pipeline, chunked));
            // Start 2000 with length 3000 covers bytes 2000 to 4999 of the source.
            Assert.Equal(data.Skip(2000).Take(3000), File.ReadAllBytes(chunked.LocalPath));
            // A whole file sent for a range is no slice: the job fails.
            run.Server.IgnoreRange = true;
            var whole = new HttpJob(run.Files + "big.bin", 2000, 3000) { LocalPath = run.Local("whole") };
            Assert.True(RunPipeline(pipeline, whole));
            // The spin still ends because Maintenance counts as finished; here it marks the failed
            // slice.
            Assert.Equal(JobState.Maintenance, whole.State);
        }
    }
}
