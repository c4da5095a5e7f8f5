// The host: the part that plays the engine's scene loading. It finds types by name in the game assembly and the
// engine stand-in, creates root objects and prefabs with their components, and fills their empty serialized fields
// the way a scene would have wired them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandIn;
using Object = UnityEngine.Object;

namespace Host
{
    internal static class Scene
    {
        /// <summary>How deep new game components are made inside new game components.</summary>
        private const int MaxDepth = 4;

        internal static readonly Assembly EngineAssembly = typeof(GameObject).Assembly;
        internal static readonly Assembly GameAssembly = LoadGame();
        private static Dictionary<string, Type> types;

        private static Assembly LoadGame()
        {
            try
            {
                return Assembly.Load("Assembly-CSharp");
            }
            catch (Exception)
            {
                return Assembly.LoadFrom(System.IO.Path.Combine(AppContext.BaseDirectory, "Assembly-CSharp.dll"));
            }
        }

        internal static bool IsGameType(Type t) => t.Assembly == GameAssembly;

        /// <summary>A type of the game (first) or the engine stand-in, by simple or full name, that derives from baseType.</summary>
        internal static Type FindType(string name, Type baseType)
        {
            if (types == null)
            {
                types = new Dictionary<string, Type>();
                foreach (var t in new[] { GameAssembly, EngineAssembly }.SelectMany(a => a.GetTypes()).Where(t => !t.Name.StartsWith("<")))
                {
                    types.TryAdd(t.Name, t);
                    types.TryAdd(t.FullName, t);
                }
            }
            if (!types.TryGetValue(name, out var type))
            {
                type = types.Where(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Select(p => p.Value).FirstOrDefault();
            }
            if (type == null)
            {
                throw new HostError("unknown type '" + name + "'");
            }
            if (!baseType.IsAssignableFrom(type))
            {
                throw new HostError(type.Name + " is not a " + baseType.Name);
            }
            return type;
        }

        /// <summary>TYPE or TYPE#N: the first (or Nth, from 1) live component of that type, in creation order.</summary>
        internal static Component Find(string spec)
        {
            int hash = spec.IndexOf('#');
            int n = 1;
            if (hash >= 0 && (!int.TryParse(spec.Substring(hash + 1), out n) || n < 1))
            {
                throw new HostError("bad component number in '" + spec + "' (TYPE#N counts from 1)");
            }
            string name = hash >= 0 ? spec.Substring(0, hash) : spec;
            var live = Engine.FindAll(FindType(name, typeof(Component)));
            if (live.Count < n)
            {
                throw new HostError(live.Count == 0 ? "no live " + name : "only " + live.Count + " live " + name);
            }
            return live[n - 1];
        }

        private static List<Type> ComponentTypes(string list)
        {
            var result = list.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(n => FindType(n, typeof(Component))).ToList();
            foreach (var t in result.Where(t => t.IsAbstract))
            {
                throw new HostError(t.Name + " is abstract");
            }
            if (result.Count == 0)
            {
                throw new HostError("no component named");
            }
            return result;
        }

        /// <summary>add TYPE[,COMPONENT...] [field=value ...]: a new root object with those components. The fields are set
        /// and the empty ones wired while the object is inactive, so that Awake and OnEnable run after them.</summary>
        internal static void Add(string spec, List<string> assignments)
        {
            var list = ComponentTypes(spec);
            var go = new GameObject(list[0].Name);
            go.SetActive(false);
            try
            {
                var main = list.Select(t => go.AddComponent(t)).First();
                foreach (var a in assignments)
                {
                    int eq = a.IndexOf('=');
                    if (eq <= 0)
                    {
                        throw new HostError("expected field=value, got '" + a + "'");
                    }
                    Values.SetPath(main, a.Substring(0, eq), t => Values.Parse(a.Substring(eq + 1), t));
                }
                Wire(go, 0, null);
            }
            catch
            {
                Object.DestroyImmediate(go);
                throw;
            }
            go.SetActive(true);
        }

        /// <summary>prefab TYPE FIELD COMPONENT[,COMPONENT...]: fills the component's field with a prefab (an object kept out
        /// of the scene, never awake; Instantiate makes live copies of it) holding those components, wired the same way.</summary>
        internal static void Prefab(Component target, string field, string spec)
        {
            var list = ComponentTypes(spec);
            var go = Engine.MakePrefab(new GameObject(list[0].Name));
            foreach (var t in list)
            {
                go.AddComponent(t);
            }
            Wire(go, 0, go);
            Values.SetPath(target, field, t =>
                t == typeof(GameObject) ? go
                : typeof(Component).IsAssignableFrom(t) && go.GetComponent(t) != null ? go.GetComponent(t)
                : throw new HostError(field + " holds a " + Values.TypeName(t) + ", not a GameObject"));
        }

        private static void Wire(GameObject go, int depth, GameObject prefab)
        {
            foreach (var c in go.GetComponents<Component>().Where(c => IsGameType(c.GetType())))
            {
                WireComponent(c, depth, prefab);
            }
        }

        /// <summary>Fills the empty serialized component and GameObject fields: a game type named by one field only is linked
        /// to the one such component on the same object or in the scene (in the prefab, when making one); otherwise a child
        /// object with a new one is made, and wired in turn. Engine components and plain GameObjects get a new child each.</summary>
        private static void WireComponent(Component c, int depth, GameObject prefab)
        {
            var fields = Values.SerializedFields(c.GetType()).ToList();
            foreach (var f in fields)
            {
                var type = f.FieldType;
                if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type) || (Object)f.GetValue(c) != null)
                {
                    continue;
                }
                object value = null;
                if (type == typeof(GameObject))
                {
                    value = Child(c, f.Name);
                }
                else if (IsGameType(type))
                {
                    if (fields.Count(g => g.FieldType == type) == 1)
                    {
                        value = Link(c, type, prefab);
                    }
                    if (value == null && !type.IsAbstract && depth < MaxDepth)
                    {
                        var child = Child(c, f.Name);
                        value = child.AddComponent(type);
                        Wire(child, depth + 1, prefab);
                    }
                }
                else if (typeof(Transform).IsAssignableFrom(type))
                {
                    value = Child(c, f.Name).transform;
                }
                else
                {
                    var concrete = type.IsAbstract
                        ? EngineAssembly.GetTypes().FirstOrDefault(t => !t.IsAbstract && type.IsAssignableFrom(t))
                        : type;
                    value = concrete == null ? null : Child(c, f.Name).AddComponent(concrete);
                }
                if (value != null)
                {
                    f.SetValue(c, value);
                }
            }
        }

        private static Component Link(Component c, Type type, GameObject prefab)
        {
            var siblings = c.gameObject.GetComponents<Component>().Where(x => x != c && type.IsInstanceOfType(x)).ToList();
            if (siblings.Count == 1)
            {
                return siblings[0];
            }
            var found = prefab != null
                ? prefab.GetComponentsInChildren<Component>(true).Where(x => type.IsInstanceOfType(x)).ToList()
                : Engine.FindAll(type);
            found.Remove(c);
            return found.Count == 1 ? found[0] : null;
        }

        private static GameObject Child(Component parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
