// Stand-in for the Unity engine's AssetBundle loading: a bundle file is a text placeholder naming
// its assets, one name per line; its assets load as blank placeholders of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
        HashSet<string> assetNames;
        readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        /// <summary>The bundle at path; null (with an error logged) when there is no such file.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            var names = File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0);
            return new AssetBundle { name = Path.GetFileName(path), assetNames = new HashSet<string>(names) };
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        /// <summary>
        /// The placeholder asset of that name and type, the same object each time; null when the
        /// bundle names no such asset or was unloaded. A prefab is a GameObject outside the scene.
        /// </summary>
        public Object LoadAsset(string name, Type type)
        {
            if (destroyed || name == null || !assetNames.Contains(name)) return null;
            if (!loaded.TryGetValue((name, type), out var o))
            {
                if (type == typeof(GameObject))
                {
                    o = new GameObject(name);
                    Player.objects.Remove((GameObject)o);
                }
                else
                {
                    o = (Object)Activator.CreateInstance(type, true);
                    o.name = name;
                }
                loaded[(name, type)] = o;
            }
            return o;
        }

        /// <summary>Unloads the bundle; with true, the assets loaded from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (var o in loaded.Values) DestroyImmediate(o);
            destroyed = true;
        }
    }
}
