/*
 * Downloads the resource zip that CheckResVersion marked on the workflow, checks its MD5, unzips
 * it into Util.DataPath and promotes the new version files. Start reads need_update_res and
 * update_res_url, and DownloadFromServer passes the URL to AssetsManager. The success callback
 * there checks the MD5 and calls DecompressZip, and UnzipManager's success callback renames the
 * files and finishes the task. Each failure along that chain reports an error whose retry action
 * downloads again from the same workflow URL. Wait_LoadDown with SaveZip is a second route that
 * fetches with WWW, unzips from memory and finishes the task directly.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using LuaFramework;
using MyGame.GameObjects.Components;
public class DownloadRes : StartupTask
{
    /// <summary>
    /// Kept in a field so the request object lives across the yield in Wait_LoadDown.
    /// </summary>
    WWW www;

    public DownloadRes(GameStartupWorkflow workflow, string task_name, int power)
        : base(workflow, task_name, power)
    {
    }

    public override void Tick()
    {
        
    }

    public override void Start()
    {
        // Same gate as CheckResVersion: outside the loading scene nothing is downloaded.
        if (!workflow.gm.StartFromLoadingScene)
        {
            TaskSkip();
        }
        else  if (workflow.need_update_res && workflow.update_res_url != null)
        {
            // Both the flag and a URL are needed. With need_update_res false the task is skipped,
            // even if a URL remains from an earlier check.
            workflow.SetDownloadingTip();
            DownloadFromServer();
        }
        else
        {
            TaskSkip();
        }
    }

    private void DownloadFromServer()
    {
        string url = workflow.update_res_url;
        // Callbacks are given in the order success, error, progress.
        Singleton<AssetsManager>.Instance.Get(string.Empty, url, 100, DownloadSucCallback, DownloadErrorCallback, DownloadUpdateCallback);
        // Reports zero first, so the progress display starts empty before the first progress
        // callback arrives.
        workflow.OnProgress(this, 0);
    }

    /// <summary>
    /// 下载过程中回调
    /// </summary>
    /// <param name="arg"></param>
    private void DownloadUpdateCallback(DownloadProgressChangedEventArg arg)
    {
        // arg.Progress is passed on exactly as received, with no scaling.
        workflow.OnProgress(this, arg.Progress);
    }

    /// <summary>
    /// 下载出错回调
    /// </summary>
    /// <param name="arg"></param>
    private void DownloadErrorCallback(DownloadFailedEventArg arg)
    {
        Debug.LogError("下载出错，信息：" + arg.Error.ErrorMsg);
        // The retry calls DownloadFromServer rather than Start, so the gate checks are not
        // repeated and the same workflow URL is used.
        workflow.OnTaskError(this, "An error happens when downloading. Please retry.", () =>
        {
            DownloadFromServer();
        });
    }

    /// <summary>
    /// 下载成功回调
    /// </summary>
    /// <param name="arg"></param>
    private void DownloadSucCallback(DownloadSuccessedEventArg arg)
    {
        string tempFilePath = arg.LocalPath;
        Debug.Log("下载成功，路径：" + tempFilePath);
        //md5校验
        if (string.IsNullOrEmpty(workflow.md5) || Util.md5file(tempFilePath) == workflow.md5)
        {
            string output_dir = Util.DataPath;
            if (!Directory.Exists(output_dir))
            {
                Directory.CreateDirectory(output_dir);
            }
            // Unzipping runs through UnzipManager callbacks, so the task ends later in UnZIPSuc or
            // UnZIPFailed, not here.
            DecompressZip(tempFilePath, output_dir);
        }
        else
        {
            Debug.LogError("大厅包MD5校验失败！");
            // The bad zip is deleted so that the retry downloads it again rather than reading it from storage.
            File.Delete(tempFilePath);
            workflow.OnTaskError(this, "An error happens when downloading. Please retry.", () =>
            {
                DownloadFromServer();
            });
        }
    }
    #region 和通知层的接口
    /// <summary>
    /// 推送远程下载状态到 登录界面
    /// </summary>
    /// <param name="zip_progress"></param>
    public void NotifyProgress(float zip_progress)
    {
    }
    #endregion

    #region 远程下载
    public IEnumerator Wait_LoadDown()
    {
        string output_dir = Util.DataPath; //output_dir为数据文件输出目录。例如./StreamingAssets/version/lobby/
        Debug.LogError(output_dir);
        string url = workflow.update_res_url;

        www = new WWW(url);
        // The try starts after the yield because C# does not allow a yield return inside a try
        // block that has a catch clause.
        yield return www;
        try
        {
            if (www.isDone)
            {
                if (www.error == null)//WWW下载OK
                {
                    Debug.Log("下载成功");

                    string temp_path = Util.DataPath;
                    Debug.Log(temp_path);
                    if (!Directory.Exists(temp_path))
                    {
                        Directory.CreateDirectory(temp_path);
                    }
                    // output_dir and temp_path are both Util.DataPath, so the directory made above
                    // is the one SaveZip writes into.
                    if (!SaveZip(output_dir, www.bytes))
                    {
                        //解压过程中发生错误
                        workflow.OnTaskError(this, "ERROR_UNZIP");
                    }
                    else
                    {
                        // This route finishes right after unzipping; it does not run the
                        // version-file renames or InitFileInfo that UnZIPSuc does.
                        workflow.OnTaskFinish(this);
                    }
                }
                else
                {
                    Debug.Log(www.error);
                    workflow.OnTaskError(this, www.error);
                }
            }
        }
        catch (System.Exception)
        {
            // Exceptions from the directory calls, or from SaveZip before its own try block, land
            // here and are reported with no retry action.
            Debug.LogError("更新包下载中发生异常");
            workflow.OnTaskError(this, "ERROR_NETWORK");
        }
    }
    #endregion
    #region 解压缩及其它
    public bool DecompressZip(string zip_path, string dest_dir)
    {
        Debug.Log("开始解压：" + dest_dir);
        if (!Directory.Exists(dest_dir))
        {
            Directory.CreateDirectory(dest_dir);
        }
        // Callbacks are given in the order success, failure, progress. The true returned below
        // only means the unzip was started.
        Singleton<UnzipManager>.Instance.Unzip(zip_path, dest_dir, UnZIPSuc, UnZIPFailed, UnZIPUpdate);
        return true;
    }

    private void UnZIPSuc()
    {
        Debug.Log("解压完成");
        string temp_path = Util.DataPath;
        // Only the top level of the data directory is searched; for example, "a_version_temp.txt"
        // replaces "a_version.txt".
        string[] files = Directory.GetFiles(temp_path, "*_version_temp.txt", SearchOption.TopDirectoryOnly);
        string temp_name;
        foreach (var temp_file in files)
        {
            temp_name = temp_file.Replace("_version_temp.txt", "_version.txt");
            Debug.Log("替换大厅版本文件");
            Util.ReplaceFile(temp_file, temp_name);
        }
        // Called after the version files are swapped and before OnTaskFinish, so it runs against
        // the new files.
        Singleton<AssetsManager>.Instance.assetsStorage.InitFileInfo();
        workflow.OnTaskFinish(this);
    }

    private void UnZIPFailed(string msg)
    {
        Debug.Log("解压失败：" + msg);
        // A failed unzip retries the whole download, not just the unzip.
        workflow.OnTaskError(this, "An error happens when downloading. Please retry.", () =>
        {
            DownloadFromServer();
        });
    }

    /// <summary>
    /// Unzip progress is not passed to the workflow, so the display keeps the download's last
    /// value.
    /// </summary>
    private void UnZIPUpdate(float progress)
    {

    }

    /// <summary>
    /// 从ZIP文件中解压所有文件
    /// zipByte:文件流
    /// output_dir：解压输出目录
    /// password：密码
    /// </summary>
    public static bool SaveZip(string output_dir, byte[] ZipByte, string password = null)
    {
        bool saveResult = true;

        FileStream fs = null;
        ICSharpCode.SharpZipLib.Zip.ZipInputStream zipStream = null;
        ICSharpCode.SharpZipLib.Zip.ZipEntry ent = null;

        Debug.Log("开始解压：" + output_dir);

        string fileName;                                        //每个文件的名称
        // This is a static library setting, so UTF-8 entry names apply to every later SharpZipLib
        // use in the process.
        ICSharpCode.SharpZipLib.Zip.ZipConstants.DefaultCodePage = System.Text.Encoding.UTF8.CodePage;
        if (!Directory.Exists(output_dir))
        {
            Directory.CreateDirectory(output_dir);
        }

        #region 写文件
        try
        {
            Stream stream = new MemoryStream(ZipByte);

            #region 读文件
            zipStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(stream);

            if (!String.IsNullOrEmpty(password))//密码不为空
            {
                zipStream.Password = password;//密码
            }
            int size = 2048;
            byte[] buffer = new byte[size];
            while ((ent = zipStream.GetNextEntry()) != null) //读文件中的每一项目
            {
                // Reset for each entry because the copy loop below exits with size at 0. Without
                // the reset, every entry after the first would be created empty.
                size = 2048;
                //读取文件
                if (!string.IsNullOrEmpty(ent.Name))
                {
                    fileName = Path.Combine(output_dir, ent.Name);
                    fileName = fileName.Replace('\\', '/');
                    // An entry such as "../x" resolves outside output_dir and throws, which makes
                    // SaveZip return false. Files already written stay on disk.
                    if (!IsInsideDir(output_dir, fileName))
                    {
                        throw new IOException("Zip entry is outside the output directory: " + ent.Name);
                    }
                    //如果是文件夹则创建；如果不是文件夹（是文件）则写入数据
                    if (ent.IsDirectory)
                    {
                        if (!Directory.Exists(fileName))
                        {
                            Directory.CreateDirectory(fileName);
                        }
                        continue;
                    }
                    else
                    {
                        FileInfo fi = new FileInfo(fileName);
                        string fileDir = fi.DirectoryName;
                        if (!Directory.Exists(fileDir))
                        {
                            Directory.CreateDirectory(fileDir);
                        }
                    }

                    if (File.Exists(fileName))//删掉已经存在的文件
                    {
                        File.Delete(fileName);
                    }

                    fs = File.Create(fileName);
                    while (size > 0)
                    {
                        // Read returns 0 at the end of the current entry, which ends the copy for
                        // that file.
                        size = zipStream.Read(buffer, 0, buffer.Length);
                        if (size > 0) fs.Write(buffer, 0, size);
                    }
                    fs.Close();
                    // Cleared so the finally block does not close a stream that is already closed.
                    fs = null;
                }
            }
            Debug.Log("解压完成");
            #endregion
        }
        catch (System.Exception ex)
        {
            Debug.LogError("解压失败！" + ex.ToString());
            saveResult = false;

        }
        finally
        {
            // Closes a file left open when an exception stops a write partway through.
            if (fs != null)
            {
                fs.Close();
                fs.Dispose();
            }
            if (zipStream != null)
            {
                zipStream.Close();
                zipStream.Dispose();
            }
            if (ent != null)
            {
                ent = null;
            }
            GC.Collect();
            GC.Collect(1);
        }
        #endregion

        return saveResult;
    }

    private static bool IsInsideDir(string baseDir, string path)
    {
        // The trailing slash stops a sibling such as "/data/outside/x" from matching a base of
        // "/data/out".
        string root = Path.GetFullPath(baseDir).Replace('\\', '/').TrimEnd('/') + "/";
        string full = Path.GetFullPath(path).Replace('\\', '/');
        // The comparison is ordinal, so the match is case sensitive.
        return full.StartsWith(root, StringComparison.Ordinal);
    }
    #endregion
}
