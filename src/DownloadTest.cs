/*
 * Exercises the DownloadManager singleton from a test component. Start times one md5file call with
 * a Stopwatch and logs the elapsed milliseconds. OnGUI draws one row per entry in urls with
 * progress, state and Stop, Pause and Resume buttons. A coroutine deletes any existing local copy
 * before starting a download, and OnDisable reports the counts held in successfulCnts.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MyGame.GameObjects.Components;
using MyGame.Logic.Signals.CString;
using System.IO;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class DownloadTest : MonoBehaviour {
    public string[] urls;
    public string[] md5s;
    private Dictionary<string, int> successfulCnts = new Dictionary<string, int>();
    private void Start() {
        Stopwatch stop = new Stopwatch();
        stop.Start();
        Debug.Log(stop.ElapsedMilliseconds);
        // Reset stops and zeroes the watch, so the next Start begins a fresh measurement and the
        // second log covers only the md5file call.
        stop.Reset();
        stop.Start();
        LuaFramework.Util.md5file("E:\\\\Storages\\AssetsStorage\\machine_loading_ocean.png");
        Debug.Log(stop.ElapsedMilliseconds);
    }

    private void Update() {
    }

    private void TryGC() {
        GC.Collect();
        Debug.Log("gc");
    }
    
    void OnGUI() {
        // OnGUI can run several times per frame, and each pass queries the manager again, so the
        // rows always show current state.
        DownloadManager mgr = Singleton<DownloadManager>.Instance;
        foreach (var url in this.urls) {
            using (new GUILayout.HorizontalScope()) {
                GUILayout.Label(Path.GetFileName(url));
                DownloadQueryResult result;
                // A false result is shown as "downloaded!", so any URL the manager has no state
                // for is labelled finished.
                if (mgr.QueryDownloadState(url, out result)) {
                    GUILayout.Label(result.Progress + "%");
                    GUILayout.Label(result.State.ToString());
                    if (GUILayout.Button("Stop")) {
                        mgr.StopDownload(url);
                    }

                    if (GUILayout.Button("Pause")) {
                        mgr.PauseDownload(url);
                    }

                    if (GUILayout.Button("Resume")) {
                        mgr.ResumeDownload(url);
                    }
                }
                else {
                    // GUI.color is shared GUI state, and resetting it to white keeps later rows
                    // from being drawn green.
                    GUI.color = Color.green;
                    GUILayout.Label("downloaded!");
                    GUI.color = Color.white;
                }
            }
        }
    }

    private IEnumerator DownloadAssetCoroutine(string asset) {
        var url = asset;
        // Takes the text after the last slash, so "a/b/c.png" gives "c.png". With no slash,
        // LastIndexOf returns -1, giving index 0 and the whole string.
        var fileName = url.Substring(url.LastIndexOf("/") + 1);
        var localPath = @"D:\DownloadTest\My\" + fileName;
        // An existing local file is removed only after a two-second wait, so in that case the
        // download starts at least two seconds later.
        if (File.Exists(localPath)) {
            yield return new WaitForSeconds(2);
            File.Delete(localPath);
        }
        // Of the three callbacks, only the last one acts, and it logs the error message.
        Singleton<DownloadManager>.Instance.Download(string.Empty, url, localPath, 1, e => {

        }, e => {

        }, e => {
            Debug.LogError(e.Error.ErrorMsg);
        });
    }


    private void DownloadAsset(string asset) {
        // Running as a coroutine lets the two-second wait pass over frames instead of blocking
        // one.
        StartCoroutine(DownloadAssetCoroutine(asset));
    }

    private void OnDisable() {
        // When the dictionary is empty, nothing is logged.
        foreach (var item in successfulCnts.Keys) {
            Debug.LogError(string.Format("{0} has downloaded {1} times!", item, successfulCnts[item]));
        }
    }
}
