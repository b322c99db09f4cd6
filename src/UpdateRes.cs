/*
 * Downloads a zip archive from url and unpacks it into output_dir, tracking a state and a combined
 * progress value. Wait_LoadDown is a coroutine that waits for the WWW request, calls SaveZip on
 * success and then sets the state to zip_finish. GetProgress weights the download at 90 percent
 * and the unpack at 10. SaveZip streams entries from memory to disk and skips any entry that
 * IsInsideDirectory finds resolving outside the output directory.
 */
using System;
using System.Collections;
using LuaFramework;
using UnityEngine;

public class UpdateRes
{
	public string output_dir = Util.DataPath;
	public string url;

	/// <summary>
	/// GetProgress treats check_no_need_update as complete.
	/// </summary>
	public UpdateRes.UpdateState state;

	WWW www;

	/// <summary>
	/// Static, so it is shared by all instances; each download starts it again at 0 and a successful
	/// unpack sets it to 1.
	/// </summary>
	static float zip_progress;

	public float GetProgress()
	{
		if (state == UpdateState.check_no_need_update)
		{
			return 1;
		}

		if (www != null)
		{
			// Example: half downloaded and not yet unpacked gives 0.5*0.9 + 0 = 0.45; after a
			// successful unpack the value is 1.
			return www.progress*0.9f + zip_progress*0.1f;
		}
		return 0;
	}

	public IEnumerator Wait_LoadDown()
	{	
		zip_progress = 0;
		www = new WWW(url);
		// Yields until the request completes, so the checks below run after the download has
		// ended.
		yield return www;
		try
		{
            if (www.isDone)
			{
				if (www.error == null)
				{
					state = UpdateState.zip_doing;

					Debug.Log("下载成功");
					string outpath = Util.DataPath;
					Debug.Log(outpath);
					if (!System.IO.Directory.Exists(outpath))
						System.IO.Directory.CreateDirectory(outpath);

                    if(!SaveZip(output_dir, url, www.bytes))
                    {
                        // The tip has no callback, so its button quits the application.
                        TipWindow.Instance.ShowWindow("ERROR_UNZIP");
                    }
				}
				else
				{
					Debug.Log(www.error);
				}
				// Reached on both success and download error, so zip_finish alone does not mean
				// files were written.
				state = UpdateState.zip_finish;
			}
		}
		catch (Exception)
		{
			Debug.LogError("超时！3");
			// Same quit-only tip as the unzip failure.
			TipWindow.Instance.ShowWindow("ERROR_NETWORK");
		}
	}

	public static bool SaveZip(string output_dir, string url, byte[] ZipByte, string password = null)
    {
		var result = true;
		// Sets a library-wide default so entry names are decoded as UTF-8; this affects every
		// later SharpZipLib use in the process.
		ICSharpCode.SharpZipLib.Zip.ZipConstants.DefaultCodePage = System.Text.Encoding.UTF8.CodePage;

		System.IO.FileStream fs = null;
        ICSharpCode.SharpZipLib.Zip.ZipInputStream zipInputStream = null;
        ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry = null;
        Debug.Log("开始解压：" + output_dir);
		if (!System.IO.Directory.Exists(output_dir))
			System.IO.Directory.CreateDirectory(output_dir);

		try
        {
			System.IO.Stream stream = new System.IO.MemoryStream(ZipByte);
            zipInputStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(stream);
            // A null or empty password reads the archive without decryption.
            if (!string.IsNullOrEmpty(password))
				zipInputStream.Password = password;

            while ((zipEntry = zipInputStream.GetNextEntry()) != null)
            {
                if (!string.IsNullOrEmpty(zipEntry.Name))
                {
                    var zipPath = System.IO.Path.Combine(output_dir, zipEntry.Name);
                    // An entry such as ../x.txt resolves outside output_dir and is skipped instead
                    // of written.
                    if (!IsInsideDirectory(output_dir, zipPath))
                    {
                        Debug.LogError("跳过解压目录之外的文件：" + zipEntry.Name);
                        continue;
                    }
                    // Normalises backslashes so the trailing '/' test below also catches directory
                    // entries stored with '\'.
                    zipPath = zipPath.Replace('\\', '/');

                    if (zipPath.EndsWith("/"))
                    {
                        System.IO.Directory.CreateDirectory(zipPath);
                    }
                    else
                    {
                        // Archives may list files in subfolders without separate folder entries.
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(zipPath));
                        if (System.IO.File.Exists(zipPath))
                        {
                            System.IO.File.Delete(zipPath);
                        }
                        fs = System.IO.File.Create(zipPath);
                        int size = 2048;
                        byte[] data = new byte[size];

                        // Copies in 2048-byte chunks until Read returns 0 at the end of the entry.
                        while (size > 0)
                        {
                            size = zipInputStream.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                fs.Write(data, 0, size);
                            }
                        }

                        fs.Close();
                        fs = null;
                    }
                }
            }
            // Set only after every entry is handled; an exception leaves it unchanged and makes
            // the method return false, while files already written stay in place.
            zip_progress = 1;
            Debug.Log("解压完成");
        }
        catch (Exception e)
        {
            Debug.LogError("解压失败！" + e.ToString());
            result = false;
        }
        finally
        {
            if (fs != null)
            {
                fs.Close();
                fs.Dispose();
            }
            if (zipInputStream != null)
            {
                zipInputStream.Close();
                zipInputStream.Dispose();
            }
            if (zipEntry != null)
            {
                zipEntry = null;
            }
            GC.Collect();
            GC.Collect(1);
        }

        return result;
    }

	private static bool IsInsideDirectory(string baseDir, string path)
	{
		// An empty base means the current directory.
		string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
		// Appending the separator stops /data/res from matching /data/res2/file.
		if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString()))
			root += System.IO.Path.DirectorySeparatorChar;
		string full = System.IO.Path.GetFullPath(path);
		// The comparison is ordinal, so case must match exactly.
		return full.StartsWith(root, StringComparison.Ordinal);
	}

    public enum UpdateState
    {
		checking,
		check_no_need_update,
		check_need_update,
		downloading,
		zip_doing,
		zip_finish
	}
}
