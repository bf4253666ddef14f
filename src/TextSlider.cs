using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar (such as soldiers or boss hp) with its value written beside it, as "value/max" or as a
/// percentage.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class TextSlider : MonoBehaviour
{
    public enum Style
    {
        /// <summary>Whole numbers, e.g. "350/1000".</summary>
        IntFraction,
        /// <summary>Share of the maximum with two decimals, e.g. "35.00%".</summary>
        FloatPercentage,
    }

    public Slider slider;
    public Text text;
    public Style style = Style.IntFraction;

    private float _value;
    private float _maxValue = 1f;

    /// <summary>The maximum; setting it redraws the current value against it.</summary>
    public float maxValue
    {
        get { return _maxValue; }
        set
        {
            _maxValue = value;
            Refresh();
        }
    }

    public float Value
    {
        get { return _value; }
        set
        {
            _value = value;
            Refresh();
        }
    }

    private void Refresh()
    {
        float ratio = _maxValue > 0 ? Mathf.Clamp01(_value / _maxValue) : 0f;
        if (slider != null)
        {
            slider.value = ratio;
        }
        if (text != null)
        {
            if (style == Style.FloatPercentage)
            {
                text.text = string.Format("{0:0.00}%", ratio * 100f);
            }
            else
            {
                text.text = string.Format("{0}/{1}", (long)_value, (long)_maxValue);
            }
        }
    }
}
