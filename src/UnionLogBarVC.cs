/*
 * Shows a union's activity log as a bar holding the newest entry and a list with one numbered item
 * per log record, built through the alloter. TryInit lazily creates the bar's own view model. Both
 * OnEnable and SetData call it, so entry exists whichever runs first. Refresh reads the log from
 * RecordManager. ShowTip flips with the button and goes back to false on each enable.
 */
using XLua;
using System.Collections.Generic;
using M4u;
using UnityEngine;

[Hotfix(HotfixFlag.Stateless)]
public class UnionLogBarVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;
    public UnionLogEntryVM entry
    {
        get;
        set;
    }
    public GameObject logBar;
    M4uProperty<bool> showTip = new M4uProperty<bool>();
    /// <summary>
    /// Guards TryInit so entry is created only once and is not replaced under existing bindings.
    /// </summary>
    bool inited = false;

    public bool ShowTip
    {
        set
        {
            showTip.Value = value;
        }
        get
        {
            return showTip.Value;
        }
    }

    public void TryInit()
    {
        if(!inited)
        {
            inited = true;
            entry = new UnionLogEntryVM();
        }
    }

    void OnEnable()
    {
        TryInit();
        ShowTip = false;
    }

    public void Refresh()
    {
        SetData(RecordManager.Inst.unionLog);
    }

    public void SetData(List<class_Record_UnionLogEntry_hx> list)
    {
        TryInit();
        if(list.Count > 0)
        {
            // The bar shows the last element of the list, numbered 1. An empty list hides the bar
            // instead.
            entry.SetData(1, list[list.Count - 1]);
            logBar.SetActive(true);
        }
        else
        {
            logBar.SetActive(false);
        }
        alloter.ResetAllItems();
        for (int i = 0; i < list.Count; ++i)
        {
            GameObject go = alloter.MakeNewItem();
            M4uContextRoot root = go.GetComponent<M4uContextRoot>();
            UnionLogEntryVM entry = null;
            // Reused items keep their context, and only fresh ones get a new UnionLogEntryVM. An
            // item whose context is another type is left unfilled. This local entry is separate
            // from the bar's entry property.
            if (root.Context == null)
            {
                entry = new UnionLogEntryVM();
                root.Context = entry;
            }
            else
            {
                entry = root.Context as UnionLogEntryVM;
            }
            if (entry != null)
            {
                // Items are numbered from 1 in list order, so three records get ids 1, 2 and 3.
                entry.SetData(i + 1, list[i]);
            }
        }
    }

    public void OnClick_Button()
    {
        ShowTip = !ShowTip;
    }

}
