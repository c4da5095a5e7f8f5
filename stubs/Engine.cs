// Stand-in for the Unity engine's player loop: the frame loop, key presses, the scene's object lists and the
// error counter that the host (stubs/Host) and the tests drive. Not a Unity API.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>The root GameObjects of the scene (prefabs excluded), in creation order.</summary>
        public static IReadOnlyList<GameObject> Roots => roots;

        /// <summary>Every Debug.LogError / LogException message since the start or the last Reset.</summary>
        public static List<string> Errors { get; } = new List<string>();

        public static int ErrorCount => Errors.Count;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Runs count frames: Start for components not yet started, Update, coroutine steps (WaitUntil polled),
        /// deferred Destroy, then the keys pressed for the frame are released.</summary>
        public static void RunFrames(int count)
        {
            for (int f = 0; f < count; f++)
            {
                keys.Clear();
                keys.UnionWith(nextKeys);
                nextKeys.Clear();
                foreach (var c in Live<MonoBehaviour>().Where(m => !m.started && m.isActiveAndEnabled))
                {
                    if (!c.started && c.isActiveAndEnabled)
                    {
                        c.started = true;
                        Messages.Call(c, "Start");
                    }
                }
                foreach (var c in Live<MonoBehaviour>().Where(m => m.started && m.isActiveAndEnabled))
                {
                    if (c.isActiveAndEnabled)
                    {
                        Messages.Call(c, "Update");
                    }
                }
                foreach (var co in coroutines.ToArray())
                {
                    if (!co.done)
                    {
                        co.Step();
                    }
                }
                coroutines.RemoveAll(co => co.done);
                DestroyPending();
                keys.Clear();
            }
        }

        /// <summary>Holds the key down (GetKeyDown/GetKey true) during the next frame.</summary>
        public static void PressKey(KeyCode key) => nextKeys.Add(key);

        /// <summary>Live scene components of that type (or a subclass), in creation order.</summary>
        public static List<Component> FindAll(Type type) =>
            components.Where(c => type.IsInstanceOfType(c) && !c.gameObject.IsPrefab).ToList();

        /// <summary>Takes a root GameObject out of the scene and makes it a prefab: its components stay asleep
        /// (no Awake) and Instantiate makes active copies of it, as with a prefab asset.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.SetParent(null);
            roots.Remove(go);
            go.prefab = true;
            return go;
        }

        /// <summary>Clears every object (OnDisable/OnDestroy run), the keys, the coroutines and the errors.</summary>
        public static void Reset()
        {
            foreach (var go in roots.ToArray())
            {
                Object.Destroy(go);
            }
            DestroyPending();
            roots.Clear();
            components.Clear();
            coroutines.Clear();
            keys.Clear();
            nextKeys.Clear();
            Errors.Clear();
            QuitRequested = false;
            UnityEngine.SceneManagement.SceneManager.active = new UnityEngine.SceneManagement.Scene("");
        }

        internal static IEnumerable<T> Live<T>() where T : Component =>
            components.OfType<T>().Where(c => !c.gameObject.IsPrefab).ToArray();

        internal static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var o in list)
                {
                    Lifecycle.DestroyNow(o);
                }
            }
        }
    }
}
