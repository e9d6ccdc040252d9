// Stand-in for the game engine (UnityEngine): time, input, screen, application, log, PlayerPrefs,
// and the textures and sprites that Resources reads from the PNGs in the build output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public static class Input
    {
        internal static bool down, up, held;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is ever down in this stub, whereas Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        internal static void Clear() { down = up = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height can be set here, and Main sets them; in Unity both are read-only and
        /// follow the real screen.
        /// </summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Warning, Log }

    public static class Application
    {
        static string dataPath;
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static NetworkReachability internetReachability
        {
            get { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        /// <summary>The folder that the start or a test chooses; made when it is first used.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            // The path is settable in this stub and is made absolute from the working folder,
            // whereas Unity's persistentDataPath is read-only.
            set { dataPath = Path.GetFullPath(value); }
        }

        internal static void Log(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            logMessageReceived?.Invoke(text, "", type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(message, LogType.Log); }
        public static void LogWarning(object message) { Application.Log(message, LogType.Warning); }
        public static void LogError(object message) { Application.Log(message, LogType.Error); }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        /// <summary>
        /// Save does nothing here and no value outlasts the run, unlike Unity, which writes prefs
        /// to disk.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() { values.Clear(); }
        public static IEnumerable<KeyValuePair<string, int>> All() { return values.ToList(); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Texture2D> loaded = new Dictionary<string, Texture2D>();
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static Texture2D Read(string file)
        {
            string key = Path.GetFullPath(file);
            if (!loaded.TryGetValue(key, out Texture2D tex))
            {
                byte[] png = File.ReadAllBytes(file);
                // The IHDR chunk holds the width and height, big-endian, from byte 16.
                tex = new Texture2D(BigEndian(png, 16), BigEndian(png, 20)) { name = Path.GetFileNameWithoutExtension(file) };
                loaded[key] = tex;
            }
            return tex;
        }

        static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

        static Object As(Type type, Texture2D tex)
        {
            if (tex == null) return null;
            if (type == typeof(Sprite)) return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            return type.IsInstanceOfType(tex) ? tex : null;
        }

        public static Object Load(string path) { return Load<Texture2D>(path); }

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Root, path + ".png");
            return File.Exists(file) ? (T)As(typeof(T), Read(file)) : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*.png").OrderBy(f => f, StringComparer.Ordinal).Select(f => (T)As(typeof(T), Read(f))).ToArray();
        }
    }

    public enum TextureFormat { ARGB32 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        static Texture2D white;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public static Texture2D whiteTexture { get { return white ?? (white = new Texture2D(4, 4) { name = "white" }); } }
        /// <summary>
        /// SetPixel and Apply store nothing in this stub, unlike Unity; the texture keeps only its
        /// size.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The rect and pivot are ignored here, and the sprite keeps only the texture's name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture.name }; }
    }
}
