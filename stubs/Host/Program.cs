// The host: the console program that plays the engine's part for the game in src/ (what Unity's player and its
// scenes would do). It reads one command a line from standard input, creates components as a scene would hold them,
// wires their empty serialized fields, runs frames, presses keys and buttons, and prints what the game logs and shows.
// It names no game type: the types are found by name, by reflection over the game assembly and the engine stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandIn;

namespace Host
{
    /// <summary>A bad command, type, member or argument: one line is printed and the host goes on.</summary>
    internal sealed class HostError : Exception
    {
        public HostError(string message) : base(message)
        {
        }
    }

    internal static class Program
    {
        private const string Usage = "commands: add TYPE[,COMPONENT...] [field=value ...] | prefab TYPE FIELD COMPONENT[,COMPONENT...] [field=value ...] | " +
            "call TYPE METHOD [args] | set TYPE PATH VALUE | state BEHAVIOUR TYPE | key KEYCODE | frames [N] | seed N | show TYPE | help | quit; " +
            "a value is a number, bool, text, enum name, null, TYPE[#N] (a live component), +COMPONENT[,COMPONENT...] (a new child " +
            "object in the field) or +COMPONENT[,COMPONENT...]*N (N new children under the field's object: list cells, tabs, doors)";

        private static int Main()
        {
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            bool echo = Console.IsInputRedirected;
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
                Console.WriteLine("host: scene " + scene.name + " loaded; it starts empty: add its objects");
            while (true)
            {
                if (!echo)
                {
                    Console.Write("> ");
                }
                string line = Console.ReadLine();
                if (line == null)
                {
                    break;
                }
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line.StartsWith("#"))
                {
                    Console.WriteLine(line);
                    continue;
                }
                if (echo)
                {
                    Console.WriteLine("> " + line);
                }
                try
                {
                    if (!Run(line) || Engine.QuitRequested)
                    {
                        break;
                    }
                }
                catch (HostError e)
                {
                    Console.WriteLine("host: " + e.Message);
                }
                catch (TargetInvocationException e)
                {
                    Report(e);
                }
                catch (Exception e)
                {
                    Console.WriteLine("host: failed: " + e.GetType().Name + ": " + e.Message);
                }
            }
            Console.WriteLine("host: end, " + Engine.ErrorCount + " error(s) logged");
            return 0;
        }

        /// <summary>Runs one command line; false on quit.</summary>
        private static bool Run(string line)
        {
            var words = Tokens(line, line.StartsWith("set ") ? 4 : int.MaxValue);
            string cmd = words[0];
            var args = words.Skip(1).ToList();
            switch (cmd)
            {
                case "quit":
                case "exit":
                    return false;
                case "add":
                    Need(args, 1, "add TYPE[,COMPONENT...] [field=value ...]");
                    Scene.Add(args[0], args.Skip(1).ToList());
                    break;
                case "prefab":
                    Need(args, 3, "prefab TYPE FIELD COMPONENT[,COMPONENT...] [field=value ...]");
                    Scene.Prefab(Scene.Find(args[0]), args[1], args[2], args.Skip(3).ToList());
                    break;
                case "call":
                    Need(args, 2, "call TYPE METHOD [args]");
                    Call(Scene.Find(args[0]), args[1], args.Skip(2).ToList());
                    break;
                case "set":
                    Need(args, 3, "set TYPE PATH VALUE");
                    var target = Scene.Find(args[0]);
                    Values.Assign(target, args[1], args[2]);
                    break;
                case "state":
                    Need(args, 2, "state BEHAVIOUR TYPE");
                    State(args[0], Scene.Find(args[1]));
                    break;
                case "key":
                    Need(args, 1, "key KEYCODE");
                    Engine.PressKey((KeyCode)Values.Parse(args[0], typeof(KeyCode)));
                    break;
                case "frames":
                    int n = args.Count == 0 ? 1 : (int)Values.Parse(args[0], typeof(int));
                    if (n < 1)
                    {
                        throw new HostError("frames N needs N of 1 or more");
                    }
                    Engine.RunFrames(n);
                    break;
                case "seed":
                    Need(args, 1, "seed N");
                    UnityEngine.Random.InitState((int)Values.Parse(args[0], typeof(int)));
                    break;
                case "help":
                    Console.WriteLine(Usage);
                    break;
                case "show":
                    Need(args, 1, "show TYPE");
                    Show.Print(Scene.Find(args[0]), args[0]);
                    break;
                default:
                    throw new HostError("unknown command '" + cmd + "' (" + Usage + ")");
            }
            return true;
        }

