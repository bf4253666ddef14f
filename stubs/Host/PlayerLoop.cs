// Stand-in for the host program's player loop (what Unity's player, input, event system and screen
// would do): runs frames and reads one command a line (DESIGN.md, "The player loop and its commands").
// It holds no game logic.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using M4u;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static class PlayerLoop
    {
        public static bool Quit { get { return Engine.quitRequested; } }
        public static int Exceptions { get { return Debug.exceptions; } }

        /// <summary>Runs one frame: requests in flight are waited for and their replies delivered first.</summary>
        public static void Frame() { Engine.Frame(); }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / Time.step - 1e-4));
            for (int i = 0; i < frames && !Quit; i++) Frame();
        }

        /// <summary>Reads commands until "quit", the end of input, or Application.Quit.</summary>
        public static void Run(TextReader input)
        {
            Frame();
            string line;
            while (!Quit && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Console.Out.WriteLine("> " + line.Trim());
                if (!Execute(line)) break;
            }
        }

        /// <summary>One command; false when it ends the program.</summary>
        public static bool Execute(string line)
        {
            var words = Split(line);
            if (words.Count == 0) return true;
            try
            {
                switch (words[0])
                {
                    case "quit": return false;
                    case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return !Quit;
                    case "show": Console.Out.Write(Show(words.Count > 1 ? words[1] : null)); break;
                    case "click": Click(words[1]); break;
                    case "call": Call(words[1], words[2], words.Skip(3).ToList()); break;
                    case "set": Set(words[1], words[2], words[3]); break;
                    default: Say("unknown command " + words[0]); return true;
                }
            }
            catch (HostError e) { Say(e.Message); }
            catch (ArgumentOutOfRangeException) { Say("missing arguments: " + line.Trim()); }
            Frame();
            return !Quit;
        }

        class HostError : Exception { public HostError(string m) : base(m) { } }
        static void Say(string message) { Console.Out.WriteLine("[Host] " + message); }

        static List<string> Split(string line)
        {
            var words = new List<string>();
            var cur = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char ch in line)
            {
                if (ch == '"') { quoted = !quoted; any = true; }
                else if (char.IsWhiteSpace(ch) && !quoted) { if (any) words.Add(cur.ToString()); cur.Clear(); any = false; }
                else { cur.Append(ch); any = true; }
            }
            if (any) words.Add(cur.ToString());
            return words;
        }

        static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        /// <summary>An active object by a path (its last names) or a name unique among active objects.</summary>
        public static GameObject Find(string path)
        {
            var parts = path.Trim('/').Split('/');
            var found = Engine.AllSceneObjects().Where(g => g.activeInHierarchy && Matches(g.transform, parts)).ToList();
            if (found.Count == 0) throw new HostError("no active object " + path);
            if (found.Count > 1) throw new HostError(path + " is not unique: " + string.Join(", ", found.Select(g => PathOf(g.transform))));
            return found[0];
        }

        static bool Matches(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != parts[i]) return false;
            return true;
        }

        public static string Show(string path)
        {
            var sb = new StringBuilder();
            var roots = path == null ? Engine.roots.ToList() : new List<GameObject> { Find(path) };
            foreach (var r in roots) ShowTree(r.transform, 0, sb);
            return sb.ToString();
        }

        static void ShowTree(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy) return;
            sb.Append(new string(' ', depth * 2)).Append(t.name);
            foreach (var c in t.gameObject.components) sb.Append(Values(c));
            sb.Append('\n');
            foreach (Transform child in t) ShowTree(child, depth + 1, sb);
        }

        static string Quote(object v) { return v is string s ? "\"" + s.Replace("\n", "\\n") + "\"" : v == null ? "null" : System.Convert.ToString(v, CultureInfo.InvariantCulture); }

        static string Values(Component c)
        {
            if (c is Text text) return " Text=" + Quote(text.text);
            if (c is InputField input) return " InputField=" + Quote(input.text);
            if (c is Toggle toggle) return " Toggle=" + (toggle.isOn ? "on" : "off");
            if (c is Slider slider) return " Slider=" + Quote(slider.value);
            object context = c is M4uContextRoot root ? root.Context : c as M4uContextInterface;
            return context == null ? string.Empty : " [" + context.GetType().Name + Properties(context) + "]";
        }

        /// <summary>
        /// The M4u properties of a context: each field that holds an M4uProperty, with its value, then
        /// each context it holds in a property (a view-model), with its own properties in braces.
        /// </summary>
        public static string Properties(object context) { return Properties(context, true); }

        static string Properties(object context, bool nested)
        {
            var sb = new StringBuilder();
            for (var type = context.GetType(); type != null && type != typeof(object) && type.Assembly != typeof(PlayerLoop).Assembly; type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.FieldType.IsGenericType || f.FieldType.GetGenericTypeDefinition() != typeof(M4uProperty<>)) continue;
                    var prop = f.GetValue(context);
                    if (prop == null) continue;
                    var v = prop.GetType().GetProperty("Value").GetValue(prop);
                    sb.Append(' ').Append(f.Name).Append('=').Append(v is Object o ? (o ? o.name : "null") : Quote(v));
                }
            if (nested)
                foreach (var p in context.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!typeof(M4uContextInterface).IsAssignableFrom(p.PropertyType) || p.GetIndexParameters().Length > 0) continue;
                    object vm;
                    try { vm = p.GetValue(context); } catch (Exception) { continue; }
                    if (vm != null) sb.Append(' ').Append(p.Name).Append("={").Append(Properties(vm, false).TrimStart()).Append('}');
                }
            return sb.ToString();
        }

        /// <summary>
        /// Unity's event system delivers a click through a raycast to the topmost object under the
        /// pointer. Here the object is found by path and its first Button, or else its first
        /// Toggle, is pressed directly, whatever covers it.
        /// </summary>
        static void Click(string path)
        {
            var go = Find(path);
            var button = go.components.OfType<Button>().FirstOrDefault();
            var toggle = go.components.OfType<Toggle>().FirstOrDefault();
            if (button != null) { if (!button.Press()) Say(path + " is not interactable"); }
            else if (toggle != null) { if (!toggle.Press()) Say(path + " is not interactable"); }
            else throw new HostError("no Button or Toggle on " + path);
        }

        static Component FindComponent(GameObject go, string typeName)
        {
            var c = go.components.FirstOrDefault(x => x.GetType().Name == typeName || x.GetType().FullName == typeName);
            if (c == null) throw new HostError("no " + typeName + " on " + PathOf(go.transform));
            return c;
        }

        static void Split(string member, out string type, out string name)
        {
            int dot = member.LastIndexOf('.');
            if (dot < 0) throw new HostError("expected Component.Member, got " + member);
            type = member.Substring(0, dot);
            name = member.Substring(dot + 1);
        }

        static void Call(string path, string member, List<string> args)
        {
            string typeName, name;
            Split(member, out typeName, out name);
            var c = FindComponent(Find(path), typeName);
            var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Count)
                ?? c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Count(p => !p.IsOptional) <= args.Count && x.GetParameters().Length >= args.Count)
                // An animation event names its method, private too.
                ?? c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Count);
            if (m == null) throw new HostError("no public method " + name + " with " + args.Count + " arguments on " + typeName);
            var ps = m.GetParameters();
            var values = ps.Select((p, i) => i < args.Count ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            Engine.Call(c, m, values);
        }

        static void Set(string path, string member, string value)
        {
            string typeName, name;
            Split(member, out typeName, out name);
            var c = FindComponent(Find(path), typeName);
            var p = c.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (p != null && p.CanWrite) { Engine.Guard(() => p.SetValue(c, Convert(value, p.PropertyType))); return; }
            var f = c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public);
            if (f == null) throw new HostError("no public field or property " + name + " on " + typeName);
            f.SetValue(c, Convert(value, f.FieldType));
        }

        static object Convert(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (typeof(Object).IsAssignableFrom(type))
            {
                var go = Find(text);
                return type == typeof(GameObject) ? go : (object)go.components.FirstOrDefault(type.IsInstanceOfType);
            }
            if (type.IsEnum) return Enum.Parse(type, text, true);
            var converter = System.ComponentModel.TypeDescriptor.GetConverter(type);
            try { return converter.ConvertFromString(null, CultureInfo.InvariantCulture, text); }
            catch (Exception) { throw new HostError("cannot read " + text + " as " + type.Name); }
        }

        /// <summary>Ends every object of the scene and the requests in flight: a fresh start for the next boot.</summary>
        public static void Reset()
        {
            Engine.WaitInFlight();
            Engine.Reset();
            PlayerPrefs.Reload();
        }
    }
}
