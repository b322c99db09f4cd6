using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// A loaded bundle and how many users hold it.
    /// </summary>
    public class AssetBundleInfo
    {
        public AssetBundle m_AssetBundle;
        public int m_ReferencedCount;

        public AssetBundleInfo(AssetBundle assetBundle)
        {
            m_AssetBundle = assetBundle;
            m_ReferencedCount = 0;
        }
    }

    /// <summary>
    /// Loads asset bundles from Util.DataPath, else from the package, after reading the manifest
    /// of their dependencies.
    /// </summary>
    public class ResourceManager : Manager
    {
        public bool IsInitialized;
        public Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();
        public Dictionary<string, AssetBundleInfo> m_LoadedAssetBundles = new Dictionary<string, AssetBundleInfo>();
        public Dictionary<string, UnityEngine.Object> m_assets = new Dictionary<string, UnityEngine.Object>();
        bool m_ManifestLoaded;

        /// <summary>
        /// Reads the manifest, one "bundle:dep1,dep2" line per bundle; a missing manifest leaves
        /// the dependencies empty. onComplete runs either way.
        /// </summary>
        public void Initialize(string manifestName, Action onComplete)
        {
            string path = GetBundlePath(manifestName);
            if (path != null)
            {
                foreach (var line in File.ReadAllLines(path))
                {
                    var parts = line.Split(':');
                    if (parts[0].Trim().Length == 0) continue;
                    m_Dependencies[parts[0].Trim()] = parts.Length > 1 ? parts[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
                }
                m_ManifestLoaded = true;
            }
            else
            {
                Debug.LogWarning("Manifest not found: " + manifestName);
            }
            IsInitialized = true;
            if (onComplete != null) onComplete();
        }

        public bool IsManifestLoaded()
        {
            return m_ManifestLoaded;
        }

        /// <summary>
        /// The bundle file under Util.DataPath, else in the package; null if neither exists.
        /// </summary>
        string GetBundlePath(string abName)
        {
            foreach (var dir in new[] { Util.DataPath, Util.ReadonlyAssetsPath() })
            {
                if (File.Exists(dir + abName)) return dir + abName;
            }
            return null;
        }
    }
}
