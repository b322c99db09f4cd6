/*
 * Tests archive extraction and the file index kept over a folder. Zip writes uncompressed archives
 * to disk and returns their bytes, so one archive can be queued by path on an UnzipManager and
 * also passed as bytes to UpdateRes.SaveZip. The first test queues three archives, runs frames
 * until every callback has fired, then checks the callback order, the extracted files, the refusal
 * of an entry that escapes its folder, and the progress values. The second builds a FileStorage
 * over files already on disk and checks lookup, Add, path conversion, the space total and
 * DeleteAll.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

/// <summary>
/// UnzipManager on archives made here, and FileStorage on a folder of files.
/// </summary>
public class FilesTests
{
    static byte[] Zip(string path, params (string name, byte[] data)[] entries)
    {
        // The using closes the archive before the read, so the bytes returned are the finished
        // file.
        using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            foreach (var e in entries)
                using (var s = zip.CreateEntry(e.name, CompressionLevel.NoCompression).Open()) s.Write(e.data, 0, e.data.Length);
        return File.ReadAllBytes(path);
    }

    [Fact]
    public void UnzipsQueuedArchivesOneByOneWithProgressAndFailsABadEntryWithItsMessage()
    {
        using (var run = new DlRun())
        {
            var unzip = run.Managers.AddComponent<UnzipManager>();
            var big = run.Serve("big.bin", 8000000);
            var small = run.Serve("small.txt", 100);
            Directory.CreateDirectory(run.Local(""));
            var one = Zip(run.Local("one.zip"), ("res/big.bin", big), ("small.txt", small));
            Zip(run.Local("two.zip"), ("small.txt", small));
            // This entry name climbs one level above the "bad" folder; the test later checks that
            // nothing was written there.
            Zip(run.Local("bad.zip"), ("../outside.txt", small));
            var progress = new List<float>();
            var results = new List<string>();
            // All three are queued before any frame runs, and results is expected in queue order,
            // so the archives are processed one after another.
            foreach (var name in new[] { "one", "two", "bad" })
                unzip.Unzip(run.Local(name + ".zip"), run.Local(name), () => results.Add(name), e => results.Add(name + ": " + e), progress.Add);
            // Frames without a pause ask each archive's progress right after it starts.
            Player.RealTimePacing = 0f;
            // The frame limit is lifted because the 8 MB entry may take many frames to extract.
            Assert.True(Player.RunUntil(() => results.Count == 3, int.MaxValue));

            // The failure message ends with the entry name exactly as the archive stores it.
            Assert.Equal(new[] { "one", "two", "bad: Zip entry resolves outside the destination folder: ../outside.txt" }, results);
            Assert.Equal(big, File.ReadAllBytes(run.Local("one/res/big.bin")));
            Assert.Equal(small, File.ReadAllBytes(run.Local("two/small.txt")));
            Assert.False(File.Exists(run.Local("outside.txt")));
            // At least one report must fall strictly between 0 and 1, so progress is reported
            // partway through an archive.
            Assert.Contains(progress, p => p > 0f && p < 1f);
            Assert.DoesNotContain(progress, float.IsNaN);
            // UpdateRes unpacks the same archive, whose subfolder has no entry of its own.
            Assert.True(UpdateRes.SaveZip(run.Local("three"), null, one));
            // The archive has no entry for the res folder itself, so SaveZip must create it from
            // the file's path.
            Assert.Equal(big, File.ReadAllBytes(run.Local("three/res/big.bin")));
        }
    }

    [Fact]
    public void StorageIndexesAnExistingFolderAddsFindsAndDeletesAll()
    {
        using (var run = new DlRun())
        {
            var dir = run.Local("storage");
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "a.png"), new byte[300]);
            File.WriteAllBytes(Path.Combine(dir, "b.zip"), new byte[200]);
            File.WriteAllBytes(run.Local("c.bin"), new byte[50]);
            var storage = new FileStorage.FileStorage("Test", 1000);
            // An empty directory is expected to throw ArgumentNullException rather than another
            // argument exception.
            Assert.Throws<System.ArgumentNullException>(() => storage.Create(""));
            storage.Create(dir);

            FileStorage.StorageFileInfo info;
            // Entries are looked up by file name without its extension: "b" finds b.zip with its
            // 200 bytes.
            Assert.True(storage.TryGet("b", out info));
            Assert.Equal(Path.Combine(dir, "b.zip"), info.path);
            Assert.Equal(200, info.size);
            // c.bin lies outside the storage folder but is added by its full path; adding a path
            // that does not exist must leave no entry.
            storage.Add("c", run.Local("c.bin"));
            storage.Add("d", run.Local("no-such-file"));
            Assert.True(storage.Contains("a"));
            Assert.True(storage.Contains("c"));
            Assert.False(storage.Contains("d"));
            // A relative path with forward slashes is placed under the storage folder using the
            // platform's separator.
            Assert.Equal(Path.Combine(dir, "x", "y.png"), storage.ConvertToStorageLocal("x/y.png"));
            // 500 is a.png plus b.zip (300 + 200); the 50 bytes of c.bin added through Add are not
            // counted.
            Assert.Equal(500, storage.CurrentSpace);

            // DeleteAll is expected to remove the folder itself and clear every entry, including
            // c, which was added from outside it.
            storage.DeleteAll();
            Assert.False(Directory.Exists(dir));
            Assert.False(storage.Contains("a"));
            Assert.False(storage.TryGet("c", out info));
        }
    }
}
