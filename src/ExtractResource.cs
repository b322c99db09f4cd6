/*
 * Decides at startup whether packed resources must be copied into the writable data directory, and
 * copies a filtered set of them in a coroutine if so. CheckExtractResource runs from Start and
 * compares the downloaded and packed lobby resource versions. When extraction is needed it starts
 * OnExtractResource through the workflow; otherwise it skips the task. Extraction wipes the data
 * directory, copies the file list and then the matching entries, hands temporary version files to
 * Util.ReplaceFile, and reports the task finished. A separate helper pair compares and records the
 * application version in a game.version file inside the data directory.
 */
using System;
using System.IO;

using LuaFramework;

using UnityEngine;
using UnityEngine.Networking;

public class ExtractResource : StartupTask
{
	public ExtractResource(GameStartupWorkflow workflow, string task_name, int power)
		: base(workflow, task_name, power)
	{
	}

	/// <summary>
	/// Empty because all work happens in Start and the extraction coroutine.
	/// </summary>
	public override void Tick()
	{
	}

	public override void Start()
	{
		CheckExtractResource();
	}

	//母包大版本变更后删除解压包
	public void CheckMainVersion()
    {
		// A missing or unreadable version file leaves local_version empty, so any stored text that
		// differs from Application.version deletes the whole data directory, and so does having no
		// stored text at all.
		Debug.Log(string.Concat("当前apk大版本: ", Application.version));
		string app_version = Application.version;
		string version_file_path = GetVersionFilePath();
		string local_version = string.Empty;

		if (File.Exists(version_file_path))
		{
			try
			{
				local_version = File.ReadAllText(version_file_path);
				Debug.Log(string.Concat("被覆盖apk大版本: ", local_version));
			}
			catch
			{
				local_version = string.Empty;
				Debug.LogError("读取被覆盖apk大版本文件出错");
			}
		}
		else
		{
			Debug.Log("本地没有版本信息文件，为首次安装");
		}

		if (app_version != local_version)
		{
			RemoveResDirectory();
		}
	}

	private static string GetVersionFilePath()
	{
		// The version file lives inside DataPath, so RemoveResDirectory deletes it too.
		return Path.Combine(Util.DataPath, "game.version");
	}

	private static void RemoveResDirectory()
	{
		Debug.Log("删除母包解压目录");
		// Deletes recursively, taking any previously extracted or downloaded resources with it.
		if (Directory.Exists(Util.DataPath))
			Directory.Delete(Util.DataPath, true);
	}

	/// <summary>
	/// Writes into DataPath without creating it, so the directory must already exist or
	/// File.WriteAllText throws.
	/// </summary>
	private static void SaveCurrentApplicationVersion()
	{
		string app_version = Application.version;
		string version_file_path = GetVersionFilePath();

		if (File.Exists(version_file_path))
		{
			File.Delete(version_file_path);
		}

		Debug.Log("保存当前版本信息：" + app_version);
		File.WriteAllText(version_file_path, app_version);
	}

	public void CheckExtractResource()
    {
		var vr_lob_remote = MyGame.VersionReader.GetLobbyVersion();
		var vr_lob_in_pack = MyGame.VersionReader.GetLobbyVersionInPack();
		Debug.Log("虚拟目录资源版本号：" + vr_lob_remote + " 包内资源版本号：" + vr_lob_in_pack);

		// Debug builds, and launches that do not begin in the loading scene, never extract.
		if (AppConst.DebugMode || !workflow.gm.StartFromLoadingScene)
		{
			workflow.ReadTipsTxt();
			TaskSkip();
		}
		else
		{
			AppFlyerHelper.TrackEvent_open();

			// 0 means no recorded version, so a first launch extracts; packed 12 against recorded
			// 10 extracts, while a recorded 12 or higher skips.
			if (vr_lob_remote == 0 || vr_lob_in_pack > vr_lob_remote)
			{
				//首次启动
				AppFlyerHelper.TrackEvent_firstopen();
				workflow.SetDecompressTip();
				workflow.StartWithCoroutine(OnExtractResource());
			}
			else
			{
				workflow.ReadTipsTxt();
				TaskSkip();
			}
		}
	}

	System.Collections.IEnumerator OnExtractResource()
    {
		Debug.Log("从母包体中释放脚本资源");
		string dataPath = Util.DataPath;
		string resPath = Util.ReadonlyAssetsPath();

		// Starts from an empty data directory, so files not copied below are gone afterwards.
		RemoveResDirectory();
		Directory.CreateDirectory(dataPath);
		string infile = resPath + "files.txt";
		string outfile = dataPath + "files.txt";
		if (File.Exists(outfile)) File.Delete(outfile);

		string message = "正在解包文件:>files.txt";

		// On Android the packed assets are read with a WWW request; other platforms copy directly
		// with File.Copy.
		if (Application.platform == RuntimePlatform.Android)
        {
			using (WWW www = new WWW(infile))
            {
				yield return www;
				if (www.isDone)
					File.WriteAllBytes(outfile, www.bytes);
			}
			yield return 0;
		}
	    else
			File.Copy(infile, outfile, true);
		yield return new WaitForEndOfFrame();

		// Each line has the form path|..., and only the part before the first '|' is used.
		string[] files = File.ReadAllLines(outfile);
		int index = 0;
		int total = files.Length;
		foreach (var file in files)
        {
			// Only lines mentioning storages, loading_tips.txt or _version are copied; other lines
			// are passed over without reporting progress.
			if (!file.Contains("storages") && !file.Contains("loading_tips.txt") && !file.Contains("_version"))
			{
				continue;
			}

			string[] parts = file.Split('|');
			infile = resPath + parts[0];
			outfile = dataPath + parts[0];

			// Progress is measured against every line, copied or not: with 200 lines, the third
			// copied entry reports 2*100/200 = 1 percent.
			workflow.OnProgress(this, index++ * 100 / total);

			message = "正在解包文件:>" + parts[0];

			string dir = Path.GetDirectoryName(outfile);
			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir);

			if (Application.platform == RuntimePlatform.Android)
            {
				using (WWW www = new WWW(infile))
                {
					yield return www;
					if (www.isDone)
						File.WriteAllBytes(outfile, www.bytes);
				}
				yield return 0;
			}
		    else
            {
				if (File.Exists(outfile))
					File.Delete(outfile);

				File.Copy(infile, outfile, true);
			}
			// Yields once per file so the progress bar can redraw.
			yield return new WaitForEndOfFrame();
		}
		Debug.Log("解压完成");


		// Each top-level x_version_temp.txt is handed to Util.ReplaceFile together with the
		// matching x_version.txt path.
		string[] versionFiles = Directory.GetFiles(dataPath, "*_version_temp.txt", SearchOption.TopDirectoryOnly);
		foreach (var verFilePath in versionFiles)
        {
			string newVerFilePath = verFilePath.Replace("_version_temp.txt", "_version.txt");
			Util.ReplaceFile(verFilePath, newVerFilePath);
		}
		Debug.Log("版本文件置位完成");

		message = "解包完成!!!";
		workflow.OnProgress(this, 100);
		yield return new WaitForSeconds(.1f);

		message = string.Empty;

		// Tips are read again because loading_tips.txt may just have been copied; passing false
		// logs the task as completed rather than skipped.
		workflow.ReadTipsTxt();
		AssetsManager.Instance.assetsStorage.InitFileInfo();
		workflow.OnTaskFinish(this, false);
	}
}
