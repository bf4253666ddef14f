// Stand-in for the M4u data-binding library: properties that hold a value and tell listeners when it
// changes, contexts that own them, and binding components that keep what is set on them. The host's
// "show" command reads the properties of each active context.
using System;
using UnityEngine;

namespace M4u
{
    public interface M4uContextInterface { }

    public class M4uProperty<T>
    {
        T value;
        public event Action<T> changed;
        public M4uProperty() { }
        public M4uProperty(T value) { this.value = value; }
        public T Value
        {
            get { return value; }
            set
            {
                if (Equals(this.value, value)) return;
                this.value = value;
                var h = changed;
                if (h != null) h(value);
            }
        }
        public override string ToString() { return value == null ? "null" : value.ToString(); }
    }

    /// <summary>A plain binding context.</summary>
    public class M4uContext : M4uContextInterface { }

    /// <summary>A MonoBehaviour that is its own binding context.</summary>
    public class M4uContextMonoBehaviour : MonoBehaviour, M4uContextInterface { }

    /// <summary>The root of a bound subtree: holds the context its bindings read.</summary>
    public class M4uContextRoot : MonoBehaviour
    {
        public M4uContextInterface Context { get; set; }
    }

    public class M4uBaseBinding : MonoBehaviour
    {
        public string Path;
        public virtual void Awake() { }
        public virtual void Start() { }
    }

    public class M4uTextBinding : M4uBaseBinding
    {
        public string Format = "{0}";
    }

    public class M4uActiveBinding : M4uBaseBinding
    {
        public bool Invert;
    }
}
