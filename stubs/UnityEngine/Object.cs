// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour): a plain object tree with Unity's life cycle, run by the player loop in Host/.
// Unity is not on this machine; this is not Unity's code, only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Models Unity's objects as a plain tree in which each GameObject keeps its components in a
    /// list with its transform added first, each Transform keeps its parent and a child list, and
    /// parentless scene objects sit in Engine.roots. Changes to activation, parenting and enabled
    /// state are reported to Engine, which runs the life-cycle calls. A destroyed object compares
    /// equal to null.
    /// </summary>
    public enum HideFlags { None = 0, HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        static int nextId = 1;
        readonly int id = nextId++;
        string m_name = string.Empty;
        internal bool destroyed;
        public HideFlags hideFlags;

        public virtual string name { get { return m_name; } set { m_name = value; } }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return id; }

        public static void Destroy(Object obj) { Engine.Destroy(obj, false); }
        /// <summary>
        /// The delay t is ignored, so this destroys as Destroy(obj) does, where Unity waits t
        /// seconds first.
        /// </summary>
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, false); }
        public static void DestroyImmediate(Object obj) { Engine.Destroy(obj, true); }
        /// <summary>
        /// Does nothing in this stub, where Unity keeps the target alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent); }
        /// <summary>
        /// worldPositionStays is ignored here, where Unity uses it to decide whether the clone
        /// keeps its world placement under the parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Engine.Instantiate(original, parent); }
        /// <summary>
        /// This overload and the next ignore position and rotation, unlike Unity, which places the
        /// clone at them.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Instantiate(original, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent); }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        /// <summary>
        /// Returns only components on active scene objects, so unlike Unity this never returns
        /// GameObjects themselves.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.AllSceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).Cast<Object>().ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly RectTransform m_transform;
        bool m_active = true;
        internal bool isAsset;      // a prefab loaded by Resources.Load: not in the scene, runs nothing
        internal bool placeholder;  // built from a prefab path: asked for a missing component, adds it
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform here, where a new GameObject in Unity gets a plain
            // Transform.
            m_transform = new RectTransform();
            m_transform.Attach(this);
            this.components.Add(m_transform);
            Engine.roots.Add(this);
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset) : this(name) { isAsset = asset; if (asset) Engine.roots.Remove(this); }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_transform; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return m_active && !destroyed && (m_transform.parent == null ? !isAsset : m_transform.parent.gameObject.activeInHierarchy); }
        }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool before = activeInHierarchy;
            m_active = value;
            Engine.HierarchyChanged(this, before);
        }

        public Component AddComponent(Type type) { return AddComponent(type, -1); }

        /// <summary>Adds a component; a placeholder's serialized fields are filled first (fillDepth >= 0).</summary>
        internal Component AddComponent(Type type, int fillDepth)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.Attach(this);
            components.Add(c);
            if (fillDepth >= 0)
            {
                // A prefab's component comes from its serialized data, so nothing serialized is null.
                JsonUtility.FillNulls(c, 0);
                Resources.Fill(c, fillDepth);
            }
            if (activeInHierarchy && c is MonoBehaviour mb) Engine.Activate(mb);
            return c;
        }
        internal const int askedDepth = 2;
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal static bool CanAdd(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !typeof(Transform).IsAssignableFrom(t);
        }
        public Component GetComponent(Type type)
        {
            var c = components.FirstOrDefault(x => type.IsInstanceOfType(x));
            if (c == null && placeholder && CanAdd(type)) c = AddComponent(type, askedDepth);
            return c;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return components.FirstOrDefault(x => x.GetType().Name == type); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return components.Where(type.IsInstanceOfType).ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)m_transform.GetComponentInChildren(typeof(T), includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_transform.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_transform.GetComponentInParent<T>(); }

        /// <summary>
        /// options is ignored here, so a missing receiver is silent, where Unity logs an error for
        /// RequireReceiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var c in components.ToList()) Engine.CallMessage(c, methodName, value);
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var c in GetComponentsInChildren<Component>(false)) Engine.CallMessage(c, methodName, value);
        }

        /// <summary>An active object by name or path; a leading '/' anchors the path at a root.</summary>
        public static GameObject Find(string name)
        {
            return Engine.FindByPath(name, false);
        }
    }

    public class Component : Object
    {
        GameObject m_go;
        internal virtual void Attach(GameObject go) { m_go = go; }
        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go.transform; } }
        public override string name { get { return m_go.name; } set { m_go.name = value; } }
        public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
        public bool CompareTag(string t) { return m_go.CompareTag(t); }

        public Component GetComponent(Type type) { return m_go.GetComponent(type); }
        public T GetComponent<T>() { return m_go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_go.GetComponentInParent<T>(); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_go.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_go.BroadcastMessage(methodName, value, options); }
    }

    public class Transform : Component, IEnumerable
    {
        Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return m_parent; } set { SetParent(value); } }
        public Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        /// <summary>
        /// worldPositionStays is ignored and localPosition is kept, so the world position follows
        /// the new parent, where Unity keeps the world position when this is true.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            var go = gameObject;
            bool before = go.activeInHierarchy;
            if (m_parent != null) m_parent.children.Remove(this); else Engine.roots.Remove(go);
            m_parent = p;
            if (p != null) p.children.Add(this); else if (!go.isAsset) Engine.roots.Add(go);
            Engine.HierarchyChanged(go, before);
        }

        /// <summary>
        /// Adds up local positions along the parents and ignores their rotation and scale, which
        /// Unity also applies.
        /// </summary>
        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }
        /// <summary>
        /// Gives the local rotation, where Unity combines it with the parents' rotations, and the
        /// same holds for eulerAngles.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        /// <summary>
        /// A root object always gives 0 here and ignores SetSiblingIndex, where Unity orders it
        /// among the scene's roots.
        /// </summary>
        public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (m_parent == null) return;
            var list = m_parent.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }

        /// <summary>
        /// A child by name, or a path of names separated by '/', active or not. A placeholder asked for
        /// a child it lacks adds a blank one, as it adds a component it is asked for.
        /// </summary>
        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                var next = cur.children.FirstOrDefault(c => c.name == part);
                if (next == null && cur.gameObject.placeholder) next = Resources.Placeholder(part, null, 0, cur).transform;
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in children.ToList())
                foreach (var d in c.SelfAndDescendants()) yield return d;
        }

        internal Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (var t in SelfAndDescendants())
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy && t != this) continue;
                var c = t.gameObject.components.FirstOrDefault(type.IsInstanceOfType);
                if (c != null) return c;
            }
            return gameObject.placeholder && GameObject.CanAdd(type) ? gameObject.AddComponent(type, GameObject.askedDepth) : null;
        }
        public new T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy || t == this)
                .SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }
        public new T GetComponentInParent<T>()
        {
            for (var t = this; t != null; t = t.m_parent)
            {
                var c = t.gameObject.components.OfType<T>().FirstOrDefault();
                if (c != null) return c;
            }
            return default(T);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector3 anchoredPosition3D { get { return new Vector3(anchoredPosition.x, anchoredPosition.y, localPosition.z); } set { anchoredPosition = value; localPosition.z = value.z; } }
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin, anchorMax;
        /// <summary>
        /// The rect always starts at (0,0) and takes its size from sizeDelta alone, where Unity
        /// offsets it by the pivot and widens it by the spread of the anchors.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy)
                {
                    if (value) Engine.Activate(mb); else Engine.Deactivate(mb);
                }
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.FindMessage(GetType(), methodName, 0).Invoke(this, null));
        }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.Runs(routine)); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
        public static void print(object message) { Debug.Log(message); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class Header : PropertyAttribute { public Header(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class Tooltip : PropertyAttribute { public Tooltip(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class Range : PropertyAttribute { public Range(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class Multiline : PropertyAttribute { public Multiline() { } public Multiline(int lines) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextArea : PropertyAttribute { public TextArea() { } public TextArea(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class Space : PropertyAttribute { public Space() { } public Space(float height) { } }
}
