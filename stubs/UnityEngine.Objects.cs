// Stand-in for the Unity engine API (UnityEngine): Object, Component, Behaviour, MonoBehaviour, GameObject,
// Transform, RectTransform, ScriptableObject and coroutines, with Unity's lifecycle messages run by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;
        private readonly int instanceId = ++nextId;
        internal bool destroyed;
        private string objectName = "";

        public virtual string name
        {
            get => this.objectName;
            set => this.objectName = value;
        }

        public override string ToString() => this.name + " (" + this.GetType().FullName + ")";
        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) =>
            IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => this.instanceId;

        /// <summary>Destroys the object at the end of the frame (OnDisable, then OnDestroy).</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !Engine.toDestroy.Contains(obj))
            {
                Engine.toDestroy.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                Lifecycle.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        /// <summary>
        /// Only a GameObject can be cloned here, because Clone casts the original to GameObject, so
        /// a component passed as original throws InvalidCastException. Unity instead copies that
        /// component's GameObject and returns the copied component.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)Lifecycle.Clone(original, parent);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.FindAll(type).Where(c => c.gameObject.activeInHierarchy).ToArray();
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;

        public GameObject gameObject => this.go;
        public Transform transform => this.go?.transform;

        public override string name
        {
            get => this.go?.name;
            set => this.go.name = value;
        }

        public T GetComponent<T>() => this.go.GetComponent<T>();
        public Component GetComponent(Type type) => this.go.GetComponent(type);
        public T[] GetComponents<T>() => this.go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => this.go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => this.go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => this.go.GetComponentInParent<T>(includeInactive);

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            this.go.SendMessageUpwards(methodName, value, options);

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            this.go.BroadcastMessage(methodName, parameter, options);
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        internal bool enableCalled;

        public bool enabled
        {
            get => this.m_Enabled;
            set
            {
                if (this.m_Enabled != value)
                {
                    this.m_Enabled = value;
                    if (value)
                    {
                        Lifecycle.Wake(this);
                    }
                    else
                    {
                        Lifecycle.Disable(this);
                    }
                }
            }
        }

        public bool isActiveAndEnabled => this.enableCalled;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!this.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + this.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in Engine.coroutines.Where(c => c.owner == this && c.root == routine))
            {
                co.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Engine.coroutines.Where(c => c.owner == this))
            {
                co.done = true;
            }
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only constructs the instance, allowing a non-public constructor. Unlike Unity, no Awake
        /// or OnEnable message runs on the new ScriptableObject.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public class YieldInstruction
    {
        internal Func<bool> waiting;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private Func<bool> wait;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.root = routine;
            this.stack.Push(routine);
            this.waiting = () => !this.done;
        }

        /// <summary>Runs the routine up to its next yield (nested enumerators run inside it, as in Unity).</summary>
        internal void Step()
        {
            try
            {
                while (!this.done)
                {
                    if (this.wait != null)
                    {
                        if (this.wait())
                        {
                            return;
                        }
                        this.wait = null;
                    }
                    var top = this.stack.Peek();
                    if (!top.MoveNext())
                    {
                        this.stack.Pop();
                        this.done = this.stack.Count == 0;
                        continue;
                    }
                    switch (top.Current)
                    {
                        case IEnumerator nested:
                            this.stack.Push(nested);
                            continue;
                        case YieldInstruction y when y.waiting != null:
                            this.wait = y.waiting;
                            continue;
                        default:
                            return;
                    }
                }
            }
            catch (Exception e)
            {
                this.done = true;
                Debug.LogException(e);
            }
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;
        public bool MoveNext() => this.keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => !this.predicate();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        internal bool prefab;
        private bool active = true;

        /// <summary>
        /// Every GameObject here gets a RectTransform as its first component, whereas a GameObject
        /// built this way in Unity gets a plain Transform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            this.Attach(new RectTransform());
            Engine.roots.Add(this);
            foreach (var t in components)
            {
                this.AddComponent(t);
            }
        }

        public Transform transform => (Transform)this.components[0];
        public bool activeSelf => this.active;
        public bool activeInHierarchy => this.active && !this.prefab && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);
        internal bool IsPrefab => this.transform.root.gameObject.prefab;

        public void SetActive(bool value)
        {
            if (this.active != value)
            {
                bool was = this.activeInHierarchy;
                this.active = value;
                Lifecycle.HierarchyChanged(this, was);
            }
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            this.components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)this.AddComponent(typeof(T));

        /// <summary>Adds a new component: Awake runs at once when the object is active, then OnEnable.</summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return this.transform;
            }
            var c = this.Attach((Component)Activator.CreateInstance(type, true));
            if (this.activeInHierarchy)
            {
                Lifecycle.Wake(c);
            }
            return c;
        }

        public T GetComponent<T>() => this.GetComponents<T>().FirstOrDefault();
        public Component GetComponent(Type type) => this.components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => this.components.Where(c => !c.destroyed).OfType<T>().ToArray();

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (includeInactive || this.activeInHierarchy)
            {
                yield return this;
                foreach (Transform child in this.transform)
                {
                    foreach (var g in child.gameObject.Tree(includeInactive))
                    {
                        yield return g;
                    }
                }
            }
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => this.GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            this.Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = this.transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    var c = t.GetComponents<T>().FirstOrDefault();
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return default;
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var list = new List<GameObject>();
            for (var t = this.transform; t != null; t = t.parent)
            {
                list.Add(t.gameObject);
            }
            Messages.Send(list, methodName, value, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            Messages.Send(this.Tree(false).ToList(), methodName, parameter, options);

        public void BroadcastMessage(string methodName, SendMessageOptions options) => this.BroadcastMessage(methodName, null, options);
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parentTransform;
        /// <summary>
        /// A transform here keeps only a position, with no rotation or scale, both of which Unity's
        /// Transform also stores.
        /// </summary>
        [SerializeField] private Vector3 m_LocalPosition;

        public Transform parent => this.parentTransform;

        public Transform root => this.parentTransform == null ? this : this.parentTransform.root;
        public int childCount => this.children.Count;
        public Transform GetChild(int index) => this.children[index];
        public IEnumerator GetEnumerator() => this.children.ToList().GetEnumerator();

        /// <summary>
        /// This is read-only in this stub, whereas Unity's localPosition can also be set.
        /// </summary>
        public Vector3 localPosition => this.m_LocalPosition;

        /// <summary>
        /// The world position is the parent's world position plus the local offset; for example, a
        /// parent at (10,0,0) and a local (2,3,0) give (12,3,0). Unity also applies the parents'
        /// rotation and scale, so the two match only while those stay at their defaults.
        /// </summary>
        public Vector3 position
        {
            get => this.parentTransform == null ? this.m_LocalPosition : this.parentTransform.position + this.m_LocalPosition;
            set => this.m_LocalPosition = this.parentTransform == null ? value : value - this.parentTransform.position;
        }

        /// <summary>
        /// relativeTo is ignored, and the translation is always added to the world position. In
        /// Unity, Space.Self moves along the object's own rotated axes.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) => this.position = this.position + translation;
        public void SetParent(Transform parent) => this.SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var go = this.gameObject;
            bool was = go.activeInHierarchy;
            var pos = this.position;
            if (this.parentTransform != null)
            {
                this.parentTransform.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(go);
            }
            this.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            else if (!go.prefab)
            {
                Engine.roots.Add(go);
            }
            if (worldPositionStays)
            {
                this.position = pos;
            }
            Lifecycle.HierarchyChanged(go, was);
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100, 100);

        /// <summary>
        /// This is just the x and y of the local position. Unity measures anchoredPosition from the
        /// anchors' reference point, so the two agree only when that point sits at the parent's
        /// pivot.
        /// </summary>
        public Vector2 anchoredPosition => this.localPosition;

        /// <summary>
        /// The rect is always centred on the transform and sized by m_SizeDelta; the default 100 by
        /// 100 gives x and y of -50. Unity's rect also follows the pivot and anchors, and equals
        /// this only with a centred pivot and anchors meeting at one point.
        /// </summary>
        public Rect rect => new Rect(-this.m_SizeDelta.x / 2, -this.m_SizeDelta.y / 2, this.m_SizeDelta.x, this.m_SizeDelta.y);
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    /// <summary>Unity's messages by name: private and inherited methods, with 0 or 1 argument.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        /// <summary>The most derived method of that name with 0 or 1 parameter (1 first when an argument is given).</summary>
        internal static MethodInfo Find(Type type, string name, bool withArg = false)
        {
            if (!cache.TryGetValue((type, name, withArg), out var m))
            {
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                        .OrderBy(x => x.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
                }
                cache[(type, name, withArg)] = m;
            }
            return m;
        }

        /// <summary>Calls the message on the component if it has it; exceptions are logged, as Unity does.</summary>
        internal static bool Call(Component c, string name, object arg = null)
        {
            var m = c is MonoBehaviour ? Find(c.GetType(), name, arg != null) : null;
            if (m == null)
            {
                return false;
            }
            try
            {
                var ps = m.GetParameters();
                m.Invoke(c, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void Send(IEnumerable<GameObject> targets, string name, object arg, SendMessageOptions options)
        {
            bool received = false;
            foreach (var go in targets.Where(g => g.activeInHierarchy).ToList())
            {
                foreach (var c in go.GetComponents<MonoBehaviour>())
                {
                    received |= Call(c, name, arg);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }
    }

    /// <summary>Awake/OnEnable/OnDisable/OnDestroy as Unity runs them, Destroy and Instantiate.</summary>
    internal static class Lifecycle
    {
        internal static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Messages.Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !b.enableCalled && c.gameObject.activeInHierarchy && !c.destroyed)
            {
                b.enableCalled = true;
                Messages.Call(c, "OnEnable");
            }
        }

        internal static void Disable(Component c)
        {
            if (c is Behaviour b && b.enableCalled)
            {
                b.enableCalled = false;
                Messages.Call(c, "OnDisable");
            }
        }

        /// <summary>After an object's activeInHierarchy may have changed: wakes or puts to sleep its subtree.</summary>
        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now != wasActive)
            {
                Visit(go, now, true);
            }
        }

        private static void Visit(GameObject go, bool activate, bool top)
        {
            if (!top && !go.activeSelf)
            {
                return;
            }
            foreach (var c in go.components.ToArray())
            {
                if (activate)
                {
                    Wake(c);
                }
                else
                {
                    Disable(c);
                    (c as MonoBehaviour)?.StopAllCoroutines();
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                Visit(child.gameObject, activate, false);
            }
        }

        internal static void DestroyNow(UnityEngine.Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (var c in go.components.ToArray().Reverse())
                {
                    DestroyComponent(c);
                }
                var p = go.transform.parent;
                if (p != null)
                {
                    p.children.Remove(go.transform);
                }
                Engine.roots.Remove(go);
                go.destroyed = true;
            }
            else if (o is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else if (!(o is Component))
            {
                o.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            Disable(c);
            (c as MonoBehaviour)?.StopAllCoroutines();
            if (c.awoken)
            {
                Messages.Call(c, "OnDestroy");
            }
            c.destroyed = true;
            Engine.components.Remove(c);
        }

        #region Instantiate
        internal static UnityEngine.Object Clone(UnityEngine.Object original, Transform parent)
        {
            var srcGo = (GameObject)original;
            var map = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
            var root = CloneTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            Engine.roots.Remove(root);
            root.prefab = true;
            root.transform.SetParent(parent, false);
            root.prefab = false;
            if (parent == null)
            {
                Engine.roots.Add(root);
            }
            Visit(root, true, true);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            var go = new GameObject(src.name);
            Engine.roots.Remove(go);
            go.SetActive(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (var child in src.transform.children)
            {
                var copy = CloneTree(child.gameObject, map);
                copy.transform.parentTransform = go.transform;
                go.transform.children.Add(copy.transform);
            }
            return go;
        }

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, const, readonly or [NonSerialized].</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var types = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(UnityEngine.Object); t = t.BaseType)
            {
                types.Insert(0, t);
            }
            foreach (var t in types)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly)
                    {
                        yield return f;
                    }
                }
            }
        }

        private static void CopyFields(object src, object dst, Dictionary<UnityEngine.Object, UnityEngine.Object> map, int depth = 0)
        {
            foreach (var f in SerializedFields(src.GetType()))
            {
                if (CloneValue(f.GetValue(src), map, depth, out var v))
                {
                    f.SetValue(dst, v);
                }
            }
        }

        private static bool CloneValue(object v, Dictionary<UnityEngine.Object, UnityEngine.Object> map, int depth, out object result)
        {
            result = v;
            switch (v)
            {
                case null:
                case string _:
                    return true;
                case UnityEngine.Object o:
                    result = map.TryGetValue(o, out var m) ? m : o;
                    return true;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        CloneValue(a.GetValue(i), map, depth, out var e);
                        arr.SetValue(e, i);
                    }
                    result = arr;
                    return true;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list)
                    {
                        CloneValue(item, map, depth, out var e);
                        copy.Add(e);
                    }
                    result = copy;
                    return true;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum)
            {
                return true;
            }
            if (!type.IsSerializable || depth > 10)
            {
                return false;
            }
            result = type.IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, result, map, depth + 1);
            return true;
        }
        #endregion
    }
}
