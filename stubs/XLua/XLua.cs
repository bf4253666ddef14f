// Stand-in for xLua: the hotfix and export attributes do nothing; LuaEnv runs Lua through the served
// MoonSharp package and hands values back as xLua does (integers as long, tables as lists or maps).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MoonSharp.Interpreter;

namespace XLua
{
    [Flags] public enum HotfixFlag { Stateless = 0, Stateful = 1, ValueTypeBoxing = 2, IgnoreProperty = 4, IgnoreNotPublic = 8, Inline = 16, IntKey = 32 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property)]
    public sealed class Hotfix : Attribute
    {
        public Hotfix() { }
        public Hotfix(HotfixFlag flag) { }
    }
    [AttributeUsage(AttributeTargets.All)] public sealed class LuaCallCSharp : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class CSharpCallLua : Attribute { }

    public class LuaTable
    {
        internal readonly Table table;
        internal LuaTable(Table table) { this.table = table; }

        public T Get<T>(string key) { return LuaEnv.To<T>(table.Get(key)); }
        public TValue Get<TKey, TValue>(TKey key) { return LuaEnv.To<TValue>(table.Get(DynValue.FromObject(table.OwnerScript, key))); }
        public void Set<TKey, TValue>(TKey key, TValue value) { table.Set(DynValue.FromObject(table.OwnerScript, key), DynValue.FromObject(table.OwnerScript, value)); }

        /// <summary>A value by a dotted path of keys ("a.b.c").</summary>
        public T GetInPath<T>(string path)
        {
            DynValue v = DynValue.NewTable(table);
            foreach (var key in path.Split('.'))
            {
                if (v.Type != DataType.Table) return default(T);
                v = v.Table.Get(key);
            }
            return LuaEnv.To<T>(v);
        }
    }

    public class LuaEnv : IDisposable
    {
        static LuaEnv()
        {
            // MoonSharp takes the stand-in's UnityEngine types for Unity and would look for Unity's
            // asset loader: mark its platform detection done (plain .NET) before it runs.
            var detector = typeof(Script).Assembly.GetType("MoonSharp.Interpreter.Platforms.PlatformAutoDetector");
            var done = detector == null ? null : detector.GetField("m_AutoDetectionsDone", BindingFlags.NonPublic | BindingFlags.Static);
            if (done != null) done.SetValue(null, true);
        }

        readonly Script script = new Script(CoreModules.Preset_SoftSandbox);
        public LuaTable Global { get; private set; }
        public LuaEnv() { Global = new LuaTable(script.Globals); }

        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            var r = script.DoString(chunk, env == null ? null : env.table, chunkName);
            if (r.Type == DataType.Tuple) return r.Tuple.Select(ToObject).ToArray();
            if (r.IsVoid()) return new object[0];
            return new[] { ToObject(r) };
        }
        /// <summary>
        /// These do nothing here; xLua's GC runs a Lua collection and its Dispose closes the Lua
        /// state.
        /// </summary>
        public void Tick() { }
        public void GC() { }
        public void Dispose() { }

        static object ToObject(DynValue v)
        {
            switch (v.Type)
            {
                case DataType.Number:
                    double d = v.Number;
                    return d == Math.Floor(d) && Math.Abs(d) < 9.2e18 ? (object)(long)d : d;
                case DataType.String: return v.String;
                case DataType.Boolean: return v.Boolean;
                case DataType.Table: return new LuaTable(v.Table);
                default: return null;
            }
        }

        internal static T To<T>(DynValue v) { return (T)To(v, typeof(T)); }

        static object To(DynValue v, Type t)
        {
            if (v == null || v.IsNil()) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(object)) return ToObject(v);
            if (t == typeof(string)) return v.Type == DataType.Number ? v.Number.ToString() : v.CastToString();
            if (t == typeof(bool)) return v.CastToBool();
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(v.CastToNumber() ?? 0, t);
            if (t == typeof(LuaTable)) return v.Type == DataType.Table ? new LuaTable(v.Table) : null;
            // Past this point only tables convert, and only to arrays, lists and dictionaries.
            // Anything else, such as a function for a delegate or a table for a class or
            // interface, gives null, where xLua maps it onto that type.
            if (v.Type != DataType.Table) return null;
            if (t.IsArray)
            {
                var items = v.Table.Values.Select(x => To(x, t.GetElementType())).ToArray();
                var a = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in v.Table.Values) list.Add(To(x, t.GetGenericArguments()[0]));
                return list;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var map = (IDictionary)Activator.CreateInstance(t);
                var args = t.GetGenericArguments();
                foreach (var p in v.Table.Pairs) map[To(p.Key, args[0])] = To(p.Value, args[1]);
                return map;
            }
            return null;
        }
    }
}
