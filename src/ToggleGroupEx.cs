/*
 * Keeps a list of UI Toggles as tabs, tracks the selected index in currentTab and reports it
 * through OnValueChanged. Toggles added with RegisterToggle get a listener that sets currentTab to
 * the first toggle that is on. The activate methods switch tabs by setting isOn, and OnEnable
 * restores the saved tab each time the object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XLua;
[Hotfix]
public class ToggleGroupEx : MonoBehaviour
{
    public delegate void OnValueChangedDel(int id);
    public OnValueChangedDel OnValueChanged;

    public List<Toggle> toggles = new List<Toggle>();

    public int currentTab
    {
        get;
        set;
    }

    void Awake()
    {
    }

    void SetAllTogglesOff()
    {
        for (int i = 0; i < toggles.Count; ++i)
        {
            toggles[i].isOn = false;
        }
    }

    /// <summary>
    /// Turns every toggle off, then on for currentTab, and reports it even if the listener already
    /// did. With more than five toggles, any named Toggle_QQGroup is hidden.
    /// </summary>
    void OnEnable()
    {
        SetAllTogglesOff();
        activateToggle(currentTab);
        if (OnValueChanged != null)
        {
            OnValueChanged(currentTab);
        }

        if (toggles.Count > 5)
        {
            for (int i = 0; i < toggles.Count; ++i)
            {
                if (toggles[i].gameObject.name.Equals("Toggle_QQGroup"))
                {
                    toggles[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The off event of the toggle being left is ignored; currentTab becomes the first toggle found
    /// on, so if two are on the lower index wins.
    /// </summary>
    void OnToggleValueChanged(bool on)
    {
        if (on)
        {
            // As we r toggle group, onvalue mean any one can on at a time
            for (int i = 0; i < toggles.Count; ++i)
            {
                if (toggles[i].isOn)
                {
                    currentTab = i;
                    break;
                }
            }

            if (OnValueChanged != null)
            {
                OnValueChanged(currentTab);
            }
        }
    }

    public bool IsInFirst()
    {
        return (currentTab == 0);
    }

    /// <summary>
    /// With an empty list this compares against -1.
    /// </summary>
    public bool IsInLast()
    {
        return (currentTab == toggles.Count - 1);
    }

    public void DisableAllToggles()
    {
        for (int i = 0; i < toggles.Count; ++i)
        {
            if (toggles[i].isOn)
            {
                toggles[i].isOn = false;
            }
        }
    }

    public void activateFirstToggle()
    {
        activateToggle(0);
    }

    public void activateLastToggle()
    {
        // Sets only isOn; currentTab changes only through the registered listener.
        toggles[toggles.Count - 1].isOn = true;
    }

    public void activateToggle(int _id)
    {
        currentTab = _id;
        for (int i = 0; i < toggles.Count; ++i)
        {
            bool isEqual = (i == currentTab);
            toggles[i].isOn = isEqual;
        }
    }

    public void activatePrevToggle()
    {
        // Turns the new tab on but does not turn the old one off here.
        if (!IsInFirst())
        {
            currentTab -= 1;
            toggles[currentTab].isOn = true;
        }
    }

    public void activateNextToggle()
    {
        if (!IsInLast())
        {
            currentTab += 1;
            toggles[currentTab].isOn = true;
        }
    }

    public void UnregisterAllToggles()
    {
        // Walks backwards because UnregisterToggle removes from this same list.
        for (int i = toggles.Count - 1; i >= 0; --i)
        {
            UnregisterToggle(toggles[i]);
        }
    }

    public void RegisterToggle(Toggle _toggle)
    {
        // A toggle already in the list is not added again or given a second listener.
        if (!toggles.Contains(_toggle))
        {
            toggles.Add(_toggle);

            _toggle.onValueChanged.AddListener(OnToggleValueChanged);
        }
    }

    public void UnregisterToggle(Toggle _toggle)
    {
        toggles.Remove(_toggle);

        _toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
    }


}
