using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// Helpers for paths, files, hashes and time, shared by the startup flow and the Lua scripts.
    /// </summary>
    public class Util
    {
        private static LuaManager luaMgr;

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
                return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(source)));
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
                return ToHex(md5.ComputeHash(fs));
            }
        }

        static string ToHex(byte[] bytes)
        {
            var sb = new StringBuilder();
            foreach (var b in bytes)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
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
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }

        /// <summary>
        /// Dev mode is on when built so, or when the dev panel's log switch is on.
        /// </summary>
        public static bool GetDevMode()
        {
            return AppConst.DevMode || PlayerPrefs.GetString("log_switch", "false") == "true";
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
