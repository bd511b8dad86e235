// Stand-in for Unity's AssetBundle and its load requests: any asset name gives a blank placeholder (a model is an empty GameObject asset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // Runs an action on the main thread, in a later frame than the one it was asked in, once a condition holds.
    internal static class NextFrames
    {
        internal static void When(Func<bool> ready, Action then)
        {
            int frame = Time.frameCount;
            Engine.Timer timer = null;
            timer = Engine.Later(0f, () =>
            {
                if (Time.frameCount <= frame || !ready())
                    return;
                timer.cancelled = true;
                then();
            }, 0.0001f);
        }
    }

    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal readonly List<AssetBundleRequest> pending = new List<AssetBundleRequest>();
        string path;
        bool unloaded;

        public AssetBundle()
        {
        }

        public bool isStreamedSceneAssetBundle
        {
            // Always false here; Unity returns true for bundles built from scenes.
            get { return false; }
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return LoadFromFile(path, 0u, 0ul);
        }

        public static AssetBundle LoadFromFile(string path, uint crc)
        {
            return LoadFromFile(path, crc, 0ul);
        }

        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            // Only the file's existence is checked and its contents are never read, and crc and
            // offset are ignored, while Unity validates the archive and its CRC.
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            string full = Path.GetFullPath(path);
            if (loaded.Any(b => b.path == full))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var bundle = new AssetBundle { name = Path.GetFileName(path), path = full };
            loaded.Add(bundle);
            return bundle;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest(() => LoadFromFile(path));
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc)
        {
            return LoadFromFileAsync(path);
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc, ulong offset)
        {
            return LoadFromFileAsync(path);
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return LoadFromMemory(binary, 0u);
        }

        public static AssetBundle LoadFromMemory(byte[] binary, uint crc)
        {
            // Any non-empty byte array is accepted without parsing and gives a nameless bundle,
            // while Unity fails on data that is not a bundle.
            if (binary == null || binary.Length == 0)
            {
                Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'.");
                return null;
            }
            var bundle = new AssetBundle { name = "" };
            loaded.Add(bundle);
            return bundle;
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest(() => LoadFromMemory(binary));
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary, uint crc)
        {
            return LoadFromMemoryAsync(binary);
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles()
        {
            return loaded.ToList();
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (AssetBundle b in loaded.ToList())
                b.Unload(unloadAllObjects);
        }

        public bool Contains(string name)
        {
            // True for every non-empty name while the bundle is loaded, whereas Unity answers true
            // only for assets the bundle actually holds.
            return !unloaded && !string.IsNullOrEmpty(name);
        }

        public string[] GetAllAssetNames()
        {
            // Lists only the assets handed out so far, with lowercased names, not the bundle's
            // full contents as Unity does.
            return assets.Keys.Select(k => k.Substring(k.IndexOf(':') + 1)).Distinct().ToArray();
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)LoadAsset(name, typeof(T));
        }

        public Object LoadAsset(string name, Type type)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (unloaded || name.Length == 0)
                return null;
            if (type == typeof(Object))
                type = typeof(GameObject);
            string key = type.FullName + ":" + name.ToLowerInvariant();
            // A name the bundle never held still yields a new placeholder here, while Unity
            // returns null for an asset that is not in the bundle.
            if (!assets.TryGetValue(key, out Object o) || o == null)
            {
                o = Make(Path.GetFileNameWithoutExtension(name), type);
                if (o != null)
                    assets[key] = o;
            }
            return o;
        }

        static Object Make(string name, Type type)
        {
            if (type == typeof(GameObject))
                return new GameObject(name, true);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract)
                    return null;
                var go = new GameObject(name, true);
                return go.GetComponent(type) ?? go.AddComponent(type);
            }
            return type.IsAbstract ? null : Resources.Blank(type, name);
        }

        public Object[] LoadAllAssets()
        {
            return LoadAllAssets(typeof(Object));
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return LoadAllAssets(typeof(T)).Cast<T>().ToArray();
        }

        // The assets of that type handed out so far, with at least the bundle's main asset (named after the bundle).
        public Object[] LoadAllAssets(Type type)
        {
            if (unloaded)
                return new Object[0];
            LoadAsset(Path.GetFileNameWithoutExtension(name), type);
            return assets.Values.Where(o => o != null && type.IsInstanceOfType(o)).ToArray();
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return LoadAssetAsync(name, typeof(Object));
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name)
        {
            return LoadAssetAsync(name, typeof(T));
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            return new AssetBundleRequest(this, () =>
            {
                Object o = LoadAsset(name, type);
                return o == null ? new Object[0] : new[] { o };
            });
        }

        public AssetBundleRequest LoadAllAssetsAsync()
        {
            return LoadAllAssetsAsync(typeof(Object));
        }

        public AssetBundleRequest LoadAllAssetsAsync<T>()
        {
            return LoadAllAssetsAsync(typeof(T));
        }

        public AssetBundleRequest LoadAllAssetsAsync(Type type)
        {
            return new AssetBundleRequest(this, () => LoadAllAssets(type));
        }

        // Finishes its pending loads first; with true, also destroys the assets it handed out. The bundle object is then gone.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloaded)
                return;
            foreach (AssetBundleRequest r in pending.ToList())
                r.Complete();
            unloaded = true;
            loaded.Remove(this);
            if (unloadAllLoadedObjects)
                foreach (Object o in assets.Values)
                    if (o != null)
                        DestroyImmediate(o, true);
            assets.Clear();
            destroyed = true;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        readonly Func<AssetBundle> load;
        AssetBundle bundle;
        bool finished;

        internal AssetBundleCreateRequest(Func<AssetBundle> load)
        {
            this.load = load;
            NextFrames.When(() => true, Complete);
        }

        void Complete()
        {
            if (finished)
                return;
            finished = true;
            bundle = load();
            Finish();
        }

        // Asking for the bundle before the load is done finishes it at once, as Unity does.
        public AssetBundle assetBundle
        {
            get
            {
                Complete();
                return bundle;
            }
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        readonly AssetBundle bundle;
        readonly Func<Object[]> load;
        Object[] result = new Object[0];
        bool finished;

        internal AssetBundleRequest(AssetBundle bundle, Func<Object[]> load)
        {
            this.bundle = bundle;
            this.load = load;
            bundle.pending.Add(this);
            NextFrames.When(() => true, Complete);
        }

        internal void Complete()
        {
            if (finished)
                return;
            finished = true;
            bundle.pending.Remove(this);
            result = load();
            Finish();
        }

        public Object asset
        {
            get
            {
                Complete();
                return result.Length > 0 ? result[0] : null;
            }
        }

        public Object[] allAssets
        {
            get
            {
                Complete();
                return result;
            }
        }
    }
}
