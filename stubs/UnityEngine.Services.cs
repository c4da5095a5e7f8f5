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
        public static float Round(float f) => (float)Math.Round(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static int Abs(int i) => Math.Abs(i);
    }

    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);

        /// <summary>min inclusive, max exclusive (min when they are equal).</summary>
        public static int Range(int minInclusive, int maxExclusive) =>
            minInclusive < maxExclusive ? rng.Next(minInclusive, maxExclusive)
            : minInclusive == maxExclusive ? minInclusive : maxExclusive + 1 + rng.Next(minInclusive - maxExclusive);

        /// <summary>
        /// Gives a value from min up to but never reaching max, because NextDouble stays below 1;
        /// Unity's float Range can also return max.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);

        public static float value => (float)rng.NextDouble();
    }

    public static class Debug
    {
        private static void Write(string level, object message) =>
            Console.WriteLine("[" + level + "] " + (message?.ToString() ?? "Null").Replace("\r", "").Replace("\n", " | "));

        public static void Log(object message) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);

        public static void LogError(object message)
        {
            Engine.Errors.Add(message?.ToString());
            Write("Error", message);
        }

        public static void LogException(Exception exception)
        {
            string text = exception.GetType().FullName + ": " + exception.Message;
            Engine.Errors.Add(text);
            var frame = exception.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Write("Exception", text + (frame != null ? " (" + frame + ")" : ""));
        }
    }

    public static class Application
    {
        /// <summary>
        /// Always true in this stub, unlike Unity, where it is true only when running inside the
        /// Editor.
        /// </summary>
        public static bool isEditor => true;
        public static string productName => "Game";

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
        /// <summary>
        /// Only writes a log line in this stub, whereas Unity opens the URL with the system's
        /// default handler.
        /// </summary>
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
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one thirtieth of a second, while Unity reports the time the last frame actually
        /// took.
        /// </summary>
        public static float deltaTime => 1f / 30f;
    }

    public static class Input
    {
        /// <summary>
        /// Answers exactly as GetKey does, while Unity's GetKeyDown is true only in the frame the
        /// key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
        /// <summary>
        /// Always zero in this stub, unlike Unity, which reports the scroll wheel's movement.
        /// </summary>
        public static Vector2 mouseScrollDelta => Vector2.zero;
    }

    /// <summary>A screen that keeps the full-screen flag set on it.</summary>
    public static class Screen
    {
        public static bool fullScreen { get; set; } = true;
    }

    /// <summary>Reads a local path or file:// URL at once (isDone is always true).</summary>
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            try
            {
                this.bytes = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
            }
            catch (Exception e)
            {
                this.error = e.Message;
            }
        }

        /// <summary>
        /// Always true because the constructor reads the file at once, unlike Unity's WWW, which
        /// loads in the background until done.
        /// </summary>
        public bool isDone => true;
        public string error { get; }
        public byte[] bytes { get; }
        public void Dispose()
        {
        }
    }

}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public enum LoadSceneMode
    {
        Single = 0
    }

    /// <summary>No scene files exist: a loaded scene starts empty.</summary>
    public static class SceneManager
    {
        internal static Scene active = new Scene("");

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>Destroys every root object not kept by DontDestroyOnLoad, then raises sceneLoaded.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (var go in Engine.roots.Where(g => !g.keepOnLoad).ToList())
            {
                Object.Destroy(go);
            }
            Engine.DestroyPending();
            active = new Scene(sceneName);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
