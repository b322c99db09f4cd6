/*
 * Unity IMGUI panel that lists every URL registered through AddDownload with its live or final
 * download state. DownloadManager registers URLs as downloads start and routes results into
 * OnDownloadSuccess and OnDownloadFail, which store the last event per URL. Each OnGUI pass asks
 * DownloadManager for live state first and falls back to the stored event once the core no longer
 * knows the URL.
 */
using MyGame.GameObjects.Components;
using System.Collections.Generic;
using UnityEngine;

public class DownloadDebugger : MonoBehaviour
{
    public bool showGUI = true;
    private Vector2 scrollStart;
    /// <summary>
    /// A value stays null from registration until a result arrives, and null is drawn as Wait.
    /// </summary>
    private Dictionary<string, DownloadEventArg> downloadedDicts = new Dictionary<string, DownloadEventArg>();
    void Start()
    {
        scrollStart = Vector2.zero;
    }

    public void AddDownload(string filePath)
    {
        if (!downloadedDicts.ContainsKey(filePath))
        {
            // Null marks a URL with no result yet; registering it again keeps any existing result.
            downloadedDicts.Add(filePath, null);
        }
    }

    public void OnDownloadSuccess(DownloadSuccessedEventArg arg)
    {
        // The indexer also adds URLs that were never registered through AddDownload.
        downloadedDicts[arg.Url] = arg;
    }

    public void OnDownloadFail(DownloadFailedEventArg arg)
    {
        downloadedDicts[arg.Url] = arg;
    }
    private void OnGUI()
    {
        if (!showGUI)
        {
            return;
        }

        int oldFontSize = GUI.skin.label.fontSize;
        // The label font size is changed on the shared skin and restored after the list is drawn.
        GUI.skin.label.fontSize = 26;
        GUI.Box(new Rect(0, 0, 600, 500), string.Empty);

        scrollStart = GUILayout.BeginScrollView(scrollStart, GUILayout.Width(630), GUILayout.Height(500));

        using (new GUILayout.VerticalScope(GUILayout.Width(600)))
        {
            foreach (string url in downloadedDicts.Keys)
            {
                DownloadQueryResult result;
                // The name keeps its leading slash; for example, "x/a/b.zip" gives "/b.zip".
                string fileName = url.Substring(url.LastIndexOf("/"));

                // Live workers and pause snapshots report through the core; finished downloads
                // have left its lists and are drawn from the stored event instead.
                if (DownloadManager.Instance.QueryDownloadState(url, out result))
                {
                    using (new GUILayout.HorizontalScope(GUILayout.Width(600), GUILayout.Height(40)))
                    {
                        GUILayout.Label(fileName, GUILayout.Width(500), GUILayout.Height(40));
                        GUILayout.Label(result.Priority.ToString(), GUILayout.Width(50), GUILayout.Height(40));
                        Color old = GUI.contentColor;
                        switch (result.State)
                        {
                            // Paused snapshots and active downloads both show percent progress.
                            case WorkerState.Paused:
                            case WorkerState.Downloading:
                                string progressStr = string.Format("{0}%", result.Progress);
                                GUILayout.Label(progressStr, GUILayout.Width(100), GUILayout.Height(30));
                                break;
                            case WorkerState.Failed:
                                GUI.contentColor = Color.red;
                                GUILayout.Label(result.Error, GUILayout.Width(100), GUILayout.Height(30));
                                GUI.contentColor = old;
                                break;
                            case WorkerState.Complete:
                                GUI.contentColor = Color.green;
                                GUILayout.Label("Success", GUILayout.Width(100), GUILayout.Height(30));
                                GUI.contentColor = old;
                                break;
                        }
                    }
                }
                else
                {
                    using (new GUILayout.HorizontalScope(GUILayout.Width(600)))
                    {
                        DownloadEventArg arg;
                        if (downloadedDicts.TryGetValue(url, out arg))
                        {
                            GUILayout.Label(fileName, GUILayout.Width(300), GUILayout.Height(40));
                            // A success event is checked first; any other value that is not a
                            // failure, including null, falls through to Wait.
                            DownloadSuccessedEventArg successEvent = arg as DownloadSuccessedEventArg;
                            if (successEvent != null)
                            {
                                Color old = GUI.contentColor;
                                GUI.contentColor = Color.green;
                                GUILayout.Label("Success", GUILayout.Width(100), GUILayout.Height(30));
                                GUI.contentColor = old;
                            }
                            else
                            {
                                DownloadFailedEventArg failEvent = arg as DownloadFailedEventArg;
                                if (failEvent != null)
                                {
                                    Color old = GUI.contentColor;
                                    GUI.contentColor = Color.red;
                                    GUILayout.Label(failEvent.Error.ErrorMsg, GUILayout.Width(100), GUILayout.Height(30));
                                    GUI.contentColor = old;
                                }
                                else
                                {
                                    GUILayout.Label("Wait", GUILayout.Width(100), GUILayout.Height(30));
                                }
                            }
                        }
                    }

                }
            }
            GUI.skin.label.fontSize = oldFontSize;
        }
        GUILayout.EndScrollView();

        // Closing only hides the panel; DownloadManager.ShowOrHideDebuggerGUI can show it again.
        if (GUILayout.Button("x", GUILayout.Height(100), GUILayout.Width(100)))
        {
            showGUI = false;
        }
    }
}
