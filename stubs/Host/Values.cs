// The host: the part that plays the engine's inspector. It reads members by reflection (private ones and those of base
// classes included) and turns the words of a command into values of the types they are given to.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    internal static class Values
    {
        internal const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The fields Unity serializes (public or [SerializeField], not static, readonly or [NonSerialized]) of the
        /// game's classes in the type's chain.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type) =>
            GameFields(type).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly);

        /// <summary>Every instance field declared by the game's classes in the type's chain, base classes last.</summary>
        internal static IEnumerable<FieldInfo> GameFields(Type type)
        {
            for (var t = type; t != null && Scene.IsGameType(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Declared).Where(f => !f.IsStatic && !typeof(Delegate).IsAssignableFrom(f.FieldType)))
                {
                    yield return f;
                }
            }
        }

        /// <summary>The methods of that name in the type's chain, private ones included; an override counts once.</summary>
        internal static List<MethodInfo> Methods(Type type, string name, StringComparison comparison)
        {
            var list = new List<MethodInfo>();
            for (var t = type; t != null; t = t.BaseType)
            {
                list.AddRange(t.GetMethods(Declared).Where(m => string.Equals(m.Name, name, comparison) && !m.IsGenericMethodDefinition
                    && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition())));
            }
            return list;
        }

        private static MemberInfo Member(Type type, string name)
        {
            foreach (var comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
            {
                for (var t = type; t != null; t = t.BaseType)
                {
                    var m = (MemberInfo)t.GetFields(Declared).FirstOrDefault(f => string.Equals(f.Name, name, comparison))
                        ?? t.GetProperties(Declared).FirstOrDefault(p => string.Equals(p.Name, name, comparison) && p.GetIndexParameters().Length == 0);
                    if (m != null)
                    {
                        return m;
                    }
                }
            }
            throw new HostError(TypeName(type) + " has no field or property '" + name + "'");
        }

        internal static bool Has(Type type, string name)
        {
            try
            {
                Member(type, name);
                return true;
            }
            catch (HostError)
            {
                return false;
            }
        }

        private static Type MemberType(MemberInfo m) => m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;

        private static object Get(MemberInfo m, object target) => m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);

        private static void Set(MemberInfo m, object target, object value)
        {
            if (m is FieldInfo f)
            {
                f.SetValue(target, value);
                return;
            }
            var p = (PropertyInfo)m;
            var backing = p.DeclaringType.GetField("<" + p.Name + ">k__BackingField", Declared);
            if (p.GetSetMethod(true) != null)
            {
                p.SetValue(target, value);
            }
            else if (backing != null)
            {
                backing.SetValue(target, value);
            }
            else
            {
                throw new HostError(p.Name + " is read-only");
            }
        }

        /// <summary>Sets a field or property along a dotted path (structs on the way are written back) to the typed word.
        /// "+COMPONENT[,COMPONENT...]" (or "+" alone) gives a component or GameObject field a new child object holding
        /// those components; "+COMPONENT[,COMPONENT...]*N" adds N such children under the object the field holds.</summary>
        internal static void Assign(object target, string path, string word) =>
            SetPath(target, path, (type, owner, name) => word.StartsWith("+") && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                ? Scene.ChildFor(owner as Component ?? throw new HostError(name + " is not on a component"), name, type, word.Substring(1), Get(Member(owner.GetType(), name), owner))
                : Parse(word, type));

        /// <summary>Sets a field or property along a dotted path to valueFor(member type, owner, member name).</summary>
        internal static void SetPath(object target, string path, Func<Type, object, string, object> valueFor) =>
            SetPath(target, path.Split('.'), 0, valueFor);

        private static object SetPath(object target, string[] parts, int i, Func<Type, object, string, object> valueFor)
        {
            var m = Member(target.GetType(), parts[i]);
            if (i == parts.Length - 1)
            {
                Set(m, target, valueFor(MemberType(m), target, m.Name));
                return target;
            }
            var inner = Get(m, target);
            if (inner == null || (inner is Object o && o == null))
            {
                throw new HostError(parts[i] + " is empty");
            }
            inner = SetPath(inner, parts, i + 1, valueFor);
            if (MemberType(m).IsValueType)
            {
                Set(m, target, inner);
            }
            return target;
        }

        /// <summary>A command word as a value of the type: numbers, bool, string, enum names (or numbers), null, and
        /// TYPE or TYPE#N for a live component (or its GameObject).</summary>
        internal static object Parse(string word, Type type)
        {
            if (word == "null" && (!type.IsValueType || Nullable.GetUnderlyingType(type) != null))
            {
                return null;
            }
            if (type == typeof(string) || type == typeof(object))
            {
                return word;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
            {
                if (Enum.TryParse(type, word, true, out var e))
                {
                    return e;
                }
                var names = Enum.GetNames(type);
                throw new HostError("'" + word + "' is not a " + type.Name + " (" + string.Join(", ", names.Take(12)) + (names.Length > 12 ? ", ..." : "") + ")");
            }
            if (type == typeof(bool))
            {
                if (bool.TryParse(word, out bool b))
                {
                    return b;
                }
                throw new HostError("'" + word + "' is not a bool (true or false)");
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                try
                {
                    return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
                }
                catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
                {
                    throw new HostError("'" + word + "' is not of type " + TypeName(type));
                }
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                var c = Scene.Find(word);
                object value = type == typeof(GameObject) ? c.gameObject : type.IsInstanceOfType(c) ? c : c.GetComponent(type);
                return value ?? throw new HostError(word + " is not a " + type.Name);
            }
            throw new HostError("a " + TypeName(type) + " cannot be typed in");
        }

        internal static string TypeName(Type t) => t.IsGenericType
            ? t.Name.Substring(0, t.Name.IndexOf('`')) + "<" + string.Join(", ", t.GetGenericArguments().Select(TypeName)) + ">"
            : t == typeof(int) ? "int" : t == typeof(long) ? "long" : t == typeof(float) ? "float" : t == typeof(bool) ? "bool" : t == typeof(string) ? "string" : t.Name;
    }
}
