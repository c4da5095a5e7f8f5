// The host: the part that plays the screen. `show` prints what a component shows and holds: texts, values, sprites,
// active flags and simple values, and the same for the components its fields reference, indented.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    internal static class Show
    {
        /// <summary>How deep referenced game components are printed field by field.</summary>
        private const int MaxDepth = 3;

        /// <summary>What the engine's UI components show, by property name.</summary>
        private static readonly string[] Shown = { "text", "value", "isOn", "sprite", "interactable", "color" };

        internal static void Print(Component c, string label)
        {
            Console.WriteLine(label + ": " + Describe(c));
            Fields(c, "  ", 1, new HashSet<Component> { c });
        }

        private static void Fields(Component c, string indent, int depth, HashSet<Component> seen)
        {
            var animator = c.GetComponent<Animator>();
            if (animator != null && depth == 1)
            {
                Console.WriteLine(indent + "(animator triggers: " + string.Join(", ", animator.Triggers.Skip(animator.Triggers.Count - 8)) + ")");
            }
            foreach (var f in Values.GameFields(c.GetType()))
            {
                string name = f.Name.StartsWith("<") ? f.Name.Substring(1, f.Name.IndexOf('>') - 1) : f.Name;
                Entry(name, f.GetValue(c), c.transform, indent, depth, seen);
            }
        }

        /// <summary>One field (or, with no name, a component of a GameObject field): a game component below the owner is expanded
        /// (once, to MaxDepth), one linked from elsewhere is named; a GameObject lists its components.</summary>
        private static void Entry(string name, object v, Transform owner, string indent, int depth, HashSet<Component> seen)
        {
            string head = indent + (name == null ? "- " : name + ": ");
            if (v is Component child && child != null && Scene.IsGameType(child.GetType()))
            {
                bool below = false;
                for (var t = child.transform; t != null && !below; t = t.parent)
                {
                    below = t == owner;
                }
                bool open = below && depth < MaxDepth && seen.Add(child);
                Console.WriteLine(head + Describe(child) + (open ? "" : below ? " (not expanded)" : " (linked)"));
                if (open)
                {
                    Fields(child, indent + "  ", depth + 1, seen);
                }
                return;
            }
            Console.WriteLine(head + Value(v));
            if (v is GameObject go && go != null && !IsPrefab(go))
            {
                foreach (var part in go.GetComponents<Component>().Where(x => !(x is Transform)))
                {
                    Entry(null, part, go.transform, indent + "  ", depth + 1, seen);
                }
            }
        }

        /// <summary>A component: its type, object name, what it shows (engine components), the children of a transform and its
        /// active flags.</summary>
        private static string Describe(Component c)
        {
            var parts = new List<string> { c.GetType().Name + " '" + c.gameObject.name + "'" };
            if (!Scene.IsGameType(c.GetType()))
            {
                foreach (var p in Shown.Select(n => c.GetType().GetProperty(n)).Where(p => p != null && p.GetIndexParameters().Length == 0))
                {
                    var v = p.GetValue(c);
                    if (!(p.Name == "color" && Equals(v, Color.white)))
                    {
                        parts.Add(p.Name + "=" + Value(v));
                    }
                }
            }
            if (c is Transform t && t.childCount > 0)
            {
                parts.Add("(" + t.childCount + " children)");
            }
            if (IsPrefab(c.gameObject))
            {
                parts.Add("[prefab]");
            }
            else if (!c.gameObject.activeSelf)
            {
                parts.Add("[inactive]");
            }
            else if (!c.gameObject.activeInHierarchy)
            {
                parts.Add("[parent inactive]");
            }
            if (c is Behaviour b && !b.enabled)
            {
                parts.Add("[disabled]");
            }
            return string.Join(" ", parts);
        }

        /// <summary>Part of a prefab: its root is out of the scene.</summary>
        private static bool IsPrefab(GameObject go)
        {
            var root = go.transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            return !UnityStandIn.Engine.Roots.Contains(root.gameObject);
        }

        /// <summary>A value on one line: simple values as they are, strings quoted, components described, lists counted; a
        /// ToString that throws shows as "(error: EXCEPTION)".</summary>
        internal static string Value(object v)
        {
            switch (v)
            {
                case null:
                    return "none";
                case Object o when o == null:
                    return "none (destroyed)";
                case Component c:
                    return Describe(c);
                case GameObject g:
                    return "GameObject '" + g.name + "'" + (IsPrefab(g) ? " [prefab]" : g.activeSelf ? "" : " [inactive]")
                        + (g.transform.childCount > 0 ? " (" + g.transform.childCount + " children)" : "");
                case Object o:
                    return o.GetType().Name + " '" + o.name + "'";
                case string s:
                    return "\"" + s.Replace("\n", "\\n").Replace("\r", "") + "\"";
                case IFormattable f when v.GetType().IsPrimitive || v.GetType().IsEnum || v is decimal:
                    return f.ToString(null, CultureInfo.InvariantCulture);
                case bool b:
                    return b ? "true" : "false";
                case ICollection list:
                    var items = list.Cast<object>().ToList();
                    bool simple = items.All(x => x == null || x is string || x.GetType().IsPrimitive || x.GetType().IsEnum);
                    return items.Count + " item(s)" + (simple && items.Count > 0 ? " [" + string.Join(", ", items.Take(10).Select(Value)) + (items.Count > 10 ? ", ..." : "") + "]" : "");
            }
            var type = v.GetType();
            string text;
            try
            {
                text = type.GetMethod("ToString", Type.EmptyTypes).DeclaringType == typeof(object) ? Values.TypeName(type) : v.ToString();
            }
            catch (Exception e)
            {
                return "(error: " + e.GetType().Name + ")";
            }
            return text.Length > 160 ? text.Substring(0, 160) + "..." : text.Replace("\n", "\\n");
        }
    }
}
