using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tabs: a row of toggles, each showing its own view; turning a toggle on shows its view, hides the
/// others and tells OnValueChanged the tab's index.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UITab : MonoBehaviour
{
    public delegate void OnValueChangedDel(int tab);

    /// <summary>Called with the index of the tab that has just been turned on.</summary>
    public OnValueChangedDel OnValueChanged;

    /// <summary>The tab buttons, in tab order.</summary>
    public List<Toggle> toggles = new List<Toggle>();

    /// <summary>The view of each tab, in the same order as toggles.</summary>
    public List<GameObject> views = new List<GameObject>();

    /// <summary>Index of the tab on; 0 until another is chosen.</summary>
    public int currentTab { get; private set; }

    private bool inited = false;
    /// <summary>Set while ShowTab moves the toggles, so their events are not taken as choices.</summary>
    private bool showing = false;

    private void Awake()
    {
        TryInit();
    }

    private void TryInit()
    {
        if (inited)
        {
            return;
        }
        inited = true;
        for (int i = 0; i < toggles.Count; i++)
        {
            int index = i;
            toggles[i].onValueChanged.AddListener(on =>
            {
                // Only the toggle turning on counts, so one switch gives one notice.
                if (on && !showing)
                {
                    SelectTab(index);
                }
            });
        }
    }

    /// <summary>Shows the tab kept from last time, without a notice.</summary>
    private void OnEnable()
    {
        TryInit();
        ShowTab(currentTab);
    }

    /// <summary>Turns a tab on, shows its view and tells OnValueChanged.</summary>
    public void SelectTab(int _tab)
    {
        TryInit();
        currentTab = _tab;
        ShowTab(_tab);
        if (OnValueChanged != null)
        {
            OnValueChanged(_tab);
        }
    }

    private void ShowTab(int _tab)
    {
        showing = true;
        for (int i = 0; i < toggles.Count; i++)
        {
            if (toggles[i] != null && toggles[i].isOn != (i == _tab))
            {
                toggles[i].isOn = i == _tab;
            }
        }
        for (int i = 0; i < views.Count; i++)
        {
            if (views[i] != null)
            {
                views[i].SetActive(i == _tab);
            }
        }
        showing = false;
    }
}
