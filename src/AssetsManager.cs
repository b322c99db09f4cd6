/*
 * Keeps downloaded assets in a FileStorage keyed by DownloadUtil.MD5FilePath of the URL detail, so
 * repeated requests reuse local files. Get answers a cache hit synchronously through onSuccess. On
 * a miss it asks DownloadManager to fetch into the storage directory and registers the file only
 * when that download succeeds. GameSetup creates the storage, and Get, Exist and
 * GetFilePathFromStorage all read it, so GameSetup must have run first. Pause, Resume, Stop,
 * StartImmediately and ModifyListener pass the URL straight to DownloadManager.
 */
using System;
using MyGame.GameObjects.Components;
using System.IO;
using FileStorage;
using UnityEngine;

public class AssetsManager : MyGame.GameObjects.Components.Singleton<AssetsManager>
{
	public FileStorage.FileStorage assetsStorage
	{
		get;
		private set;
	}
	public static string StorageName = "AssetsStorage";
	int nowScene;
    public int defaultPriority = 100;
	
	public void Get(string urlBase, string urlDetail, int priority, Action<DownloadSuccessedEventArg> onSuccess) {
		Get(urlBase, urlDetail, priority, onSuccess, null, null);
	}

	public void Get(string urlBase, string urlDetail, int priority, Action<DownloadSuccessedEventArg> onSuccess, bool callbackCrossScene) {
		Get(urlBase, urlDetail, priority, onSuccess, null, null);
	}

	public void Get(string urlBase, string urlDetail, int priority, Action<DownloadSuccessedEventArg> onSuccess, Action<DownloadFailedEventArg> onError) {
		Get(urlBase, urlDetail, priority, onSuccess, onError, null);
	}

	public void Get(string urlBase, string urlDetail, int priority, Action<DownloadSuccessedEventArg> onSuccess, Action<DownloadFailedEventArg> onError, Action<DownloadProgressChangedEventArg> onUpdate)
	{
		try
		{
			// A hit needs both a storage entry and the file still on disk; an entry whose file was
			// deleted falls through to a fresh download.
			string path = GetFilePathFromStorage(urlDetail);
			if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
			{
				if (onSuccess != null)
				{
					// The cached path is handed back before Get returns, with no DownloadManager
					// worker involved.
					onSuccess(new DownloadSuccessedEventArg(-1, DownloadUtil.BuildFullUrl(urlBase, urlDetail), path, 0));
				}
			}
			else
			{
				var fileName = System.IO.Path.GetFileName(urlDetail);
				var splits = fileName.Split('.');

				var fixedFileName = DownloadUtil.MD5FilePath(urlDetail);

				// The target name keeps the last extension: "ui/icon.png" becomes the hash plus
				// ".png", "a.b.c" ends in ".c", and a name with no dot gets ".asset".
				var filePath = System.IO.Path.Combine(assetsStorage.Directory, string.Format("{0}.{1}", fixedFileName, splits.Length > 1 ? splits[splits.Length - 1] : "asset"));

				DownloadWorker worker = Singleton<DownloadManager>.Instance.Download(urlBase, urlDetail, filePath, priority,
							(DownloadProgressChangedEventArg arg) => {
							if (onUpdate != null)
                            {
								onUpdate(arg);
							}
							}
							, (DownloadSuccessedEventArg arg) => {
								// Stored under the same key GetFilePathFromStorage computes, so
								// the next Get for this detail is a cache hit.
								assetsStorage.Add(fixedFileName, arg.LocalPath);
							
							if (onSuccess != null)
							{
								onSuccess(arg);
							}
						}
							, (DownloadFailedEventArg arg) => {
								Debug.LogError(string.Format("Error Happen when download:{0} Msg:{1}", arg.Url, arg.Error.ErrorMsg));
							if (onError != null)
							{
								onError(arg);
							}
						});
			}
		}
		catch (Exception e)
		{
			// Exceptions are only logged; onError is not called for them.
			Debug.LogException(e);
		}
	}
    public void ModifyListener(string url, Action<DownloadSuccessedEventArg> onSuccess, Action<DownloadFailedEventArg> onError, Action<DownloadProgressChangedEventArg> onUpdate) {
		Singleton<DownloadManager>.Instance.RepalceCallBackOfDownload(url, onUpdate, onSuccess, onError);
	}

	public void Pause(string url) {
		Singleton<DownloadManager>.Instance.PauseDownload(url);
	}

	public void Resume(string url) {
		Singleton<DownloadManager>.Instance.ResumeDownload(url);
	}
	public void Stop(string url) {
		Singleton<DownloadManager>.Instance.StopDownload(url);
	}
    /// <summary>
    /// immediately start downloading
    /// </summary>
    /// <param name="urlBase"></param>
    /// <param name="urlDetail"></param>
	public void StartImmediately(string urlBase,string urlDetail)
    {
		Singleton<DownloadManager>.Instance.StartImmediately(urlBase, urlDetail);
	}
	protected override void GameSetup()
	{
		base.GameSetup();

		try
		{
			// The storage lives in a lowercased "assetsstorage" folder under the "Storages"
			// download directory, capped at DownloadFileStorageMaxSpace.
			var path = System.IO.Path.Combine(DownloadUtil.GetDirectoryUnderDownloadDirectory("Storages"), StorageName.ToLower());
			assetsStorage = new FileStorage.FileStorage(StorageName, DownloadConstants.DownloadFileStorageMaxSpace);
			assetsStorage.Create(path);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	public string GetFilePathFromStorage(string url)
	{
		var fixedFileName = DownloadUtil.MD5FilePath(url);

		StorageFileInfo info;
		if (assetsStorage.TryGet(fixedFileName, out info))
		{
			return info.path;
		}
		// An empty result means there is no entry, and callers treat it as a miss.
		return string.Empty;
	}

	public bool Exist(string urlBase, string urlDetail) {
		
		string path = GetFilePathFromStorage(urlDetail);
		if (!string.IsNullOrEmpty(path) && File.Exists(path))
		{
			return true;
		}
		return false;
	}
}
