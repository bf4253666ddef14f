using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of list items made from itemPrefab under this object's transform. "Reset" hides every item
/// so it can be used again; "make new" takes the first hidden item, or copies the prefab when none is
/// hidden. Items keep their order, so after a reset the n-th item made is the n-th item of the pool.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UIItemAlloter : MonoBehaviour
{
    /// <summary>
    /// The template the items are copied from. When it sits under this object it is kept hidden and
    /// is never handed out as an item.
    /// </summary>
    public GameObject itemPrefab;

    private List<GameObject> items = new List<GameObject>();
    private bool inited = false;
    /// <summary>The template already taken out of the pool.</summary>
    private GameObject hiddenTemplate;

    private void Awake()
    {
        Prepare();
    }

    /// <summary>
    /// Runs before every use: without a template, takes the children already placed under this
    /// object as pool items (once), so items laid out in the scene are used; with one, the items
    /// are its copies and the other children (the rest of a screen that holds the alloter) stay
    /// out; keeps the template out of the pool, hidden when it sits under this object; and forgets
    /// items destroyed elsewhere.
    /// </summary>
    private void Prepare()
    {
        if (!inited)
        {
            inited = true;
            for (int i = 0; itemPrefab == null && i < transform.childCount; i++)
            {
                items.Add(transform.GetChild(i).gameObject);
            }
        }

        items.RemoveAll(item => item == null);

        if (itemPrefab != null && itemPrefab != hiddenTemplate)
        {
            items.Remove(itemPrefab);
            if (itemPrefab.transform.IsChildOf(transform))
            {
                itemPrefab.SetActive(false);
            }
            hiddenTemplate = itemPrefab;
        }
    }

    /// <summary>
    /// Hides every item; they are handed out again by MakeNewItem and FindAvailableItem.
    /// </summary>
    public void ResetAllItems()
    {
        Prepare();
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetActive(false);
        }
    }

    /// <summary>
    /// Gives back every item. With destroyItems the items are destroyed and the pool starts empty;
    /// otherwise they are only hidden, as ResetAllItems does.
    /// </summary>
    public void ReleaseAllItems(bool destroyItems)
    {
        Prepare();
        if (!destroyItems)
        {
            ResetAllItems();
            return;
        }

        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetActive(false);
            Destroy(items[i]);
        }
        items.Clear();
    }

    /// <summary>
    /// Returns the first hidden item, or a new copy of the prefab (hidden when the template is
    /// hidden). The caller shows it. Null only when no item is hidden and there is no prefab.
    /// </summary>
    public GameObject FindAvailableItem()
    {
        Prepare();
        for (int i = 0; i < items.Count; i++)
        {
            if (!items[i].activeSelf)
            {
                return items[i];
            }
        }

        if (itemPrefab == null)
        {
            return null;
        }

        GameObject item = Instantiate(itemPrefab, transform);
        // Each copy gets its own name so that it can be told apart from the others under the same
        // parent.
        item.name = string.Format("{0}_{1}", itemPrefab.name, items.Count);
        items.Add(item);
        return item;
    }

    /// <summary>
    /// Returns a shown item: a hidden one reused, or a new copy of the prefab.
    /// </summary>
    public GameObject MakeNewItem()
    {
        GameObject item = FindAvailableItem();
        if (item != null)
        {
            item.SetActive(true);
        }
        return item;
    }

    /// <summary>
    /// MakeNewItem, then the item's component of type T.
    /// </summary>
    public T MakeNewItemAndGetComponent<T>() where T : Component
    {
        GameObject item = MakeNewItem();
        if (item == null)
        {
            return null;
        }
        return item.GetComponent<T>();
    }

    /// <summary>
    /// The items in use (shown), in pool order.
    /// </summary>
    public List<GameObject> GetAvailableItems()
    {
        Prepare();
        List<GameObject> result = new List<GameObject>();
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].activeSelf)
            {
                result.Add(items[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// Destroys the hidden items, which are left over from a longer earlier list.
    /// </summary>
    public void ClearInValidItems()
    {
        Prepare();
        for (int i = items.Count - 1; i >= 0; i--)
        {
            if (!items[i].activeSelf)
            {
                Destroy(items[i]);
                items.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Rebuilds this pool as the blank cells that pad another pool's grid of rowSize columns: a short
    /// list is padded to one full row, a longer one to the end of its last row. For example, with
    /// rowSize 8, 3 items get 5 blanks and 10 items get 6.
    /// </summary>
    public void MakeEmptyCellForAnotherAlloter(UIItemAlloter other, int rowSize)
    {
        ResetAllItems();
        if (rowSize <= 0)
        {
            return;
        }

        int used = other.GetAvailableItems().Count;
        int append;
        if (used < rowSize)
        {
            append = rowSize - used;
        }
        else
        {
            append = (rowSize - used % rowSize) % rowSize;
        }

        for (int i = 0; i < append; i++)
        {
            MakeNewItem();
        }
    }
}
