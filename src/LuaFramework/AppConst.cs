/*
 * Holds the framework's shared settings: compile-time constants for server endpoints, Lua loading
 * modes, asset names and folders, plus static fields that other code can change at run time, such
 * as the active server, debug switches and status messages. FrameworkRoot is rebuilt from Unity's
 * data path on every read.
 */
using UnityEngine;

namespace LuaFramework
{
    public class AppConst
    {
        public const string HTTP_SERVER_IP_DEV = "http://192.168.0.200:80/";
        public const string HTTP_SERVER_IP_TEST = "http://203.0.113.4:80/";
        public const string HTTP_SERVER_IP_PRE_RELEASE = "http://203.0.113.127/";
        public const string HTTP_SERVER_IP_RELEASE = "http://slots-server.example/";

        /// <summary>
        /// Explicit values pin Guest to 0 and Facebook to 1, so reordering or adding members does
        /// not change them.
        /// </summary>
        public enum Platform
        {
            Guest = 0,
            Facebook = 1
        }

        public const bool MobileScreenDebug = false;
        public const bool LuaByteMode = false; //Lua code mode.
        public const bool LuaBundleMode = false;  //Lua code AssetBundle mode.
        public const int TimerInterval = 1;
        public const int GameFrameRate = 60;  //游戏帧频.
        public const bool EditMode = false; //编辑器模式。
        public const string AppName = "MyPlugins/LuaFramework";               //应用程序名称.
        public const string BundlePackageInfoFile = "Lua/bundle_package.json";
        public const string BundlePackagePattern = "*.prefab";
        public const string LuaDir = "Lua/";                    //Lua游戏
        public const string AppPrefix = "MyPlugins/LuaFramework_";        //应用程序前缀.
        public const string ExtName = ".unity3d";               //素材扩展名
        public const string AssetDir = "StreamingAssets";       //素材目录
        public const string LuaFrameworkPath = "/MyPlugins";
        public const string ForceUpdateTip = "Please go to store to update our new machines & new features!";
        public const string WebUrl = "http://localhost:8080/StreamingAssets/";
        public const string VersionTXTExtendsName = "_temp.txt";
        public const string APPID = "0";

        /// <summary>
        /// Joins Application.dataPath, LuaFrameworkPath and "/LuaFramework"; LuaFrameworkPath
        /// begins with a slash, so no separator is needed after the data path.
        /// </summary>
        public static string FrameworkRoot
        {
            get
            {
                return Application.dataPath + LuaFramework.AppConst.LuaFrameworkPath + "/LuaFramework";
            }
        }

        /// <summary>
        /// Starts on the release endpoint; being static rather than const, it can be pointed at one
        /// of the other endpoint constants at run time.
        /// </summary>
        public static string HTTP_SERVER_IP = HTTP_SERVER_IP_RELEASE;
        public static string SMTP_HOST = "smtp.qq.com";         //日志邮件的SMTP服务器
        public static int SMTP_PORT = 0;                        //0为默认端口
        public static bool DevMode = false;                     //开发模式
        public static bool DebugMode = false;                    //调试模式-用于内部测试
        public static bool DebugResUpdateDisabled = false;       // 是否禁用了更新
        public static bool HotUpdate = true;                    //是否开启热更新
        public static bool ShowFps = true;                      //是否显示FPS
        /// <summary>
        /// Progress-style status messages kept in a static array, so callers can read or replace
        /// entries at run time.
        /// </summary>
        public static string[] DecompressStr = new string[] { "Downloading assets...", "Loading game", "Releasing the buffalos", "Affixing the reels...", "Finding out where's the gold...", "Rolling out the red carpet...", "Looking for dolphin treasure...", "Linking progressives...", "Polishing slots..." };
        public static bool IsInit = true;

        /// <summary>
        /// Relative path with no leading slash, unlike LuaFrameworkPath; it names the Lua folder
        /// under the framework directory.
        /// </summary>
        public static string DownloadFilesPath = "MyPlugins/LuaFramework/Lua";
    }
}
