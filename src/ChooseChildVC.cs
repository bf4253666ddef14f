/*
 * Lists the player's children who can answer a given marriage request and lets the player flip
 * their sort order. SetData stores the request key and the requesting child's record. MakeList
 * filters the player's children against that record. RefreshAndSortList then sorts the ids and
 * builds one ChooseChildCardVC per id, passing the key on. OnClick_ChangeSort only re-sorts the
 * list it already has.
 */
using System;
using System.Collections.Generic;
using M4u;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class ChooseChildVC : M4uContextMonoBehaviour
{
    public UIItemAlloter cardAlloter;

    private bool inited = false;
    private class_Record_OthersChild_hx rec;
    private string key = string.Empty;

    public PlayerVM Player { get; set; }
    private M4uProperty<bool> ascSort = new M4uProperty<bool>();
    public bool AscSort
    {
        get
        {
            return ascSort.Value;
        }
        set
        {
            ascSort.Value = value;
        }
    }

    private List<string> childrenList = new List<string>();

    private void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Player = new PlayerVM();

            // Ascending order is the default for each newly initialised window.
            AscSort = true;
        }
    }

    private void OnEnable()
    {
        TryInit();
    }

    public void SetData(string _key, class_Record_OthersChild_hx _rec)
    {
        TryInit();
        key = _key;
        rec = _rec;

        MakeList();
        RefreshAndSortList();
    }

    public void MakeList()
    {
        TryInit();
        childrenList.Clear();
        // A child qualifies only if its sexType differs from the requester's, its IDC is the same
        // and it is still ChildMode.Single; rec must already be set, so this runs after SetData
        // assigns it.
        foreach (var pair in RecordManager.rec.chidrenMap)
        {
            if (pair.Value.sexType != rec.sexType && pair.Value.IDC == rec.idc && pair.Value.childMode == ChildMode.Single)
            {
                childrenList.Add(pair.Key);
            }
        }
    }
    /// <summary>
    /// Orders ids by the child's property value, lowest first when AscSort is true; for properties
    /// 300, 100, 200 the ascending order is 100, 200, 300 and the descending order is 300, 200,
    /// 100. An id with no child record compares equal to everything.
    /// </summary>
    private int CompareChild_Asc(string a, string b)
    {
        var aChild = RecordManager.Inst.func_FindChild_hx(a);
        var bChild = RecordManager.Inst.func_FindChild_hx(b);
        if (aChild == null || bChild == null)
        {
            return 0;
        }
        if (aChild.property > bChild.property)
        {
            return AscSort ? 1 : -1;
        }
        else if (aChild.property < bChild.property)
        {
            return AscSort ? -1 : 1;
        }
        return 0;
    }
    public void RefreshAndSortList()
    {
        //刷新卡片
        cardAlloter.ResetAllItems();
        //排序
        childrenList.Sort(CompareChild_Asc);
        //生成展示
        for (int i = 0; i < childrenList.Count; i++)
        {
            var newCard = cardAlloter.MakeNewItem();
            var cardVC = newCard.GetComponent<ChooseChildCardVC>();
            cardVC.SetData(childrenList[i], key);
        }
    }

    public void OnClick_ChangeSort()
    {
        // Flips the direction and rebuilds the cards from the current list without filtering
        // again.
        AscSort = !AscSort;
        RefreshAndSortList();
    }
}