        private static void Need(List<string> args, int count, string syntax)
        {
            if (args.Count < count)
            {
                throw new HostError("usage: " + syntax);
            }
        }

        /// <summary>An exception thrown by the game inside a command: logged on one line (type, message, where), as Unity
        /// logs one thrown by a button's handler.</summary>
        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Debug.LogException(e);
        }

        /// <summary>Splits on blanks; "double quotes" group words ("" is an empty word). The last of max words takes
        /// the rest of the line as it is (unquoted if it is all one quoted word).</summary>
        internal static List<string> Tokens(string line, int max)
        {
            var list = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                while (i < line.Length && char.IsWhiteSpace(line[i]))
                {
                    i++;
                }
                if (i >= line.Length)
                {
                    break;
                }
                if (list.Count == max - 1)
                {
                    string rest = line.Substring(i).Trim();
                    list.Add(rest.Length >= 2 && rest[0] == '"' && rest[rest.Length - 1] == '"' && rest.IndexOf('"', 1) == rest.Length - 1
                        ? rest.Substring(1, rest.Length - 2) : rest);
                    break;
                }
                var word = new System.Text.StringBuilder();
                bool quoted = false;
                for (; i < line.Length && (quoted || !char.IsWhiteSpace(line[i])); i++)
                {
                    if (line[i] == '"')
                    {
                        quoted = !quoted;
                    }
                    else
                    {
                        word.Append(line[i]);
                    }
                }
                list.Add(word.ToString());
            }
            return list;
        }

        /// <summary>Calls a method as a button's OnClick or an animation event would; an IEnumerator result is started
        /// as a coroutine.</summary>
        private static void Call(Component target, string name, List<string> words)
        {
            var type = target.GetType();
            var methods = Values.Methods(type, name, StringComparison.Ordinal);
            if (methods.Count == 0)
            {
                methods = Values.Methods(type, name, StringComparison.OrdinalIgnoreCase);
            }
            if (methods.Count == 0)
            {
                throw new HostError(type.Name + " has no method '" + name + "'");
            }
            string problem = null;
            foreach (var m in methods.OrderBy(m => m.GetParameters().Length))
            {
                object[] values;
                try
                {
                    values = Arguments(m, words);
                }
                catch (HostError e)
                {
                    problem = e.Message;
                    continue;
                }
                if (values == null)
                {
                    continue;
                }
                object result;
                try
                {
                    result = m.Invoke(m.IsStatic ? null : target, values);
                }
                catch (TargetInvocationException e)
                {
                    Report(e);
                    return;
                }
                if (result is IEnumerator routine && target is MonoBehaviour behaviour)
                {
                    behaviour.StartCoroutine(routine);
                }
                else if (m.ReturnType != typeof(void))
                {
                    Console.WriteLine("host: " + type.Name + "." + m.Name + " returned " + Show.Value(result));
                }
                return;
            }
            throw new HostError("bad arguments for " + string.Join(" or ", methods.Select(Signature)) + (problem == null ? ": " + words.Count + " given" : ": " + problem));
        }

        /// <summary>The argument values for the method's parameters, or null when the count does not fit. A string last
        /// parameter takes the remaining words.</summary>
        private static object[] Arguments(MethodInfo m, List<string> words)
        {
            var ps = m.GetParameters();
            if (words.Count > ps.Length && ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(string))
            {
                words = words.Take(ps.Length - 1).Append(string.Join(" ", words.Skip(ps.Length - 1))).ToList();
            }
            if (words.Count > ps.Length || words.Count < ps.Count(p => !p.IsOptional))
            {
                return null;
            }
            return ps.Select((p, i) => i < words.Count ? Values.Parse(words[i], p.ParameterType) : p.DefaultValue).ToArray();
        }

        private static string Signature(MethodInfo m) =>
            m.Name + "(" + string.Join(", ", m.GetParameters().Select(p => Values.TypeName(p.ParameterType) + " " + p.Name)) + ")";

        /// <summary>Enters an animator state: OnStateEnter of a new StateMachineBehaviour with the Animator of the
        /// component's GameObject (one is added if there is none).</summary>
        private static void State(string behaviourName, Component target)
        {
            var type = Scene.FindType(behaviourName, typeof(StateMachineBehaviour));
            var animator = target.GetComponent<Animator>() ?? target.gameObject.AddComponent<Animator>();
            var behaviour = (StateMachineBehaviour)ScriptableObject.CreateInstance(type);
            try
            {
                behaviour.OnStateEnter(animator, default(AnimatorStateInfo), 0);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }
    }
}
