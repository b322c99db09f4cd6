using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LuaInterface;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LuaFramework
{
    /// <summary>
    /// Helpers for paths, files, hashes and time, shared by the startup flow and the Lua scripts.
    /// </summary>
    public class Util
    {
        private static LuaManager luaMgr;
        private static readonly Dictionary<Button, KeyValuePair<int, UnityAction>> buttonBindings = new Dictionary<Button, KeyValuePair<int, UnityAction>>();
        private static readonly Dictionary<(ScrollRect, LuaFunction), UnityAction<Vector2>> scrollCallbacks = new Dictionary<(ScrollRect, LuaFunction), UnityAction<Vector2>>();
        private static int lastBindingID;

        /// <summary>
        /// Writable data folder, ending with "/": persistentDataPath plus the app name in lower
        /// case.
        /// </summary>
        public static string DataPath
        {
            get { return Application.persistentDataPath + "/" + AppConst.AppName.ToLower() + "/"; }
        }

        /// <summary>
        /// The read-only folder shipped inside the package, ending with "/".
        /// </summary>
        public static string ReadonlyAssetsPath()
        {
            return Application.streamingAssetsPath + "/";
        }

        /// <summary>
        /// Reads a text file encrypted by CryptUtil; a missing file gives null.
        /// </summary>
        public static string ReadCryptedFileText(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            return MyGame.CryptUtil.Decrypt(File.ReadAllText(path).Trim());
        }

        /// <summary>
        /// Lower-case hex md5 of the UTF-8 bytes of a string.
        /// </summary>
        public static string md5(string source)
        {
            using (var md5 = MD5.Create())
            {
                return MyGame.CryptUtil.bytesToHexString(md5.ComputeHash(Encoding.UTF8.GetBytes(source)));
            }
        }

        /// <summary>
        /// Lower-case hex md5 of a file's content.
        /// </summary>
        public static string md5file(string file)
        {
            using (var md5 = MD5.Create())
            using (var fs = File.OpenRead(file))
            {
                return MyGame.CryptUtil.bytesToHexString(md5.ComputeHash(fs));
            }
        }

        /// <summary>
        /// Moves src to dst, replacing dst if it exists.
        /// </summary>
        public static void ReplaceFile(string src, string dst)
        {
            if (File.Exists(dst))
            {
                File.Delete(dst);
            }
            File.Move(src, dst);
        }

        /// <summary>
        /// Creates the folder that will hold the file at filePath.
        /// </summary>
        public static void MakeSureDirExist(string filePath)
        {
            var dir = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }

        /// <summary>
        /// The root of a path, such as "C:\" or "/".
        /// </summary>
        public static string GetRootDirectory(string path)
        {
            return Directory.GetDirectoryRoot(path);
        }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC.
        /// </summary>
        public static long GetTime()
        {
            return (long)NowMillisecond();
        }

        /// <summary>
        /// Dev mode is on when built so, or when the dev panel's log switch is on.
        /// </summary>
        public static bool GetDevMode()
        {
            return AppConst.DevMode || PlayerPrefs.GetString("log_switch", "false") == "true";
        }

        /// <summary>
        /// Whether the device has a network connection.
        /// </summary>
        public static bool NetAvailable
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        /// <summary>
        /// Whether the connection is Wi-Fi (or cable), not the carrier's data network.
        /// </summary>
        public static bool IsWifi
        {
            get { return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        // ---- numbers and strings for scripts ----

        public static int Int(object o)
        {
            return Convert.ToInt32(o, CultureInfo.InvariantCulture);
        }

        public static float Float(object o)
        {
            return Convert.ToSingle(o, CultureInfo.InvariantCulture);
        }

        public static long Long(object o)
        {
            return Convert.ToInt64(o, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A random number from min to max.
        /// </summary>
        public static float Random(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        /// The id at the end of a name such as "player_1024": the part after the last "_".
        /// </summary>
        public static string Uid(string uid)
        {
            return uid.Substring(uid.LastIndexOf('_') + 1);
        }

        /// <summary>
        /// The number of characters (Lua's # counts UTF-8 bytes); 0 for nil.
        /// </summary>
        public static int GetStringLength(string str)
        {
            return str == null ? 0 : str.Length;
        }

        public static bool StringStartsWith(string str, string value)
        {
            return str.StartsWith(value, StringComparison.Ordinal);
        }

        public static bool StringEndsWith(string str, string value)
        {
            return str.EndsWith(value, StringComparison.Ordinal);
        }

        public static bool StringContains(string str, string value)
        {
            return str.Contains(value);
        }

        // ---- time ----

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC, with the fraction.
        /// </summary>
        public static double NowMillisecond()
        {
            return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }

        /// <summary>
        /// A unix time (seconds) as a local date in the given format, e.g. "yyyy-MM-dd HH:mm".
        /// </summary>
        public static string UnixTimeToDate(int unixTime, string format)
        {
            return DateTimeOffset.FromUnixTimeSeconds(unixTime).LocalDateTime.ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A date from the server ("2020-01-31 08:00:00") as the mail list shows it: "01/31/2020".
        /// </summary>
        public static string FormatDateToMail(string date)
        {
            return DateTime.Parse(date, CultureInfo.InvariantCulture).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        // ---- files ----

        public static bool IsFileExist(string path)
        {
            return File.Exists(path);
        }

        public static bool IsPathRooted(string path)
        {
            return Path.IsPathRooted(path);
        }

        /// <summary>
        /// Whether the path is inside the package (on Android inside the apk, where File cannot
        /// read it).
        /// </summary>
        public static bool IsPathRootedOnAndroidAssert(string path)
        {
            return path.StartsWith(Application.streamingAssetsPath, StringComparison.Ordinal);
        }

        /// <summary>
        /// The bytes of a file in the package, by its full path or its path inside the package;
        /// null if it is not there.
        /// </summary>
        public static byte[] ReadFromAndroidAssert(string path)
        {
            string file = IsPathRootedOnAndroidAssert(path) ? path : ReadonlyAssetsPath() + path;
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        /// <summary>
        /// The text of a file; a missing file gives null.
        /// </summary>
        public static string GetFileText(string path)
        {
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        /// <summary>
        /// Writes the text to the file, creating its folder.
        /// </summary>
        public static void WriteFileText(string path, string text)
        {
            MakeSureDirExist(path);
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// Every file under the folder and its subfolders, with "/" separators; none if it is missing.
        /// </summary>
        public static string[] GetAllFiles(string dir)
        {
            if (!Directory.Exists(dir))
            {
                return new string[0];
            }
            string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
            for (int i = 0; i < files.Length; i++)
            {
                files[i] = files[i].Replace('\\', '/');
            }
            return files;
        }

        /// <summary>
        /// The prefix that makes a local path a URL for WWW.
        /// </summary>
        public static string GetFilePrefix()
        {
            bool windows = Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer;
            return windows ? "file:///" : "file://";
        }

        // The local setting and openid files sit beside the data folder, which a new package
        // version deletes.
        static string LocalSettingFile { get { return Application.persistentDataPath + "/LocalSetting.txt"; } }

        static string OpenIdFile { get { return Application.persistentDataPath + "/OpenId.txt"; } }

        public static string ReadLocalSettingTXT()
        {
            return GetFileText(LocalSettingFile);
        }

        public static void ModifyLocalSettingTXT(string content)
        {
            WriteFileText(LocalSettingFile, content);
        }

        public static string ReadLocalOpenId()
        {
            return GetFileText(OpenIdFile);
        }

        public static void ModifyLocalOpenId(string openId)
        {
            WriteFileText(OpenIdFile, openId);
        }

        /// <summary>
        /// The server environment, "external" or "internal", as the dev panel (NetSwitch) keeps it.
        /// </summary>
        public static string GetGameNet()
        {
            return PlayerPrefs.GetString("GameNet", "external");
        }

        public static void SetGameNet(string net)
        {
            PlayerPrefs.SetString("GameNet", net);
        }

        /// <summary>
        /// In the editor: -1 without the package folder, -2 without the Lua scripts folder;
        /// otherwise 0.
        /// </summary>
        public static int CheckRuntimeFile()
        {
            if (!Application.isEditor)
            {
                return 0;
            }
            if (!Directory.Exists(Application.streamingAssetsPath))
            {
                return -1;
            }
            return Directory.Exists(LuaConst.luaDir) ? 0 : -2;
        }

        /// <summary>
        /// Whether the game can run: the runtime files are there.
        /// </summary>
        public static bool CheckEnvironment()
        {
            int result = CheckRuntimeFile();
            if (result != 0)
            {
                Debug.LogError("Runtime files are missing: " + result);
            }
            return result == 0;
        }

        // ---- log and app ----

        public static void Log(string str)
        {
            Debug.Log(str);
        }

        public static void LogWarning(string str)
        {
            Debug.LogWarning(str);
        }

        public static void LogError(string str)
        {
            Debug.LogError(str);
        }

        /// <summary>
        /// Throws, to try the crash report.
        /// </summary>
        public static void CrashTest()
        {
            throw new Exception("CrashTest");
        }

        public static void QuitApplication()
        {
            Application.Quit();
        }

        public static void ClearMemory()
        {
            GC.Collect();
        }

        /// <summary>
        /// Vibrates the device.
        /// </summary>
        public static void Shock()
        {
            Handheld.Vibrate();
        }

        // ---- objects ----

        /// <summary>
        /// The GameObject at the path under go; null if none.
        /// </summary>
        public static GameObject Child(GameObject go, string subnode)
        {
            return Child(go.transform, subnode);
        }

        public static GameObject Child(Transform go, string subnode)
        {
            Transform tran = go.Find(subnode);
            return tran == null ? null : tran.gameObject;
        }

        /// <summary>
        /// The GameObject at the path under go's parent (a sibling); null if none.
        /// </summary>
        public static GameObject Peer(GameObject go, string subnode)
        {
            return Peer(go.transform, subnode);
        }

        public static GameObject Peer(Transform go, string subnode)
        {
            return go.parent == null ? null : Child(go.parent, subnode);
        }

        /// <summary>
        /// Destroys every child of go.
        /// </summary>
        public static void ClearChild(Transform go)
        {
            for (int i = go.childCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(go.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Length in seconds of the animator's clip with that name; 0 if it has none.
        /// </summary>
        public static float GetClipLength(Animator animator, string clipName)
        {
            if (animator.runtimeAnimatorController == null)
            {
                return 0f;
            }
            foreach (var clip in animator.runtimeAnimatorController.animationClips)
            {
                if (clip != null && clip.name == clipName)
                {
                    return clip.length;
                }
            }
            return 0f;
        }

        /// <summary>
        /// Moves the sorting order of every canvas and renderer under go by relative.
        /// </summary>
        public static void SetSortingOrderRelative(GameObject go, int relative)
        {
            foreach (var canvas in go.GetComponentsInChildren<Canvas>(true))
            {
                canvas.sortingOrder += relative;
            }
            foreach (var renderer in go.GetComponentsInChildren<Renderer>(true))
            {
                renderer.sortingOrder += relative;
            }
        }

        /// <summary>
        /// A sprite of the whole texture, pivot in the middle.
        /// </summary>
        public static Sprite Texture2Sprite(Texture2D tex)
        {
            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }

        // ---- UI callbacks into Lua ----

        /// <summary>
        /// Binds the clicks of go's Button to Lua: each click calls ButtonUtil.OnClick(id). Gives
        /// the binding's ID (the same one when already bound), 0 if go has no Button.
        /// </summary>
        public static int ButtonBindClick(GameObject go)
        {
            Button button = go.GetComponent<Button>();
            if (button == null)
            {
                return 0;
            }
            int id = GetButtonBindingID(button);
            if (id != 0)
            {
                return id;
            }
            id = ++lastBindingID;
            UnityAction call = () => CallMethod("ButtonUtil", "OnClick", id);
            buttonBindings[button] = new KeyValuePair<int, UnityAction>(id, call);
            button.onClick.AddListener(call);
            return id;
        }

        /// <summary>
        /// Removes the binding of go's Button; gives its ID, 0 if it had none.
        /// </summary>
        public static int ButtonUnbindClick(GameObject go)
        {
            Button button = go.GetComponent<Button>();
            KeyValuePair<int, UnityAction> binding;
            if (button == null || !buttonBindings.TryGetValue(button, out binding))
            {
                return 0;
            }
            button.onClick.RemoveListener(binding.Value);
            buttonBindings.Remove(button);
            return binding.Key;
        }

        /// <summary>
        /// The ID of the button's binding; 0 if it is not bound.
        /// </summary>
        public static int GetButtonBindingID(Button button)
        {
            KeyValuePair<int, UnityAction> binding;
            return buttonBindings.TryGetValue(button, out binding) ? binding.Key : 0;
        }

        /// <summary>
        /// Removes every click listener of go's Button, its binding too.
        /// </summary>
        public static void RemoveButtonListener(GameObject go)
        {
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                button.onClick.RemoveAllListeners();
                buttonBindings.Remove(button);
            }
        }

        /// <summary>
        /// Calls func(value) on each change of the slider's value.
        /// </summary>
        public static void AddSliderChangeCallBack(Slider slider, LuaFunction func)
        {
            slider.onValueChanged.AddListener(value => func.Call(value));
        }

        /// <summary>
        /// Calls func(position) on each scroll, the position as a table {x, y}.
        /// </summary>
        public static void AddScrollRectChangeCallBack(ScrollRect scroll, LuaFunction func)
        {
            UnityAction<Vector2> call = position => func.Call(position);
            scrollCallbacks[(scroll, func)] = call;
            scroll.onValueChanged.AddListener(call);
        }

        /// <summary>
        /// Removes the callback added with the same Lua function.
        /// </summary>
        public static void RemoveScrollRectChangeCallBack(ScrollRect scroll, LuaFunction func)
        {
            UnityAction<Vector2> call;
            if (scrollCallbacks.TryGetValue((scroll, func), out call))
            {
                scroll.onValueChanged.RemoveListener(call);
                scrollCallbacks.Remove((scroll, func));
            }
        }

        /// <summary>
        /// Calls module.func in Lua with args; does nothing and gives null before Lua starts or
        /// after it stops.
        /// </summary>
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            if (luaMgr == null)
            {
                luaMgr = UnityEngine.Object.FindObjectOfType<LuaManager>();
                if (luaMgr == null) return null;
            }
            return luaMgr.CallFunction(module + "." + func, args);
        }
    }
}
