using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A fresh engine and a 1920x1080 landscape screen for each test, objects built as a scene would
/// hold them, and the log kept: every message in Log, those above LogType.Log (warnings, errors,
/// asserts, exceptions) also in Warnings.
/// </summary>
public sealed class Stage : IDisposable
{
    public readonly List<string> Log = new List<string>();
    public readonly List<string> Warnings = new List<string>();

    public Stage()
    {
        Player.Reset();
        Player.RealTimePacing = 0f;
        Screen.width = 1920;
        Screen.height = 1080;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Application.logMessageReceived += OnLog;
    }

    void OnLog(string text, string stack, LogType type)
    {
        Log.Add(text);
        if (type != LogType.Log) Warnings.Add(text);
    }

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

    /// <summary>On an inactive object, so that fields are set before Awake, as a scene's values are.</summary>
    public static T Sleeping<T>(string name) where T : Component
    {
        var go = Go(name, null);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>Sets a serialized private field, as the editor does.</summary>
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    public static Sprite MakeSprite(string name, float size) { return new Sprite { name = name, rect = new Rect(0, 0, size, size) }; }
    public static UIVertex V(float x, float y) { return new UIVertex { position = new Vector3(x, y) }; }
    public static List<UIVertex> Stream(VertexHelper vh) { var l = new List<UIVertex>(); vh.GetUIVertexStream(l); return l; }
    public static void Near(Vector2 expected, Vector2 actual) { Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual); }

    /// <summary>A Lua function that logs each call as name(args) in the global list calls.</summary>
    public static LuaFunction Recorder(LuaState lua, string name)
    {
        lua.DoString("calls = calls or {} function " + name + "(...) local a = {} for i = 1, select('#', ...) do a[i] = tostring(select(i, ...)) end calls[#calls + 1] = '" + name + "(' .. table.concat(a, ',') .. ')' end");
        return lua.GetFunction(name);
    }

    public static string[] Calls(LuaState lua) { return lua.GetTable("calls").ToArray().Cast<string>().ToArray(); }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Player.Reset();
    }
}
