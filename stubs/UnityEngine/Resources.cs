// Stand-in for Unity's Resources and assets: a file under Assets/Resources is a TextAsset; a prefab,
// sprite, texture or sound that is not there is a blank placeholder (DESIGN.md, "The engine stand-in"),
// with its layout (Layout.cs) where Assets/Resources holds one.
// Also the plain components that keep what is set on them and play nothing: Animator, AudioSource,
// Camera, colliders, renderers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; }
        /// <summary>
        /// Here the bytes are the text re-encoded as UTF-8, unlike Unity, which gives a text
        /// asset's raw file bytes.
        /// </summary>
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text ?? string.Empty); } }
        public override string ToString() { return text; }
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Sprite : Object
    {
        public Texture2D texture = new Texture2D(0, 0);
        public Rect rect;
        /// <summary>
        /// This stub ignores the pivot; Unity keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }
    public class AudioClip : Object { public float length; }
    public class Material : Object { }
    public class Font : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { "", ".txt", ".json", ".bytes", ".lua", ".xml", ".csv" };
        internal const int placeholderDepth = 4;

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            Object o;
            if (loaded.TryGetValue(key, out o) && o) return o;
            o = LoadNew(path, type);
            if (o != null) loaded[key] = o;
            return o;
        }
        /// <summary>
        /// This stub always returns an empty array, unlike Unity, which gives every asset of that
        /// type at the path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
        /// <summary>
        /// Does nothing here; Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }

        static string LastSegment(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

        static Object LoadNew(string path, Type type)
        {
            string file = TextFile(Path.Combine(Application.dataPath, "Resources"), path);
            if (file != null && (type == typeof(Object) || type == typeof(TextAsset)))
                return new TextAsset(File.ReadAllText(file)) { name = LastSegment(path) };
            string name = LastSegment(path);
            if (type == typeof(TextAsset)) return null;
            // For a path with no asset, Unity gives null, while this stub builds a placeholder
            // GameObject.
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                var prefab = Placeholder(name, ComponentType(name), placeholderDepth, null);
                string layout = Path.Combine(Application.dataPath, "Resources", path + ".layout");
                if (File.Exists(layout)) PrefabLayout.Apply(prefab, layout);
                return prefab;
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var blank = (Object)Activator.CreateInstance(type);
                blank.name = name;
                return blank;
            }
            return null;
        }

        internal static string TextFile(string folder, string path)
        {
            foreach (var ext in textExtensions)
            {
                string f = Path.Combine(folder, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();
        /// <summary>The component class named like the prefab, from the loaded assemblies.</summary>
        internal static Type ComponentType(string name)
        {
            Type t;
            if (componentTypes.TryGetValue(name, out t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                .FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericType);
            componentTypes[name] = t;
            return t;
        }

        /// <summary>
        /// A blank prefab: a GameObject holding the component, whose serialized Component and GameObject
        /// fields are filled with placeholder children named after the fields, down to a depth bound.
        /// </summary>
        internal static GameObject Placeholder(string name, Type componentType, int depth, Transform parent)
        {
            var go = parent == null ? new GameObject(name, true) : new GameObject(name);
            go.placeholder = true;
            if (parent != null) go.transform.SetParent(parent);
            if (componentType == null) return go;
            if (typeof(Transform).IsAssignableFrom(componentType)) Fill(go.transform, depth);
            else go.AddComponent(componentType, depth);
            return go;
        }

        internal static void Fill(Component c, int depth)
        {
            foreach (var f in Engine.SerializedFields(c.GetType()))
            {
                var ft = f.FieldType;
                // A toggle's group is the prefab's own: a layout names it where the prefab has one.
                if (f.GetCustomAttributes(typeof(HideInInspector), false).Length > 0 || ft == typeof(UI.ToggleGroup)) continue;
                if (ft == typeof(GameObject))
                {
                    if (depth > 0) f.SetValue(c, Placeholder(f.Name, null, 0, c.transform));
                }
                else if (typeof(Component).IsAssignableFrom(ft))
                {
                    if (depth > 0 && !ft.IsAbstract && !ft.IsGenericTypeDefinition)
                        f.SetValue(c, Placeholder(f.Name, ft, depth - 1, c.transform).GetComponent(ft));
                }
                else if (ft.IsArray && f.GetValue(c) == null)
                    f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null)
                    f.SetValue(c, Activator.CreateInstance(ft));
            }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;
        public string lastPlayed;
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0f; }
        /// <summary>
        /// A trigger stays set until ResetTrigger, since no transition consumes it as one would in
        /// Unity.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        /// <summary>
        /// Only records the state name; Unity starts playing that state.
        /// </summary>
        public void Play(string stateName) { lastPlayed = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { lastPlayed = stateName; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute, loop, playOnAwake;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        /// <summary>
        /// Both overloads play nothing; Unity plays the clip once at the given volume scale.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public bool orthographic;
        public Color backgroundColor;
        /// <summary>
        /// Gives the first Camera found with no tag check, unlike Unity, which looks for an enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        /// <summary>
        /// Both conversions hand the point back unchanged; Unity maps it through the camera's
        /// projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
    }

    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { public Vector3 size, center; }
    public class Renderer : Component { public bool enabled = true; public Material material; }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
}
