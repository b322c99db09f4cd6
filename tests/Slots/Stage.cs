using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A fresh engine for each test, objects built as a scene would hold them, and the log kept.</summary>
public sealed class Stage : IDisposable
{
    public readonly List<string> Log = new List<string>();

    public Stage()
    {
        Player.Reset();
        Player.RealTimePacing = 0f;
        Application.logMessageReceived += OnLog;
    }

    void OnLog(string text, string stack, LogType type) { if (type != LogType.Log) Log.Add(text); }

    /// <summary>An object under parent with the given components added in order.</summary>
    public static GameObject Go(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent, false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Player.Reset();
    }
}
