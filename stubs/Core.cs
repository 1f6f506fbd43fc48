// Stand-in for the Unity engine's services that the scripts use: Time, Input, Application, Handheld,
// Debug, PlayerPrefs, Resources, LayerMask, audio, Animator, CanvasGroup and the rendering holders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        // The system language follows the process's culture (LANG=zh_CN.UTF-8 gives Chinese).
        public static SystemLanguage systemLanguage
        {
            get
            {
                string culture = CultureInfo.CurrentUICulture.Name;
                if (!culture.StartsWith("zh")) return SystemLanguage.English;
                bool traditional = culture.Contains("Hant") || culture.EndsWith("TW") || culture.EndsWith("HK") || culture.EndsWith("MO");
                return traditional ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            }
        }

        /// <summary>
        /// Settable here so a run can simulate going offline, unlike Unity, where
        /// internetReachability is read-only.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Always Android in this stub, unlike Unity, which reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static void OpenURL(string url) => Engine.Print("[application] OpenURL " + url);
        public static void Quit() => Engine.Print("[application] Quit");
    }

    public enum AndroidActivityIndicatorStyle { InversedLarge = 1, Small = 2 }

    // The device's spinning activity indicator: there is no screen to draw it on, so it does nothing.
    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(Convert.ToString(message, CultureInfo.InvariantCulture));
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    // Kept in one small file outside the repository, written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity-stand-in", "playerprefs.txt");

        public static string FilePath
        {
            get => path;
            set { path = value; values = null; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(l => l.Length == 3))
                        values[line[1]] = line[0] == "int" ? int.Parse(line[2], CultureInfo.InvariantCulture) : (object)line[2];
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, Values.Select(pair => (pair.Value is int ? "int" : "string") + "\t" + pair.Key + "\t" + pair.Value));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
    }

    // The files that ship beside the scripts: the sprites under Resources/ and ProjectSettings/.
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object, new()
        {
            // Only a .png under Resources counts here, and the object returned carries just its
            // name. Unity instead loads any asset type with its contents.
            if (!loaded.TryGetValue(path, out Object asset) && File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")))
                loaded[path] = asset = new T { name = Path.GetFileName(path) };
            return asset as T;
        }
    }

    // Reads the tags and layers of ProjectSettings/TagManager.asset.
    static class ProjectSettings
    {
        static readonly string[] builtInTags = { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController" };
        static List<string> tags, layers;

        static void Load()
        {
            if (tags != null) return;
            tags = new List<string>(builtInTags);
            layers = new List<string>();
            List<string> list = null;
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset")))
            {
                string trimmed = line.Trim();
                if (trimmed == "tags:") list = tags;
                else if (trimmed == "layers:") list = layers;
                else if (trimmed.StartsWith("-") && list != null) list.Add(trimmed.Substring(1).Trim());
                else list = null;
            }
        }

        internal static int Layer(string name)
        {
            Load();
            return layers.IndexOf(name);
        }

        internal static void CheckTag(string tag)
        {
            Load();
            if (!tags.Contains(tag)) throw new UnityException("Tag: " + tag + " is not defined.");
        }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName) => ProjectSettings.Layer(layerName);
    }

    public sealed class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets a flag and no sound is made. isPlaying stays true until Stop is called,
        /// unlike Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public sealed class Animator : Behaviour
    {
    }

    public sealed class CanvasGroup : Component
    {
    }

    public class Texture : Object
    {
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public sealed class MeshRenderer : Component
    {
        public Material material;
    }
}
