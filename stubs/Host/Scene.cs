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
        internal static readonly Assembly GameAssembly = Assembly.Load("Assembly-CSharp");
        private static Dictionary<string, Type> types;
        private static readonly Dictionary<Type, Dictionary<MemberInfo, List<Type>>> scanned = new Dictionary<Type, Dictionary<MemberInfo, List<Type>>>();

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
            return result;
        }

        /// <summary>add TYPE[,COMPONENT...] [field=value ...]: a new root object with those components.</summary>
        internal static void Add(string spec, List<string> assignments) =>
            Build(null, null, NotEmpty(ComponentTypes(spec)), 0, null, assignments);

        /// <summary>prefab TYPE FIELD COMPONENT[,COMPONENT...] [field=value ...]: fills the component's field with a prefab
        /// (an object kept out of the scene, never awake; Instantiate makes live copies of it) holding those components.</summary>
        internal static void Prefab(Component target, string field, string spec, List<string> assignments)
        {
            var list = NotEmpty(ComponentTypes(spec));
            Values.SetPath(target, field, (type, owner, name) => Holder(Build(null, null, list, 0, null, assignments, true), type, field));
        }

        /// <summary>A value "+COMPONENT[,COMPONENT...]" for a field: a new child object of the owner holding those components,
        /// made the same way (its Awake runs once it is wired, if the owner is awake). The child that wiring had made for
        /// the field (replaced) is removed. With a count, "+COMPONENT[,...]*N", the field keeps its object (an empty one is
        /// made if it has none) and N new children holding those components are added under it: the cells, tabs or doors
        /// that a screen reads as the children of a list object.</summary>
        internal static object ChildFor(Component owner, string name, Type type, string spec, object replaced = null)
        {
            var old = replaced as GameObject ?? (replaced as Component)?.gameObject;
            var root = owner.transform.root.gameObject;
            var prefab = Engine.Roots.Contains(root) ? null : root;
            int star = spec.LastIndexOf('*');
            if (star >= 0)
            {
                if (!int.TryParse(spec.Substring(star + 1), out int count) || count < 1)
                {
                    throw new HostError("bad count in '+" + spec + "' (+COMPONENT*N makes N children, N from 1)");
                }
                var list = NotEmpty(ComponentTypes(spec.Substring(0, star)));
                var holder = old ?? Build(owner.transform, name, new List<Type>(), 1, prefab, null);
                for (int i = 0; i < count; i++)
                {
                    Build(holder.transform, null, list, 1, prefab, null);
                }
                return Holder(holder, type, name);
            }
            if (old != null && old.transform.parent == owner.transform && old.name == name)
            {
                Object.DestroyImmediate(old);
            }
            return Holder(Build(owner.transform, name, ComponentTypes(spec), 1, prefab, null), type, name);
        }

        private static List<Type> NotEmpty(List<Type> list) => list.Count > 0 ? list : throw new HostError("no component named");

        private static object Holder(GameObject go, Type type, string field) =>
            type == typeof(GameObject) ? go
            : typeof(Component).IsAssignableFrom(type) && go.GetComponent(type) != null ? go.GetComponent(type)
            : throw new HostError(field + " is of type " + Values.TypeName(type) + ", which the new object lacks");

        /// <summary>Makes an object (a root, a prefab or a child) with those components, and those their code takes from
        /// their own object (Own), while it is inactive: the fields are set (on the first listed component that has them),
        /// the empty ones wired, and only then may Awake and OnEnable run. On a mistake it is removed.</summary>
        private static GameObject Build(Transform parent, string name, List<Type> components, int depth, GameObject prefab,
            List<string> assignments, bool makePrefab = false)
        {
            var go = new GameObject(name ?? components[0].Name);
            go.SetActive(false);
            if (makePrefab)
            {
                prefab = Engine.MakePrefab(go);
            }
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            try
            {
                foreach (var t in components)
                {
                    go.AddComponent(t);
                }
                for (int i = 0; i < go.GetComponents<Component>().Length; i++)
                {
                    foreach (var t in Own(go.GetComponents<Component>()[i].GetType()).Distinct().Where(t => go.GetComponent(t) == null))
                    {
                        go.AddComponent(t);
                    }
                }
                foreach (var a in assignments ?? new List<string>())
                {
                    int eq = a.IndexOf('=');
                    if (eq <= 0)
                    {
                        throw new HostError("expected field=value, got '" + a + "'");
                    }
                    string member = a.Substring(0, eq).Split('.')[0];
                    var target = components.Select(t => go.GetComponent(t)).FirstOrDefault(c => Values.Has(c.GetType(), member)) ?? go.GetComponent(components[0]);
                    Values.Assign(target, a.Substring(0, eq), a.Substring(eq + 1));
                }
                foreach (var c in go.GetComponents<Component>().Where(c => IsGameType(c.GetType())))
                {
                    Wire(c, depth, prefab);
                }
            }
            catch
            {
                Object.DestroyImmediate(go);
                throw;
            }
            go.SetActive(true);
            return go;
        }

        /// <summary>Fills the empty serialized component and GameObject fields: a game type named by one field only is linked
        /// to the one such component on the same object, a root object or an ancestor (see Link); otherwise a child
        /// object with a new one is made, and wired in turn. Engine components and plain GameObjects get a new child each,
        /// which also holds the components the code takes from it (Fetched).</summary>
        private static void Wire(Component c, int depth, GameObject prefab)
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
                var parts = Fetched(f).Distinct().Where(t => depth < MaxDepth || !IsGameType(t)).ToList();
                if (type == typeof(GameObject))
                {
                    value = Build(c.transform, f.Name, parts, depth + 1, prefab, null);
                }
                else if (IsGameType(type))
                {
                    if (fields.Count(g => g.FieldType == type) == 1)
                    {
                        value = Link(c, type, prefab);
                    }
                    if (value == null && !type.IsAbstract && depth < MaxDepth)
                    {
                        value = Build(c.transform, f.Name, parts.Prepend(type).Distinct().ToList(), depth + 1, prefab, null).GetComponent(type);
                    }
                }
                else
                {
                    var concrete = !type.IsAbstract ? type
                        : parts.FirstOrDefault(type.IsAssignableFrom) ?? EngineAssembly.GetTypes().FirstOrDefault(t => !t.IsAbstract && type.IsAssignableFrom(t));
                    value = concrete == null ? null
                        : Build(c.transform, f.Name, parts.Prepend(concrete).Distinct().ToList(), depth + 1, prefab, null).GetComponent(type);
                }
                if (value != null)
                {
                    f.SetValue(c, value);
                }
            }
        }

        /// <summary>The components the game's code takes from what a field holds (field.GetComponent&lt;T&gt;() or
        /// GetComponentInChildren&lt;T&gt;(), also through .transform or .gameObject): the object a scene wired there had them.</summary>
        private static List<Type> Fetched(FieldInfo field) => Scan(field.DeclaringType).TryGetValue(field, out var list) ? list : new List<Type>();

        /// <summary>The components a game class takes from its own object (this.GetComponent&lt;T&gt;(), also through
        /// .gameObject or .transform), its base classes' included: the object a scene held it on had them.</summary>
        private static IEnumerable<Type> Own(Type type)
        {
            for (var t = type; t != null && IsGameType(t); t = t.BaseType)
            {
                if (Scan(t).TryGetValue(t, out var list))
                {
                    foreach (var c in list)
                    {
                        yield return c;
                    }
                }
            }
        }

        /// <summary>Reads the IL of a class (its closures and coroutines included) for GetComponent&lt;T&gt;() and GetComponentInChildren&lt;T&gt;()
        /// called on one of its fields (keyed by the field) or on itself (keyed by the class). A call on a parameter of one of
        /// its methods counts for the fields the class passes to that method (the next own method called after the field is
        /// loaded). A result only compared with null is optional, and left out.</summary>
        private static Dictionary<MemberInfo, List<Type>> Scan(Type owner)
        {
            if (scanned.TryGetValue(owner, out var result))
            {
                return result;
            }
            var found = new Dictionary<object, List<Type>>();
            var optional = new HashSet<(object, Type)>();
            var passed = new List<(FieldInfo, MethodBase)>();
            var tokens = owner.GetFields(Values.Declared).ToDictionary(f => f.MetadataToken);
            var methods = owner.GetNestedTypes(BindingFlags.NonPublic).Prepend(owner)
                .SelectMany(t => t.GetMethods(Values.Declared).Cast<MethodBase>().Concat(t.GetConstructors(Values.Declared)));
            var selves = owner.GetNestedTypes(BindingFlags.NonPublic).SelectMany(t => t.GetFields(Values.Declared))
                .Where(f => f.Name == "<>4__this").Select(f => f.MetadataToken).ToHashSet();
            foreach (var m in methods)
            {
                var il = m.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
                for (int i = 0; i + 6 <= il.Length; i++)
                {
                    object key = owner;
                    int at = i + 1;
                    if (il[i] == 0x7B && tokens.TryGetValue(BitConverter.ToInt32(il, i + 1), out var f))
                    {
                        key = f;
                        at = i + 5;
                        passed.Add((f, Enumerable.Range(at, il.Length - at).Select(j => CallAt(m, il, j)).FirstOrDefault(c => c?.DeclaringType == owner)));
                    }
                    else if (il[i] == 0x7B && selves.Contains(BitConverter.ToInt32(il, i + 1)))
                    {
                        at = i + 5;
                    }
                    else if (il[i] >= 0x03 && il[i] <= 0x05 && !m.IsStatic && m.DeclaringType == owner)
                    {
                        key = (m, il[i] - 0x03);
                    }
                    else if (il[i] != 0x02 || m.IsStatic || m.DeclaringType != owner)
                    {
                        continue;
                    }
                    var call = CallAt(m, il, at);
                    if (call != null && (call.Name == "get_transform" || call.Name == "get_gameObject"))
                    {
                        at += 5;
                        call = CallAt(m, il, at);
                    }
                    if (at < il.Length && il[at] == 0x16 && CallAt(m, il, at + 1)?.Name == "GetComponentInChildren")
                    {
                        call = CallAt(m, il, ++at);
                    }
                    if (call is MethodInfo g && g.IsGenericMethod && g.DeclaringType.Assembly == EngineAssembly
                        && (g.Name == "GetComponent" || !(key is Type) && g.Name == "GetComponentInChildren"))
                    {
                        var t = g.GetGenericArguments()[0];
                        var next = CallAt(m, il, at + 5);
                        if (at + 5 < il.Length && il[at + 5] == 0x14 || next != null && next.Name.StartsWith("op_"))
                        {
                            optional.Add((key, t));
                        }
                        else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                        {
                            if (!found.TryGetValue(key, out var list))
                            {
                                found[key] = list = new List<Type>();
                            }
                            list.Add(t);
                        }
                    }
                }
            }
            foreach (var pair in found)
            {
                pair.Value.RemoveAll(t => optional.Contains((pair.Key, t)));
            }
            foreach (var (f, m) in passed.Where(p => p.Item2 != null))
            {
                foreach (var p in m.GetParameters().Where(p => p.ParameterType.IsAssignableFrom(f.FieldType) && found.ContainsKey((m, p.Position))))
                {
                    found[f] = (found.TryGetValue(f, out var list) ? list : new List<Type>()).Concat(found[(m, p.Position)]).ToList();
                }
            }
            return scanned[owner] = found.Where(p => p.Key is MemberInfo).ToDictionary(p => (MemberInfo)p.Key, p => p.Value);
        }

        private static MethodBase CallAt(MethodBase m, byte[] il, int at)
        {
            if (at + 5 > il.Length || (il[at] != 0x28 && il[at] != 0x6F))
            {
                return null;
            }
            try
            {
                return m.Module.ResolveMethod(BitConverter.ToInt32(il, at + 1));
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>The one component of that type on the same object, else the one on a root object of the scene or on an
        /// ancestor (in the prefab: on an ancestor), else none. A part of another screen is never taken.</summary>
        private static Component Link(Component c, Type type, GameObject prefab)
        {
            var siblings = c.gameObject.GetComponents<Component>().Where(x => x != c && type.IsInstanceOfType(x)).ToList();
            if (siblings.Count == 1)
            {
                return siblings[0];
            }
            var ancestors = new List<Transform>();
            for (var t = c.transform.parent; t != null; t = t.parent)
            {
                ancestors.Add(t);
            }
            var found = (prefab != null ? ancestors.SelectMany(t => t.GetComponents<Component>()).Where(type.IsInstanceOfType).ToList() : Engine.FindAll(type))
                .Where(x => x != c && (prefab == null && x.transform.parent == null || ancestors.Contains(x.transform))).ToList();
            return found.Count == 1 ? found[0] : null;
        }
    }
}
