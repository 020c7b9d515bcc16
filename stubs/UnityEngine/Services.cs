// Stand-in for Unity's services: the simulated clock, input from the host's commands, PlayerPrefs
// kept in a file (folder named by GAME_SAVE_DIR), Resources read from the shipped files, and the
// plain Application, Screen, SystemInfo and Debug, plus the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        internal static void advance(float frame)
        {
            deltaTime = frame * timeScale;
            time += deltaTime;
        }
        internal static void reset() { time = deltaTime = 0f; timeScale = 1f; }
    }

    public enum KeyCode { Escape }

    /// Input as the host gives it: a tap is a mouse-button-0 press for one frame; `back` is Escape.
    public static class Input
    {
        static bool tap_pending, tap_now;
        static readonly HashSet<KeyCode> keys_pending = new HashSet<KeyCode>(), keys_now = new HashSet<KeyCode>();

        public static void tap() { tap_pending = true; }
        public static void press(KeyCode key) { keys_pending.Add(key); }
        internal static void begin_frame()
        {
            tap_now = tap_pending; tap_pending = false;
            keys_now.Clear(); keys_now.UnionWith(keys_pending); keys_pending.Clear();
        }
        public static bool GetMouseButtonDown(int button) { return button == 0 && tap_now; }
        public static bool GetKeyDown(KeyCode key) { return keys_now.Contains(key); }
    }

    /// Unity's PlayerPrefs, kept as JSON in PlayerPrefs.json in the folder that GAME_SAVE_DIR names
    /// (by default .homerun_save under the user's home), so progress survives a restart.
    public static class PlayerPrefs
    {
        static Hashtable values;
        static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Hashtable data { get { if (values == null) reload(); return values; } }

        internal static void reload()
        {
            values = File.Exists(file) ? (XUtil.MiniJSON.jsonDecode(File.ReadAllText(file)) as Hashtable ?? new Hashtable()) : new Hashtable();
        }
        public static bool HasKey(string key) { return data.ContainsKey(key); }
        public static void DeleteAll() { data.Clear(); }
        public static void SetString(string key, string value) { data[key] = value; }
        public static string GetString(string key, string fallback = "") { return data.ContainsKey(key) ? data[key].ToString() : fallback; }
        public static int GetInt(string key, int fallback = 0) { return data.ContainsKey(key) ? Convert.ToInt32(data[key]) : fallback; }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, XUtil.MiniJSON.jsonEncode(data));
        }
    }

    /// A data asset; Resources.Load gives it its inspector values.
    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    /// Resources.Load reads the files shipped under Resources/ (tables, Localization); a prefab,
    /// texture, clip or material that is not there is a blank placeholder.
    public static class Resources
    {
        public static string folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, path.StartsWith("sound/") ? typeof(AudioClip) : typeof(GameObject)); }
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out Object found) && found) return found;
            Object asset;
            if (type == typeof(TextAsset))
            {
                string file = null;
                foreach (string ext in new[] { "", ".json", ".csv", ".txt", ".bytes" })
                    if (File.Exists(Path.Combine(folder, path + ext))) { file = Path.Combine(folder, path + ext); break; }
                if (file == null) return null;
                asset = new TextAsset(File.ReadAllText(file));
            }
            else if (type == typeof(GameObject) || type == typeof(Object))
            {
                GameObject prefab = GameObject.create_asset(path.Substring(path.LastIndexOf('/') + 1));
                Engine.build_prefab(prefab, path);
                asset = prefab;
            }
            else asset = (Object)Activator.CreateInstance(type, true);
            if (asset is ScriptableObject) Engine.apply_inspector_values(asset);
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            return loaded[key] = asset;
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }
    public enum SystemLanguage { English, Korean }

    public static class Application
    {
        public static readonly List<string> opened_urls = new List<string>();
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; }
        public static string version { get { return "1.0"; } }
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".homerun_save") : dir;
            }
        }
        /// Records the address; there is no browser here.
        public static void OpenURL(string url) { opened_urls.Add(url); Debug.Log("OpenURL " + url); }
        /// Saves PlayerPrefs; the host ends when it sees quit_requested.
        public static void Quit() { PlayerPrefs.Save(); quit_requested = true; }
        public static bool quit_requested { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; }
    }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Host"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    /// Debug.Log goes to standard error when GAME_LOG is set; errors and exceptions always do.
    public static class Debug
    {
        static readonly bool verbose = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_LOG"));
        public static readonly List<string> errors = new List<string>();
        public static void Log(object message) { if (verbose) Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Log("warning: " + message); }
        public static void LogError(object message) { errors.Add(message?.ToString()); Console.Error.WriteLine("error: " + message); }
        public static void LogException(Exception e) { errors.Add(e.ToString()); Console.Error.WriteLine("exception: " + e); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8f) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public readonly Type type; public RequireComponent(Type type) { this.type = type; } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
}
