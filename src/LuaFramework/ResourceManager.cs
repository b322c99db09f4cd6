using System;
using System.Collections.Generic;
using System.IO;
using LuaInterface;
using UnityEngine;
using UnityEngine.Audio;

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
    /// of their dependencies. Each load of assets holds one reference to its bundle, and a loaded
    /// bundle holds one to each of its dependencies; UnloadAssetBundle gives one back.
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

        public void LoadPrefab(string abName, string[] assetNames, LuaFunction func)
        {
            LoadAsset<GameObject>(abName, assetNames, null, func);
        }

        public void LoadSprite(string abName, string[] assetNames, LuaFunction func)
        {
            LoadAsset<Sprite>(abName, assetNames, null, func);
        }

        public void LoadAudioClip(string abName, string[] paths, LuaFunction func)
        {
            LoadAsset<AudioClip>(abName, paths, null, func);
        }

        public void LoadAudioClip(string abName, string[] paths, Action<UnityEngine.Object[]> action)
        {
            LoadAsset<AudioClip>(abName, paths, action, null);
        }

        public void LoadAudioClip(string abName, string path, LuaFunction func)
        {
            LoadAsset<AudioClip>(abName, new[] { path }, null, func);
        }

        public void LoadAudioClip(string abName, string path, Action<UnityEngine.Object[]> action)
        {
            LoadAsset<AudioClip>(abName, new[] { path }, action, null);
        }

        public void LoadAudioMixer(string abName, string[] assetPath, Action<UnityEngine.Object[]> func)
        {
            LoadAsset<AudioMixer>(abName, assetPath, func, null);
        }

        /// <summary>
        /// Loads the bundle (one more reference) and the named assets in the order of the names,
        /// null for each one missing, then hands the array to the action or the Lua function.
        /// </summary>
        void LoadAsset<T>(string abName, string[] assetNames, Action<UnityEngine.Object[]> action, LuaFunction func) where T : UnityEngine.Object
        {
            AssetBundleInfo info = LoadAssetBundle(abName);
            var result = new UnityEngine.Object[assetNames.Length];
            for (int i = 0; i < result.Length && info != null; i++)
            {
                result[i] = info.m_AssetBundle.LoadAsset<T>(assetNames[i]);
                if (result[i] == null) Debug.LogError("Asset not found: " + abName + "/" + assetNames[i]);
            }
            if (action != null) action(result);
            if (func != null)
            {
                func.Call((object)result);
                func.Dispose();
            }
        }

        /// <summary>
        /// The bundle with one more reference; the first load also loads its dependencies. Null
        /// when the bundle file is missing.
        /// </summary>
        AssetBundleInfo LoadAssetBundle(string abName)
        {
            AssetBundleInfo info;
            if (!m_LoadedAssetBundles.TryGetValue(abName, out info))
            {
                string path = GetBundlePath(abName);
                if (path == null)
                {
                    Debug.LogError("AssetBundle not found: " + abName);
                    return null;
                }
                string[] deps;
                if (m_Dependencies.TryGetValue(abName, out deps))
                {
                    foreach (var dep in deps) LoadAssetBundle(dep);
                }
                info = m_LoadedAssetBundles[abName] = new AssetBundleInfo(AssetBundle.LoadFromFile(path));
            }
            info.m_ReferencedCount++;
            return info;
        }

        /// <summary>
        /// The loaded bundle when its dependencies are loaded too; otherwise null.
        /// </summary>
        public AssetBundleInfo GetLoadedAssetBundle(string abName)
        {
            AssetBundleInfo info = GetLoadAssetBundleForUnload(abName);
            string[] deps;
            if (info != null && m_Dependencies.TryGetValue(abName, out deps))
            {
                foreach (var dep in deps)
                {
                    if (!m_LoadedAssetBundles.ContainsKey(dep)) return null;
                }
            }
            return info;
        }

        public AssetBundleInfo GetLoadAssetBundleForUnload(string bundleName)
        {
            AssetBundleInfo info;
            m_LoadedAssetBundles.TryGetValue(bundleName, out info);
            return info;
        }

        /// <summary>
        /// A prefab of a bundle already loaded, without taking a reference; null if not loaded.
        /// </summary>
        public GameObject LoadPrefabOnLoadedAssertBundle(string assetbundleFilePath, string assetName)
        {
            AssetBundleInfo info = GetLoadedAssetBundle(assetbundleFilePath);
            return info == null ? null : info.m_AssetBundle.LoadAsset<GameObject>(assetName);
        }

        /// <summary>
        /// Gives back one reference; at none the bundle is unloaded (destory: its loaded assets
        /// too) and gives back its references to its dependencies.
        /// </summary>
        public void UnloadAssetBundle(string bundleName, bool destory = false)
        {
            AssetBundleInfo info = GetLoadAssetBundleForUnload(bundleName);
            if (info == null || --info.m_ReferencedCount > 0) return;
            info.m_AssetBundle.Unload(destory);
            m_LoadedAssetBundles.Remove(bundleName);
            string[] deps;
            if (m_Dependencies.TryGetValue(bundleName, out deps))
            {
                foreach (var dep in deps) UnloadAssetBundle(dep, destory);
            }
        }

        public void PrintLoadedAssertBundleNames()
        {
            foreach (var pair in m_LoadedAssetBundles)
            {
                Debug.Log("Loaded AssetBundle: " + pair.Key + " (" + pair.Value.m_ReferencedCount + ")");
            }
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
