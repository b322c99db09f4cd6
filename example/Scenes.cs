/*
 * Builds the two scenes the player loads by name. Start registers a builder for the launch scene
 * and one for SceneLoading with SceneManager, then loads the launch scene, whose builder makes a
 * root object carrying LauchScreen. The SceneLoading builder puts the loading panel and three
 * dialog windows under one Canvas object, then makes the GameManager root last. The widgets the
 * player reads are kept in static fields, so Program's Shown can print their texts and check which
 * panel is active. A new build of SceneLoading overwrites these fields.
 */
using System.Collections.Generic;
using System.Reflection;
using LuaFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the Unity editor would have saved: the launch scene and "SceneLoading" with the objects and
/// named children that the scripts look up. The widgets are kept here so the player can show them.
/// </summary>
public static class Scenes
{
    public const string Launch = "SceneLaunch";
    public static Slider Slider;
    public static Text Percent, Version, Tips, PackCount;
    public static Text TipText, TipButton, ForceText, ForceButton;
    public static Button TipOk, ForceOk, NewVersionClose, NewVersionUpdate;
    public static GameObject TipPanel, ForcePanel, NewVersionPanel;

    public static void Register()
    {
        // totalTime is set inside setup, so it is 1 before Build activates the object.
        SceneManager.Register(Launch, () => Build("LauchScreen", null, go => go.AddComponent<LauchScreen>().totalTime = 1f));
        SceneManager.Register("SceneLoading", BuildLoading);
    }

    /// <summary>Starts the player at the launch scene, as Unity does.</summary>
    public static void Start()
    {
        Register();
        SceneManager.LoadScene(Launch);
    }

    /// <summary>
    /// Makes an object inactive, lets setup add its children and components, then activates it, so
    /// Awake sees what the editor would have serialized.
    /// </summary>
    static GameObject Build(string name, Transform parent, System.Action<GameObject> setup)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        setup(go);
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Walks the slash-separated path from parent with Find, making an empty object for each
    /// missing part, then returns the T already on the last object or adds one. Paths with a common
    /// prefix share objects: "exitBG/tip" and then "exitBG/keepPlaying_btn" both end under the one
    /// exitBG made by the first call.
    /// </summary>
    static T Child<T>(Transform parent, string path) where T : Component
    {
        var t = parent;
        foreach (var part in path.Split('/'))
        {
            var next = t.Find(part);
            if (next == null)
            {
                next = new GameObject(part).transform;
                next.SetParent(t, false);
            }
            t = next;
        }
        return t.gameObject.GetComponent<T>() ?? t.gameObject.AddComponent<T>();
    }

    static void BuildLoading()
    {
        var canvas = new GameObject("Canvas").transform;
        Build("LoadingPanel", canvas, go =>
        {
            var refer = go.AddComponent<ReferGameObjects>();
            Slider = Child<Slider>(go.transform, "GameSlider");
            Percent = Child<Text>(go.transform, "GameSlider/txt_percent");
            PackCount = Child<Text>(go.transform, "pack_count");
            Version = Child<Text>(go.transform, "txt_version");
            Tips = Child<Text>(go.transform, "txt_tips");
            // names and monos are parallel lists of seven: the entry at index i of monos is the
            // object named at index i. LOGO and PreloadPanel go in as GameObjects, the rest as
            // components.
            refer.names = new List<string> { "LOGO", "PreloadPanel", "GameSlider", "txt_percent", "pack_count", "txt_version", "txt_tips" };
            refer.monos = new Object[] { Child<Transform>(go.transform, "LOGO").gameObject, Child<Transform>(go.transform, "PreloadPanel").gameObject, Slider, Percent, PackCount, Version, Tips };
            go.AddComponent<LoadingSceneCtrl>();
        });
        TipPanel = Build("TipWindow", canvas, go =>
        {
            TipText = Child<Text>(go.transform, "exitBG/tip");
            TipOk = Child<Button>(go.transform, "exitBG/keepPlaying_btn");
            TipButton = Child<Text>(go.transform, "exitBG/keepPlaying_btn/Text");
            go.AddComponent<TipWindow>();
        });
        ForcePanel = Build("ForceUpdateTipWindow", canvas, go =>
        {
            ForceText = Child<Text>(go.transform, "exitBG/tip");
            ForceOk = Child<Button>(go.transform, "exitBG/keepPlaying_btn");
            ForceButton = Child<Text>(go.transform, "exitBG/keepPlaying_btn/Text");
            go.AddComponent<ForceUpdateTipWindow>();
        });
        NewVersionPanel = Build("NewVersionWindow", canvas, go =>
        {
            NewVersionClose = Child<Button>(go.transform, "btnClose");
            NewVersionUpdate = Child<Button>(go.transform, "btnUpdate");
            var window = go.AddComponent<NewVersionWindow>();
            var fields = typeof(NewVersionWindow);
            // GetField looks the non-public instance fields up by name. If NewVersionWindow had no
            // field of that name, GetField would return null and SetValue would throw.
            fields.GetField("btnClose", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, NewVersionClose);
            fields.GetField("btnUpdate", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, NewVersionUpdate);
        });
        // Made after the windows, so the loading panel and the dialogs already exist when its
        // object becomes active. It has no parent, unlike the panels under Canvas.
        Build("GameManager", null, go => go.AddComponent<GameManager>());
    }
}
