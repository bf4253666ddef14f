// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: widgets that hold
// their values and raise their events (a press comes from the player loop's "click" command).
// Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal abstract int ListenerCount { get; }
        /// <summary>
        /// The calls a prefab holds (a layout's "event+=OBJECT:Class.Method", or "...Method(ARG)" with the
        /// one fixed argument a persistent call may carry): a copy keeps them, pointed at its own objects;
        /// they run before the listeners added at run time.
        /// </summary>
        internal readonly List<PersistentCall> persistentCalls = new List<PersistentCall>();
        protected void InvokePersistent(object[] args)
        {
            foreach (var c in persistentCalls.ToList())
                Engine.Call(c.target, c.method, c.method.GetParameters().Length == 0 ? null : c.fixedArgument ? new[] { c.argument } : args);
        }
    }

    internal class PersistentCall
    {
        public Object target;
        public System.Reflection.MethodInfo method;
        public bool fixedArgument;
        public object argument;
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { InvokePersistent(null); foreach (var l in listeners.ToList()) l(); }
        internal override int ListenerCount { get { return listeners.Count; } }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0) { InvokePersistent(new object[] { arg0 }); foreach (var l in listeners.ToList()) l(arg0); }
        internal override int ListenerCount { get { return listeners.Count; } }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() { return isActiveAndEnabled; }
    }
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public GameObject pointerPress;
    }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get { return FindObjectOfType<EventSystem>(); } }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = string.Empty;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
        public int fontSize = 14;
        public Font font;
        public bool supportRichText = true;
        /// <summary>
        /// Width is only characters times font size, e.g. 5 characters at size 14 give 70; Unity
        /// measures the font's glyphs.
        /// </summary>
        public float preferredWidth { get { return m_Text.Length * fontSize; } }
        public float preferredHeight { get { return fontSize; } }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        /// <summary>
        /// A plain field here, so reading it gives null when it is unset, where Unity falls back to
        /// sprite.
        /// </summary>
        public Sprite overrideSprite;
        public Type type;
        /// <summary>
        /// Not clamped here; Unity keeps fillAmount between 0 and 1.
        /// </summary>
        public float fillAmount = 1f;
        public bool preserveAspect;
        /// <summary>
        /// Does nothing; Unity sizes the rect to the sprite.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        /// <summary>
        /// Only the flag counts here; Unity also refuses interaction when a parent CanvasGroup is
        /// not interactable.
        /// </summary>
        public bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
        /// <summary>A press, as the event system would send it.</summary>
        internal bool Press()
        {
            if (!IsActive() || !IsInteractable()) return false;
            onClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (value != null) { value.RegisterToggle(this); if (m_IsOn) value.NotifyToggleOn(this); }
            }
        }
        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

        void Set(bool value, bool send)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && value) m_Group.NotifyToggleOn(this);
            if (send) onValueChanged.Invoke(value);
        }
        internal void SetSilently(bool value) { m_IsOn = value; }

        void Awake() { if (m_Group != null) m_Group.RegisterToggle(this); }

        /// <summary>A press: flips the toggle, except the one that is on in a group that needs one on.</summary>
        internal bool Press()
        {
            if (!IsActive() || !IsInteractable()) return false;
            if (m_IsOn && m_Group != null && !m_Group.allowSwitchOff) return true;
            isOn = !m_IsOn;
            return true;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        readonly List<Toggle> toggles = new List<Toggle>();
        public void RegisterToggle(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
        public void UnregisterToggle(Toggle t) { toggles.Remove(t); }
        public void NotifyToggleOn(Toggle t)
        {
            foreach (var other in toggles.ToList()) if (other != t) other.isOn = false;
        }
        public void SetAllTogglesOff() { foreach (var t in toggles.ToList()) t.isOn = false; }
        public bool AnyTogglesOn() { return toggles.Any(t => t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn); }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = string.Empty;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public int characterLimit;
        public ContentType contentType;
        public Graphic placeholder;
        public Text textComponent;
        /// <summary>
        /// Always false, unlike Unity, where a selected field reports true.
        /// </summary>
        public bool isFocused { get { return false; } }
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
                if (m_Text == value) return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
        /// <summary>
        /// These three do nothing here; Unity moves focus and the caret.
        /// </summary>
        public void ActivateInputField() { }
        public void DeactivateInputField() { }
        public void Select() { }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        public SliderEvent onValueChanged = new SliderEvent();
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
        /// <summary>
        /// There is no setter here, unlike Unity, where setting normalizedValue sets value.
        /// </summary>
        public float normalizedValue { get { return maxValue == minValue ? 0 : (m_Value - minValue) / (maxValue - minValue); } }
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// A plain field: it is neither clamped to 0..1 nor announced by an event as Unity's is.
        /// </summary>
        public float value;
        public float size;
    }

    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true, vertical = true;
        public MovementType movementType = MovementType.Elastic;
        public float verticalNormalizedPosition = 1f;
        public float horizontalNormalizedPosition;
        /// <summary>
        /// Here this is kept apart from the two single-axis positions, while in Unity they are one
        /// value seen two ways.
        /// </summary>
        public Vector2 normalizedPosition;
        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public void StopMovement() { velocity = Vector2.zero; }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }
        public class DropdownEvent : UnityEvent<int> { }
        [SerializeField] int m_Value;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        public int value
        {
            get { return m_Value; }
            set
            {
                int v = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
        public void ClearOptions() { options.Clear(); m_Value = 0; }
        public void AddOptions(List<string> list) { options.AddRange(list.Select(s => new OptionData(s))); }
        public void AddOptions(List<OptionData> list) { options.AddRange(list); }
        /// <summary>
        /// Does nothing; Unity updates the shown caption.
        /// </summary>
        public void RefreshShownValue() { }
    }

    public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
    public class RectMask2D : UIBehaviour { }
    public class Outline : UIBehaviour { public Color effectColor; }
    public class Shadow : UIBehaviour { public Color effectColor; }
    public class CanvasScaler : UIBehaviour { }
    public class GraphicRaycaster : UIBehaviour { }

    /// <summary>
    /// Layout groups and elements only keep their settings; unlike in Unity, nothing arranges the
    /// children.
    /// </summary>
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public TextAnchor childAlignment;
    }
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing; public bool childForceExpandWidth, childForceExpandHeight; }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize, spacing; public int constraintCount; }
    public class LayoutElement : UIBehaviour { public float minWidth, minHeight, preferredWidth, preferredHeight, flexibleWidth, flexibleHeight; public bool ignoreLayout; }
    public class ContentSizeFitter : UIBehaviour { }
    public static class LayoutRebuilder
    {
        /// <summary>
        /// Both do nothing, as no layout is ever computed here.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}

namespace UnityEngine
{
    public class RectOffset { public int left, right, top, bottom; }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class Canvas : Behaviour { public int sortingOrder; public bool overrideSorting; }
    public class CanvasGroup : Behaviour { public float alpha = 1f; public bool interactable = true; public bool blocksRaycasts = true; }
}
