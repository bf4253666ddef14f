// Stand-in for the Unity engine's internals: the scene's root objects, the life-cycle messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, Destroy and
// Instantiate, and one frame of the player loop. Not Unity's code: a plain model of what it does.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
        internal static bool quitRequested;
        static readonly List<System.Threading.Tasks.Task> inFlight = new List<System.Threading.Tasks.Task>();

        /// <summary>A request in flight: the next frame waits for it before it delivers replies.</summary>
        internal static void Track(System.Threading.Tasks.Task task) { lock (inFlight) inFlight.Add(task); }
        internal static void WaitInFlight()
        {
            System.Threading.Tasks.Task[] tasks;
            lock (inFlight) { tasks = inFlight.ToArray(); inFlight.Clear(); }
            try { System.Threading.Tasks.Task.WaitAll(tasks); } catch (AggregateException) { }
        }

        class InvokeEntry { public MonoBehaviour target; public string method; public float time; public float repeat; }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            return roots.ToList().SelectMany(r => r.transform.SelfAndDescendants()).Select(t => t.gameObject);
        }

        internal static GameObject FindByPath(string path, bool includeInactive)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var go in AllSceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                var t = go.transform;
                bool match = true;
                for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                {
                    if (t == null || t.name != parts[i]) { match = false; break; }
                }
                if (match && (!path.StartsWith("/") || t == null)) return go;
            }
            return null;
        }

        // ---- messages ----
        static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();
        internal static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo m;
            if (messageCache.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethod);
                if (m != null) break;
            }
            messageCache[key] = m;
            return m;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        static void Message(MonoBehaviour mb, string name)
        {
            var m = FindMessage(mb.GetType(), name, 0);
            if (m == null) return;
            var r = Call(mb, m, null);
            if (r is IEnumerator e && name == "Start") StartCoroutine(mb, e);
        }

        internal static void CallMessage(Component c, string name, object value)
        {
            var m = value == null ? FindMessage(c.GetType(), name, 0) : null;
            if (m != null) { Call(c, m, null); return; }
            m = FindMessage(c.GetType(), name, 1);
            if (m != null) Call(c, m, new[] { value });
        }

        // ---- life cycle ----
        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.gameObject.isAsset) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                Message(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnableCalled && mb.gameObject.activeInHierarchy && !mb.destroyed)
            {
                mb.onEnableCalled = true;
                Message(mb, "OnEnable");
            }
        }

        internal static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Message(mb, "OnDisable");
        }

        /// <summary>Runs the enable or disable messages of a subtree whose active-in-hierarchy state changed.</summary>
        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            foreach (var t in go.transform.SelfAndDescendants())
            {
                if (now && !t.gameObject.activeInHierarchy) continue;
                foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (now) Activate(mb);
                    else { Deactivate(mb); StopCoroutines(mb, c => true); }
                }
            }
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, bool immediate)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (immediate) DestroyNow(obj); else if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var t in go.transform.SelfAndDescendants().Reverse())
                    foreach (var c in t.gameObject.components.ToList()) DestroyComponent(c);
                foreach (var t in go.transform.SelfAndDescendants().ToList()) t.gameObject.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Deactivate(mb);
                StopCoroutines(mb, x => true);
                CancelInvoke(mb, null);
                if (mb.awoken) Message(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- instantiate ----
        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(src, map);
            if (parent != null) copy.transform.SetParentSilently(parent); else roots.Add(copy);
            foreach (var pair in map.ToList()) if (pair.Key is Component oc) CopyFields(oc, (Component)pair.Value, map);
            if (copy.activeInHierarchy) HierarchyChanged(copy, false);
            return original is GameObject ? (Object)copy : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name + (src.transform.parent == null ? "(Clone)" : ""));
            roots.Remove(go);
            go.placeholder = src.placeholder;
            go.tag = src.tag;
            go.layer = src.layer;
            if (!src.activeSelf) go.SetActiveSilently(false);
            map[src] = go;
            map[src.transform] = go.transform;
            var rt = (RectTransform)go.transform;
            var srt = (RectTransform)src.transform;
            rt.localPosition = srt.localPosition; rt.localScale = srt.localScale; rt.localRotation = srt.localRotation;
            rt.anchoredPosition = srt.anchoredPosition; rt.sizeDelta = srt.sizeDelta; rt.pivot = srt.pivot;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType());
                nc.Attach(go);
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.SetParentSilently(go.transform);
            }
            return go;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) return false;
            if (f.FieldType.IsSubclassOf(typeof(Delegate))) return false;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        /// <summary>
        /// As Unity, a field of a class that is not serializable (an M4uProperty, a view model) is not
        /// copied: the copy keeps the one its own initializer made.
        /// </summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
            {
                var t = f.FieldType;
                if (t.IsClass && !t.IsSerializable && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && !typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t)) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            // Listeners added at run time are not serialized: a copy's events keep only the prefab's calls.
            if (v is UnityEngine.Events.UnityEventBase e)
            {
                var ne = (UnityEngine.Events.UnityEventBase)Activator.CreateInstance(v.GetType());
                foreach (var c in e.persistentCalls)
                    ne.persistentCalls.Add(new UnityEngine.Events.PersistentCall { target = (Object)CopyValue(c.target, map), method = c.method, fixedArgument = c.fixedArgument, argument = CopyValue(c.argument, map) });
                return ne;
            }
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) nl.Add(CopyValue(x, map));
                return nl;
            }
            return v;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner && which(c)).ToList()) c.Finish();
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
                if (!c.done && c.Ready(endOfFrame)) c.Step();
            coroutines.RemoveAll(c => c.done);
        }

        // ---- invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { target = mb, method = method, time = Time.time + delay, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Any(i => i.target == (object)mb && i.method == method);
        }

        // ---- one frame ----
        internal static void Frame()
        {
            // Blocks until every tracked request has ended, so replies are there for this frame.
            // Unity's loop never waits for such work, and each frame here adds one fixed step of
            // game time however long the wait took.
            WaitInFlight();
            Time.Advance();
            Action a;
            while (mainThread.TryDequeue(out a)) Guard(a);
            foreach (var mb in behaviours.ToList())
            {
                if (mb.destroyed || mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                Message(mb, "Start");
            }
            foreach (var mb in behaviours.ToList())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Message(mb, "Update");
            foreach (var inv in invokes.ToList())
            {
                if (inv.time > Time.time || !invokes.Contains(inv)) continue;
                if (inv.repeat >= 0) inv.time += Math.Max(inv.repeat, 0.0001f); else invokes.Remove(inv);
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                var m = FindMessage(inv.target.GetType(), inv.method, 0);
                if (m != null && inv.target.isActiveAndEnabled) Call(inv.target, m, null);
            }
            RunCoroutines(false);
            foreach (var mb in behaviours.ToList())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Message(mb, "LateUpdate");
            RunCoroutines(true);
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToList();
                toDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        internal static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Destroys every object of the scene: a fresh start for the next boot.</summary>
        internal static void Reset()
        {
            // What the ending scene makes on its way out (a singleton asked for in OnDisable) ends too.
            for (int pass = 0; pass < 8 && roots.Count > 0; pass++)
                foreach (var r in roots.ToList()) DestroyNow(r);
            coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); behaviours.Clear();
            Action a;
            while (mainThread.TryDequeue(out a)) { }
            quitRequested = false;
            Time.Reset();
        }
    }

    internal static class EngineExtensions
    {
        internal static void SetParentSilently(this Transform t, Transform parent)
        {
            t.SetParent(parent);
        }
        internal static void SetActiveSilently(this GameObject go, bool value)
        {
            go.SetActive(value);
        }
    }
}
