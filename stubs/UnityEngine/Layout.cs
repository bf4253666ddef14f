// Stand-in for what a Unity prefab holds beside its class's fields: the plain text layout at the
// prefab's path (Assets/Resources/<path>.layout, DESIGN.md "Prefab layouts"), applied to the blank
// placeholder when it is made. Not Unity's prefab format. One object a line, a path under the
// prefab's root ("." is the root), then the components it holds and field=value or field+=value
// settings ("event+=OBJECT:Class.Method" adds a call the event makes, "...Method(ARG)" with its one fixed
// argument: a string, a number or an object path of the prefab; a widget's event is named as its property,
// onClick for the field m_OnClick); "active=false" leaves the
// object inactive, as a prefab's hidden popup is. An asset field (a sprite) takes the asset's path
// under Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    internal static class PrefabLayout
    {
        internal static void Apply(GameObject root, string file)
        {
            var lines = File.ReadAllLines(file);
            for (int n = 0; n < lines.Length; n++)
            {
                var words = lines[n].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                try { ApplyLine(root, words); }
                catch (Exception e) { Debug.LogError(string.Format("{0}:{1}: {2}", file, n + 1, e.Message)); }
            }
        }

        static void ApplyLine(GameObject root, string[] words)
        {
            var go = Find(root, words[0]);
            var named = new List<Component>();
            foreach (var word in words.Skip(1))
            {
                int eq = word.IndexOf('=');
                if (eq < 0)
                {
                    var type = Resources.ComponentType(word);
                    if (type == null) throw new Exception("no component class " + word);
                    named.Add(go.components.FirstOrDefault(type.IsInstanceOfType) ?? go.AddComponent(type, GameObject.askedDepth));
                    continue;
                }
                bool append = eq > 0 && word[eq - 1] == '+';
                string field = word.Substring(0, append ? eq - 1 : eq), value = word.Substring(eq + 1);
                if (field == "active") { go.SetActive(bool.Parse(value)); continue; }
                var target = named.AsEnumerable().Reverse().Concat(go.components)
                    .Select(c => new { c, f = Engine.SerializedFields(c.GetType()).FirstOrDefault(f => f.Name == field || f.Name == "m_" + char.ToUpper(field[0]) + field.Substring(1)) })
                    .FirstOrDefault(x => x.f != null);
                if (target == null) throw new Exception("no serialized field " + field + " on " + go.name);
                var ft = target.f.FieldType;
                if (!append) { target.f.SetValue(target.c, Value(root, value, ft)); continue; }
                var list = target.f.GetValue(target.c);
                if (list is Events.UnityEventBase ev) { ev.persistentCalls.Add(Call(root, value)); continue; }
                if (ft.IsArray)
                {
                    var old = (Array)list ?? Array.CreateInstance(ft.GetElementType(), 0);
                    var grown = Array.CreateInstance(ft.GetElementType(), old.Length + 1);
                    old.CopyTo(grown, 0);
                    grown.SetValue(Value(root, value, ft.GetElementType()), old.Length);
                    target.f.SetValue(target.c, grown);
                }
                else
                {
                    if (list == null) target.f.SetValue(target.c, list = Activator.CreateInstance(ft));
                    ((IList)list).Add(Value(root, value, ft.GetGenericArguments()[0]));
                }
            }
        }

        static GameObject Find(GameObject root, string path)
        {
            if (path == ".") return root;
            var t = root.transform.Find(path);
            if (t == null) throw new Exception("no object " + path);
            return t.gameObject;
        }

        /// <summary>"OBJECT:Class.Method" or "OBJECT:Class.Method(ARG)": a call an event of the prefab makes.</summary>
        static Events.PersistentCall Call(GameObject root, string text)
        {
            int open = text.IndexOf('(');
            string call = open < 0 ? text : text.Substring(0, open);
            int colon = call.LastIndexOf(':'), dot = call.LastIndexOf('.');
            var type = Resources.ComponentType(call.Substring(colon + 1, dot - colon - 1));
            var c = Find(root, call.Substring(0, colon)).GetComponent(type);
            var m = type.GetMethod(call.Substring(dot + 1));
            if (c == null || m == null) throw new Exception("no call " + text);
            var pc = new Events.PersistentCall { target = c, method = m, fixedArgument = open >= 0 };
            if (open >= 0) pc.argument = Value(root, text.Substring(open + 1, text.Length - open - 2), m.GetParameters()[0].ParameterType);
            return pc;
        }

        static object Value(GameObject root, string text, Type type)
        {
            if (type == typeof(GameObject)) return Find(root, text);
            if (typeof(Component).IsAssignableFrom(type)) return Find(root, text).GetComponent(type);
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(text, type);
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
