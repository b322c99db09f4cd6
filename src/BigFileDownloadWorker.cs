/*
 * Downloads one URL with BestHTTP streaming into LocalPath plus ".temp", then moves that file onto
 * LocalPath once the stream ends. DoDownload opens the temp file for appending and, if it already
 * holds bytes, asks the server to resume from that offset. OnDownloadFinish runs for each streamed
 * batch and again at the end, passing bytes to ProcessFragments and setting state and ErrorMsg.
 * The temp file is closed on completion, failure or OnStop but is not deleted, so a later
 * DoDownload continues from its length.
 */
using System;
using System.IO;
using UnityEngine;

public class BigFileDownloadWorker : DownloadWorker
{
	private FileStream tempFileStream = null;
	private bool isFirstFragment = true;
	private string tempFilePath = string.Empty;

	public BigFileDownloadWorker(string urlBase, string urlDetail, string localPath)
		: base(urlBase, urlDetail, localPath)
	{
		LuaFramework.Util.MakeSureDirExist(localPath);

		canPause = true;
	}

	public override void DoDownload()
	{
		try
		{
			tempFilePath = LocalPath + ".temp";
			// Append keeps bytes from an earlier attempt; for example, 1,000,000 bytes on disk
			// produce a range request from 1,000,000, and DownloadedSize starts there.
			tempFileStream = new FileStream(tempFilePath, FileMode.Append);
			request = new BestHTTP.HTTPRequest(new Uri(Url), OnDownloadFinish);
			request.UseStreaming = true;
			request.StreamFragmentSize = DownloadConstants.DownloadStreamBufferSize;
			request.DisableCache = true;
			int fragmentPos = (int)tempFileStream.Length;
			if (fragmentPos > 0)
			{
				request.SetRangeHeader(fragmentPos);
				DownloadedSize = fragmentPos;
			}
			request.Priority = Priority;
			request.Send();
		}
		catch (Exception e)
		{
			ErrorMsg = e.Message;
			state = WorkerState.Failed;
		}
	}

	protected override void OnDownloadFinish(BestHTTP.HTTPRequest req, BestHTTP.HTTPResponse resp)
	{
		try
		{
			switch (req.State)
			{
				case BestHTTP.HTTPRequestStates.Processing:
					if (isFirstFragment)
					{
						// A server that ignores the range sends the whole file (200, not 206), so the
						// temp file starts over instead of getting the file appended.
						if (DownloadedSize > 0 && resp.StatusCode != 206)
						{
							CloseFileStream();
							tempFileStream = new FileStream(tempFilePath, FileMode.Create);
							DownloadedSize = 0;
						}
						var contentLength = resp.GetFirstHeaderValue("content-length");
						if (!string.IsNullOrEmpty(contentLength))
						{
							if (!int.TryParse(contentLength, out size))
							{
								Debug.LogError(string.Format("Wrong content-length of file:{0}, length:{1}", req.Uri.AbsolutePath, contentLength));
							}
							// For a resumed request, content-length counts only the remaining
							// bytes, so the offset is added back: 1,000,000 on disk plus 4,000,000
							// gives a size of 5,000,000. A header that fails to parse leaves size
							// equal to DownloadedSize.
							size = size + DownloadedSize;
						}
						isFirstFragment = false;
					}
					ProcessFragments(resp.GetStreamedFragments());
					state = WorkerState.Downloading;
					break;
				case BestHTTP.HTTPRequestStates.Finished:
					if (resp.IsSuccess)
					{
						ProcessFragments(resp.GetStreamedFragments());

						if (resp.IsStreamingFinished)
						{
							request.Dispose();
							request = null;
							// The stream is closed before the move so the temp file is no longer
							// held open, and an existing LocalPath is deleted first because
							// File.Move fails when the destination exists.
							CloseFileStream();
							state = WorkerState.Complete;
							//如果文件存在 则删除
							if (File.Exists(LocalPath))
							{
								File.Delete(LocalPath);
							}
							File.Move(tempFilePath, LocalPath);
						}
						else // Otherwise set the state to Donwloading.
						{
							state = WorkerState.Downloading;
						}
					}
					else
					{
						ErrorMsg = string.Format("Status Code: {0}-{1} Message: {2}", resp.StatusCode, resp.Message, resp.DataAsText);
						state = WorkerState.Failed;
					}
					break;
				case BestHTTP.HTTPRequestStates.Error:
					ErrorMsg = req.Exception != null ? req.Exception.Message : "No Exception";
					state = WorkerState.Failed;
					Debug.LogError(ErrorMsg);
					break;
				case BestHTTP.HTTPRequestStates.Aborted:
					ErrorMsg = "Abort";
					state = WorkerState.Failed;
					break;
				case BestHTTP.HTTPRequestStates.ConnectionTimedOut:
					ErrorMsg = "ConnectionTimedOut";
					state = WorkerState.Failed;
					break;
				case BestHTTP.HTTPRequestStates.TimedOut:
					ErrorMsg = "TimedOut";
					state = WorkerState.Failed;
					break;
			}
		}
		catch (Exception e)
		{
			ErrorMsg = e.Message;
			state = WorkerState.Failed;
		}
		finally
		{
			// Every failure path, including exceptions, releases the temp file handle here while
			// keeping the partial data.
			if (state == WorkerState.Failed)
			{
				CloseFileStream();
			}
		}
	}

	// Save the received fragments to the disk
	protected void ProcessFragments(System.Collections.Generic.List<byte[]> fragments)
	{
		if (fragments != null && fragments.Count > 0)
		{
			for (int i = 0; i < fragments.Count; i++)
			{
				tempFileStream.Write(fragments[i], 0, fragments[i].Length);
			}
			// Sizes are added only after the whole batch is written, so a failed write leaves
			// DownloadedSize unchanged for that batch.
			for (int i = 0; i < fragments.Count; i++)
			{
				DownloadedSize += fragments[i].Length;
			}
		}
	}

	protected void CloseFileStream()
	{
		if (tempFileStream != null)
		{
			tempFileStream.Close();
			tempFileStream.Dispose();
			tempFileStream = null;
		}
	}

	public override void OnStop()
	{
		CloseFileStream();
	}
}
