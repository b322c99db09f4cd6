/*
 * Reads integer version numbers for the lobby and for each numbered machine, from the writable
 * data path or the read-only packaged assets. Each getter builds a ".txt" file name, reads its
 * text through Util and parses it with ReadVersion.
 */
using UnityEngine;
using LuaFramework;

namespace MyGame
{
    public class VersionReader
    {
        private static string ReadJsonFiletoStr( string jsonFilename)
        {
            string filename = Util.DataPath + jsonFilename + ".txt";
            return Util.ReadCryptedFileText(filename);
        }

        private static string ReadPackJsonFiletoStr( string jsonFilename)
        {
            string filename = Util.ReadonlyAssetsPath() + jsonFilename + ".txt";
            return Util.ReadCryptedFileText(filename);      
        }

        /// <summary>
        /// Null or empty text returns 0 without parsing; otherwise Unity's JsonUtility fills a
        /// VersionInfo and its version field is returned.
        /// </summary>
        public static int ReadVersion(string jsonstr)
        {
            if (string.IsNullOrEmpty(jsonstr))
            {
                return 0;
            }

            VersionInfo versionInfo = JsonUtility.FromJson<VersionInfo>(jsonstr);
            return versionInfo.version;
        }

        public static int GetLobbyVersion()
        {
            return ReadVersion(ReadJsonFiletoStr("main_version"));
        }
        public static int GetLobbyVersionInPack()
        {
            return ReadVersion(ReadPackJsonFiletoStr("main_version_temp"));
        }
        public static int GetMachineVersion( int machine_id)
        {
            // For machine_id 5 this reads "m5_version.txt" under Util.DataPath.
            return ReadVersion(ReadJsonFiletoStr("m" + machine_id + "_version"));
        }
        public static int GetMachineVersionInPack(int machine_id)
        {
            // Packaged files carry a "_temp" suffix, so machine 5 reads "m5_version_temp.txt" from
            // the read-only assets path.
            return ReadVersion(ReadPackJsonFiletoStr("m" + machine_id + "_version_temp"));
        }
    }
}
