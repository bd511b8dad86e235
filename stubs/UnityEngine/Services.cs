// Stand-ins for Unity's Debug, Application, PlayerPrefs, SceneManager, Resources, Screen, SystemInfo, Input
// and the phone's native side (AndroidJavaClass/AndroidJavaObject log each call and return the type's default; the installed-package list answers from InstalledPackages).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        sealed class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        public static ILogger unityLogger { get; } = new Logger();

        public static ILogger logger
        {
            get { return unityLogger; }
        }

        public static void Log(object message)
        {
            if (unityLogger.logEnabled)
                Console.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            // Warnings print as plain logs with no mark and errors only gain a text prefix,
            // whereas Unity keeps a separate log type for each message.
            Log(message);
        }

        public static void LogError(object message)
        {
            Log("Error: " + message);
        }

        public static void LogException(Exception e)
        {
            Log("Exception: " + e);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        public static string version
        {
            get { return "1.0"; }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-player");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory; }
        }

        // The URLs handed to the phone's browser or store, newest last.
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
            OpenedUrls.Add(url);
        }

        public static bool QuitRequested { get; private set; }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            // Only records the request, whereas Unity on a device ends the app.
            QuitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string valuesPath;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                // A new data folder (UNITY_DATA) is a new device: its own file is read, not the old values.
                if (values == null || valuesPath != FilePath)
                {
                    valuesPath = FilePath;
                    values = new Dictionary<string, JsonElement>();
                    if (File.Exists(FilePath))
                        values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
                }
                return values;
            }
        }

        // Forgets what is cached in memory, so that the next read comes from the file (a new run of the app).
        public static void Reload()
        {
            values = null;
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Each change is written to disk at once, whereas Unity writes on Save or on quit.
            Save();
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            // An int stored under the key is read back as a float here, whereas Unity returns
            // defaultValue when the stored type differs.
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this(new byte[0])
        {
        }

        public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text))
        {
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
        }

        public byte[] bytes
        {
            get { return data; }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // The folder of the app's data files (src/Resources, copied beside the program).
        public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        static string FileFor(string path)
        {
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir))
                return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name || Path.GetFileName(f) == name);
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            string file = FileFor(path);
            if (type == typeof(Object))
                type = file != null ? typeof(TextAsset) : KindOf(path);
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out Object o) && !o.destroyed)
                return o;
            if (file != null && type == typeof(TextAsset))
                o = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            else if (file == null && Shipped(path))
                return null;
            else
                o = Blank(type, Path.GetFileName(path));
            loaded[key] = o;
            return o;
        }

        // A top-level folder that the app ships (e.g. the old version's Texture/) is complete: what it lacks is missing, as Unity answers.
        static bool Shipped(string path)
        {
            int slash = path.IndexOf('/');
            return slash > 0 && Directory.Exists(Path.Combine(Folder, path.Substring(0, slash)));
        }

        // A folder holds the assets of type T that Load has handed out under it (the player's scene loads them first), by name.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            // Unity reads every asset under the folder, but this stub lists only those already
            // loaded.
            string prefix = typeof(T).Name + ":" + path.TrimEnd('/') + "/";
            return loaded.Where(p => p.Key.StartsWith(prefix) && !p.Value.destroyed).OrderBy(p => p.Key).Select(p => (T)p.Value).ToArray();
        }

        // With no type asked, the folder tells the asset's kind: Materials, UI pictures, Sounds, else prefabs.
        static Type KindOf(string path)
        {
            if (path.StartsWith("Materials/"))
                return typeof(Material);
            if (path.StartsWith("UI/"))
                return typeof(Texture2D);
            if (path.StartsWith("Sounds/"))
                return typeof(AudioClip);
            return typeof(GameObject);
        }

        // A blank placeholder of the asked type: an empty prefab, or an empty sprite, texture, clip or material.
        internal static Object Blank(Type type, string name)
        {
            if (type == typeof(GameObject))
                return new GameObject(name, true);
            if (type == typeof(Texture))
                type = typeof(Texture2D);
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded, and the operation is done before it is returned, whereas Unity
            // works over later frames.
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; }
        public static float dpi
        {
            get { return 320f; }
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string operatingSystem
        {
            get { return "Android OS 9 / API-28"; }
        }

        public static string deviceUniqueIdentifier
        {
            get { return "player-" + Environment.MachineName; }
        }

        public static string deviceModel
        {
            get { return "Player"; }
        }

        // No gyroscope unless the host or a test says so.
        public static bool supportsGyroscope { get; set; }
    }

    // Input: no touches or keys unless the host sets them.
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static bool mouseButton { get; set; }
        public static readonly List<Touch> touches = new List<Touch>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Gyroscope gyro { get; } = new Gyroscope();

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButton(int button)
        {
            // The button number is ignored, so every button reports the one shared state.
            return mouseButton;
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Always false, so a press or release is never seen on its frame, as Unity would
            // report it.
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            // True on every frame while the key stays in the set, whereas Unity reports it only on
            // the frame the key goes down.
            return keysDown.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            // Always 0, whereas Unity reads the configured axis.
            return 0f;
        }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; set; } = Quaternion.identity;
        public Vector3 rotationRateUnbiased { get; set; }
    }

    public class AndroidJavaObject : IDisposable
    {
        // Every call that reaches the phone's native side, as "Class.method(args)", newest last.
        public static readonly List<string> Calls = new List<string>();
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("new", args);
        }

        void Record(string method, object[] args)
        {
            string line = className + "." + method + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a?.ToString() ?? "null")) + ")";
            Calls.Add(line);
            Debug.Log("[native] " + line);
        }

        // The phone's installed packages, as getInstalledPackages lists them: UNITY_ANDROID_PACKAGES (comma-separated), none when unset.
        public static readonly List<string> InstalledPackages = (Environment.GetEnvironmentVariable("UNITY_ANDROID_PACKAGES") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
        object held;

        T Answer<T>(string method, object[] args)
        {
            Record(method, args);
            object value = null;
            if (method == "getInstalledPackages")
                value = InstalledPackages.ToList();
            else if (held is List<string> list && method == "size")
                value = list.Count;
            else if (held is List<string> items && method == "get")
                value = items[(int)args[0]];
            else if (held is string name && method == "packageName")
                value = name;
            else if (method == "CheckAppInstalled")
                value = InstalledPackages.Contains(args[0] as string);
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(className + "." + method) { held = value };
            return value is T answer ? answer : default(T);
        }

        // Native calls the phone answers with UnitySendMessage(args[0], args[1], reply): WeChat is not installed.
        static readonly Dictionary<string, string> Replies = new Dictionary<string, string> { ["checkHasWX"] = "0" };

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (Replies.TryGetValue(methodName, out string reply) && args.Length >= 2)
                GameObject.Find(args[0] as string)?.SendMessage(args[1] as string, reply);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>(methodName, args);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Answer<T>(methodName, args);
        }

        public T Get<T>(string fieldName)
        {
            return Answer<T>(fieldName, null);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>(fieldName, null);
        }

        public void Set<T>(string fieldName, T value)
        {
            Record(fieldName + "=", new object[] { value });
        }

        public void SetStatic<T>(string fieldName, T value)
        {
            Record(fieldName + "=", new object[] { value });
        }

        public void Dispose()
        {
        }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread()
        {
            AndroidJavaObject.Calls.Add("AndroidJNI.AttachCurrentThread()");
            return 0;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public bool isLoaded
        {
            get { return true; }
        }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // The mode is not passed on, so Additive is not told apart from Single, whereas Unity
            // keeps the open scenes for Additive.
            Engine.LoadScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // The scene loads before the call returns and allowSceneActivation is not consulted,
            // whereas Unity loads over several frames and holds activation while that flag is
            // false.
            var op = new AsyncOperation();
            Engine.LoadScene(sceneName);
            op.Finish();
            return op;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.ActiveScene };
        }
    }
}
