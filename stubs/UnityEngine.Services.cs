// Stand-in for the Unity engine API (UnityEngine, UnityEngine.SceneManagement): static services Mathf, Random,
// Debug (to the console), Application, PlayerPrefs (a file under persistentDataPath), JsonUtility (Unity's field
// rules over Newtonsoft.Json), Time (fixed frame step), Input (keys pressed through UnityStandIn.Engine), Screen,
// WWW (local files), and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityStandIn;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;

        public static float Round(float f) => (float)Math.Round(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int i) => Math.Abs(i);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);

        /// <summary>min inclusive, max exclusive (min when they are equal).</summary>
        public static int Range(int minInclusive, int maxExclusive) =>
            minInclusive < maxExclusive ? rng.Next(minInclusive, maxExclusive)
            : minInclusive == maxExclusive ? minInclusive : maxExclusive + 1 + rng.Next(minInclusive - maxExclusive);

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);

        public static float value => (float)rng.NextDouble();
    }

    public static class Debug
    {
        private static void Write(string level, object message) =>
            Console.WriteLine("[" + level + "] " + (message?.ToString() ?? "Null").Replace("\r", "").Replace("\n", " | "));

        public static void Log(object message) => Write("Log", message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogWarning(object message, Object context) => LogWarning(message);

        public static void LogError(object message)
        {
            Engine.Errors.Add(message?.ToString());
            Write("Error", message);
        }

        public static void LogError(object message, Object context) => LogError(message);

        public static void LogException(Exception exception)
        {
            string text = exception.GetType().FullName + ": " + exception.Message;
            Engine.Errors.Add(text);
            var frame = exception.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Write("Exception", text + (frame != null ? " (" + frame + ")" : ""));
        }

        public static void LogException(Exception exception, Object context) => LogException(exception);
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, Switch = 32
    }

    public enum SystemLanguage
    {
        Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23,
        Portuguese = 28, Russian = 30, Spanish = 34, ChineseSimplified = 40, Unknown = 42
    }

    public static class Application
    {
        public static bool isEditor => true;
        public static bool isPlaying => true;
        public static string version => "1.0";
        public static string productName => "Game";
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;

        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsEditor
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXEditor : RuntimePlatform.LinuxEditor;

        /// <summary>UNITY_PERSISTENT_DATA_PATH, else a folder under the user's local data; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                        Environment.SpecialFolderOption.Create), "unity3d", productName);
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath => Path.Combine(Directory.GetCurrentDirectory(), "Assets/StreamingAssets");
        public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    /// <summary>Kept in persistentDataPath/PlayerPrefs.json, written on every change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, object>();
                }
                return values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static void SetFloat(string key, float value) => Set(key, (double)value);
        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out var v) && v is double d ? (float)d : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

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
    }

    /// <summary>Unity's rules: public and [SerializeField] fields (base classes included) of [Serializable] types,
    /// lists and arrays, enums as numbers; properties and non-serializable field types are left out.</summary>
    public static class JsonUtility
    {
        private sealed class UnityRules : DefaultContractResolver
        {
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                contract.DefaultCreatorNonPublic = false;
                contract.DefaultCreator = objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? () => Activator.CreateInstance(objectType, true)
                    : () => RuntimeHelpers.GetUninitializedObject(objectType);
                return contract;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization) =>
                Lifecycle.SerializedFields(type).Where(f => Serializable(f.FieldType)).Select(f =>
                {
                    var p = this.CreateProperty(f, memberSerialization);
                    p.Readable = p.Writable = true;
                    p.Ignored = false;
                    return p;
                }).GroupBy(p => p.PropertyName).Select(g => g.First()).ToList();

            private static bool Serializable(Type t)
            {
                if (t.IsArray)
                {
                    return t.GetArrayRank() == 1 && Single(t.GetElementType());
                }
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    return Single(t.GetGenericArguments()[0]);
                }
                return Single(t);
            }

            private static bool Single(Type t) =>
                t.IsPrimitive || t.IsEnum || t == typeof(string)
                || (t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                    && t.IsSerializable && !typeof(IEnumerable).IsAssignableFrom(t));
        }

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityRules(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            MaxDepth = 64
        };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type) =>
            string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, type, Settings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            JsonConvert.PopulateObject(json, objectToOverwrite, Settings);
    }

    public static class Time
    {
        public static float deltaTime => 1f / 30f;
        public static float unscaledDeltaTime => deltaTime;
        public static float time { get; internal set; }
        public static float unscaledTime => time;
        public static float realtimeSinceStartup => time;
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool anyKeyDown => Engine.keys.Count > 0;
        public static bool anyKey => Engine.keys.Count > 0;
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static Vector3 mousePosition => Vector3.zero;
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        MaximizedWindow = 2,
        Windowed = 3
    }

    /// <summary>A 1920x1080 screen that keeps what is set on it.</summary>
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }

        public static void SetResolution(int w, int h, FullScreenMode mode)
        {
            SetResolution(w, h, mode != FullScreenMode.Windowed);
            fullScreenMode = mode;
        }
    }

    /// <summary>Reads a local path or file:// URL at once (isDone is always true).</summary>
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            try
            {
                this.bytes = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
            }
            catch (Exception e)
            {
                this.error = e.Message;
            }
        }

        public string url { get; }
        public bool isDone => true;
        public string error { get; }
        public byte[] bytes { get; }
        public string text => this.bytes == null ? "" : System.Text.Encoding.UTF8.GetString(this.bytes);

        public void Dispose()
        {
        }
    }

}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
        public bool isLoaded => true;
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    /// <summary>No scene files exist: a loaded scene starts empty. Scene names are known by build index only
    /// once they were loaded by name (SceneNames).</summary>
    public static class SceneManager
    {
        internal static Scene active = new Scene("", 0);
        private static readonly List<string> names = new List<string>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The build settings' scene list, index = build index (set by the host or tests if needed).</summary>
        public static List<string> SceneNames => names;
        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex) =>
            LoadScene(sceneBuildIndex < names.Count ? names[sceneBuildIndex] : "Scene" + sceneBuildIndex);

        /// <summary>Destroys every root object not kept by DontDestroyOnLoad, then raises sceneLoaded.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in Engine.roots.Where(g => !g.keepOnLoad).ToList())
                {
                    Object.Destroy(go);
                }
                Engine.DestroyPending();
            }
            int index = names.IndexOf(sceneName);
            if (index < 0)
            {
                names.Add(sceneName);
                index = names.Count - 1;
            }
            active = new Scene(sceneName, index);
            sceneLoaded?.Invoke(active, mode);
        }
    }
}
