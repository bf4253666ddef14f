/*
 * Fills a grid of item cells from a list of ids. It reuses hidden cells under the template's
 * parent and clones the hidden template when none is free. SetData sorts the ids, hides every cell
 * and activates one cell per id. It then adds blank cells so the grid has at least 25 cells and a
 * multiple of 5. Cell clicks are passed on to del.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 普通物品列表界面
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ItemListVC : M4u.M4uContextMonoBehaviour
{
    public delegate void ItemListVCDelegate(GameObject gameObject);

    /// <summary>
    /// 物品预设体
    /// </summary>
    public GameObject itemCellPrefab;

    /// <summary>
    /// 物品列表格子的父元素
    /// </summary>
    private Transform itemCellParent;

    /// <summary>
    /// 是否已经初始化
    /// </summary>
    private bool inited = false;

    public ItemListVCDelegate del;

    /// <summary>
    /// Hides the template so it never shows as a cell and records its parent as the container; this
    /// runs once.
    /// </summary>
    private void TryInit()
    {
        if (!inited)
        {
            inited = true;
            itemCellPrefab.SetActive(false);
            itemCellParent = itemCellPrefab.transform.parent;
        }
    }

    private void Awake()
    {
        TryInit();
    }

    /// <summary>
    /// 设置物品列表
    /// </summary>
    /// <param name="items"></param>
    public void SetData(List<string> items)
    {
        TryInit();
        // Sorts the caller's list in place.
        items.Sort();
        // Every cell is hidden first, so FindAvailableCell hands the cells out again from the
        // start.
        ResetAllCells();

        for (int i = 0; i < items.Count; i++)
        {
            GameObject obj = FindAvailableCell();

            if (obj != null)
            {
                ItemVC comp = obj.GetComponent<ItemVC>();
                if (comp != null)
                {
                    obj.gameObject.SetActive(true);
                    comp.SetData(items[i], 1);
                    comp.del = OnClick_Item;
                    // The sibling index follows the sorted order.
                    obj.transform.SetSiblingIndex(i);
                }
            }
        }

        // Padding: fewer than 25 ids are filled up to 25, and an empty list gives 25 blanks.
        // Otherwise the count is rounded up to a multiple of 5; for example 27 ids give 27 % 5 =
        // 2, so 3 blanks make 30.
        int append = 0;

        if (items.Count < 25)
        {
            append = 25 - items.Count;
        }
        else
        {
            int rest = items.Count % 5;
            if (rest != 0)
            {
                append = 5 - rest;
            }
        }

        for (int i = 0; i < append; i++)
        {
            GameObject obj = FindAvailableCell();
            if (obj != null)
            {
                ItemVC comp = obj.GetComponent<ItemVC>();
                obj.gameObject.SetActive(true);
                comp.SetData(string.Empty, 0);
                obj.transform.SetSiblingIndex(i + items.Count);
            }
        }
    }

    /// <summary>
    /// 重置所有格子
    /// </summary>
    private void ResetAllCells()
    {
        int count = itemCellParent.transform.childCount;

        for (int i = 0; i < count; i++)
        {
            Transform trans = itemCellParent.GetChild(i);
            trans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 查找可用的格子
    /// </summary>
    /// <returns></returns>
    private GameObject FindAvailableCell()
    {
        // Returns the first hidden child that is not the template; since callers activate each
        // cell they take, successive calls return different cells. A clone of the inactive
        // template starts inactive until the caller activates it.
        int count = itemCellParent.transform.childCount;

        for (int i = 0; i < count; i++)
        {
            Transform trans = itemCellParent.GetChild(i);
            if (trans.gameObject != itemCellPrefab && !trans.gameObject.activeSelf)
            {
                return trans.gameObject;
            }
        }

        // 创建一个新格子
        GameObject obj = Instantiate(itemCellPrefab, itemCellParent);
        return obj;
    }

    private void OnClick_Item(GameObject obj)
    {
        if (del != null)
        {
            del(obj);
        }
    }
}
