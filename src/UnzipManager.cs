/*
 * Queues zip-extraction jobs and runs them one at a time. Unzip records a job, and Update starts
 * the next queued job on a task. While that job runs, Update reports its progress, then calls the
 * success or failure callback. The worker and Update share only the Unzipper fields: the worker
 * writes the sizes, Error and finally Complete, and Update reads them. Each entry's path is
 * checked to stay under the destination folder before anything is written.
 */
using System.Collections.Generic;
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

using U3D.Threading.Tasks;
using U3D.Threading;
using UnityEngine;
using MyGame.GameObjects.Components;

public class UnzipManager : Singleton<UnzipManager>
{
    public class Unzipper
    {
        public string Src;
        public string Dst;
        public Action OnSuccess;
        public Action<string> OnFail;
        public Action<float> OnUpdate;

        public long TotalZipSize;
        public long UnzipSize;

        public bool Complete = false;
        public string Error;
    }

    List<Unzipper> zippers = new List<Unzipper>(8);
    Unzipper currentZipper;

    public UnzipManager()
    {
    }

    /// <summary>
    /// A request whose src and dst match a job still waiting in the queue is dropped, along with
    /// its callbacks. A started job has already left the list, so the same pair can be queued
    /// again.
    /// </summary>
    public void Unzip(string src, string dst, Action onSuccess, Action<string> onFail, Action<float> onUpdate)
    {
        var unzipper = zippers.Find((zip) => {
            return zip.Src == src && zip.Dst == dst;
        });

        if (unzipper == null)
        {
            unzipper = new Unzipper();
            unzipper.Src = src;
            unzipper.Dst = dst;
            unzipper.OnSuccess = onSuccess;
            unzipper.OnFail = onFail;
            unzipper.OnUpdate = onUpdate;
            zippers.Add(unzipper);
        }
    }

    void Update()
    {
        // Only one job runs at a time; a new one is taken from the queue only after the current
        // one has finished and been cleared.
        if (currentZipper == null) // Check waiting zippers
        {
            if (zippers.Count > 0)
            {
                var zipper = zippers[0];
                zippers.RemoveAt(0);
                StartUnzip(zipper);
            }
        }
        else
        {
            if (currentZipper.Complete)
            {
                if (!string.IsNullOrEmpty(currentZipper.Error))
                {
                    if (currentZipper.OnFail != null)
                        currentZipper.OnFail(currentZipper.Error);
                }
                else
                {
                    if (currentZipper.OnSuccess != null)
                        currentZipper.OnSuccess();
                }
                currentZipper = null;
            }
            else
            {
                // The ratio can pass 1 when the content expands more than 1.5 times. For example,
                // a 1000-byte archive gives TotalZipSize 1500, so 750 decompressed bytes report
                // 0.5 and 2000 bytes report about 1.33.
                if (currentZipper.OnUpdate != null && currentZipper.TotalZipSize > 0)
                    currentZipper.OnUpdate((float)currentZipper.UnzipSize / currentZipper.TotalZipSize);
            }
        }
    }

    void StartUnzip(Unzipper zipper)
    {
        Task.Run(delegate
        {
            UnzipFileThread(zipper);
        });
        currentZipper = zipper;
    }

    void UnzipFileThread(Unzipper zipper)
    {
        ZipEntry zipEntry = null;
        FileStream streamWriter = null;
        string curFile = zipper.Dst;
        ZipInputStream zipStream = null;
        // This sets a static value in the library, so entry names are decoded as UTF-8 for every
        // zip read in the process from then on.
        ZipConstants.DefaultCodePage = System.Text.Encoding.UTF8.CodePage;
        try
        {
            string directoryName = Path.GetDirectoryName(zipper.Dst);
            if (!Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
            var fileStream = File.Open(zipper.Src, FileMode.Open);
            zipStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(fileStream);
            // The progress denominator is taken as 1.5 times the archive's byte length.
            zipper.TotalZipSize = Mathf.FloorToInt(fileStream.Length * 1.5f);
            while ((zipEntry = zipStream.GetNextEntry()) != null)
            {
                if (String.IsNullOrEmpty(zipEntry.Name))
                    continue;
                string fileName = zipEntry.Name;

                curFile = Path.Combine(zipper.Dst, fileName);
                // Backslashes become forward slashes so that directory entries are caught by the
                // trailing "/" check below.
                curFile = curFile.Replace('\\', '/');
                // For example, Dst "/data/out" with entry "../x" resolves to "/data/x", which
                // fails this check and ends the whole extraction through the catch block.
                if (!IsInsideFolder(curFile, zipper.Dst))
                {
                    throw new IOException("Zip entry resolves outside the destination folder: " + fileName);
                }
                var fileInfo = new FileInfo(curFile);
                string fileDir = fileInfo.DirectoryName;
                if (!Directory.Exists(fileDir))
                {
                    Directory.CreateDirectory(fileDir);

                }

                if (curFile.EndsWith("/"))
                {
                    if (!Directory.Exists(curFile))
                    {
                        Directory.CreateDirectory(curFile);
                    }
                    continue;
                }
                if (File.Exists(curFile))
                {
                    File.Delete(curFile);
                }
                streamWriter = File.Create(curFile);

                int size = 2048;
                byte[] bytes = new byte[size];
                while (true)
                {
                    // Read returns 0 at the end of the current entry, which ends this loop;
                    // UnzipSize counts decompressed bytes.
                    size = zipStream.Read(bytes, 0, bytes.Length);
                    zipper.UnzipSize += size;
                    if (size > 0)
                    {
                        streamWriter.Write(bytes, 0, size);
                    }
                    else
                    {
                        break;
                    }

                }

                streamWriter.Close();
                streamWriter = null;
            }
        }
        catch (Exception ex)
        {
            // Only the message is kept, and files already written stay on disk.
            zipper.Error = ex.Message;
            Debug.LogException(ex);
        }
        finally
        {
            // This is non-null only when an exception interrupted an entry mid-write.
            if (streamWriter != null)
            {
                streamWriter.Close();
                streamWriter.Dispose();
            }

            if (zipStream != null)
            {
                zipStream.Close();
                zipStream.Dispose();
            }

            if (zipEntry != null)
                zipEntry = null;

            System.GC.Collect();
            System.GC.Collect(1);

            // Complete is set last, after Error and cleanup, so Update sees a finished job only
            // once its outcome is final.
            zipper.Complete = true;
        }
    }

    /// <summary>
    /// Full paths are compared with trailing separators trimmed. A path equal to the folder counts
    /// as inside, and the added separator keeps "/data/outer" from matching "/data/out".
    /// </summary>
    private static bool IsInsideFolder(string path, string folder)
    {
        string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        return full == root || full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal);
    }

}
