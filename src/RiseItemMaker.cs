/*
 * Plays rising item pop-ups, one per queued item id and amount. SetItem or SetItems fill the
 * queue, Rise starts a coroutine that shows each entry 0.1 seconds apart, and RiseItem takes a
 * free object from the UIItemAlloter, sets its icon and "+amount" text and restarts its DOTween
 * animations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using XLua;

[Hotfix]
public class RiseItemMaker : MonoBehaviour
{
    public UIItemAlloter itemAlloter;
    [HideInInspector]
    List<KeyValuePair<string, int>> items = new List<KeyValuePair<string, int>>();

    /// <summary>
    /// Inspector test that queues ten copies of one item and plays them.
    /// </summary>
    [ContextMenu("RiseTen")]
    private void Test_ThrowTen()
    {
        items.Clear();
        for (int i = 0; i < 10; ++i)
        {
            items.Add(new KeyValuePair<string, int>("dj004", 10));
        }
        StartCoroutine(DoRise());
    }

    [ContextMenu("RiseOne")]
    private void Test_ThrowOne()
    {
        RiseItem("dj004", 10);
    }

    IEnumerator DoRise()
    {
        for (int i = 0; i < items.Count; ++i)
        {
            RiseItem(items[i].Key, items[i].Value);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Entries are queued in the dictionary's enumeration order.
    /// </summary>
    public void SetItems(Dictionary<string, int> itemDict)
    {
        items.Clear();
        foreach (var kp in itemDict)
        {
            items.Add(new KeyValuePair<string, int>(kp.Key, kp.Value));
        }
    }

    /// <summary>
    /// The caller's list is kept, not copied, so later changes to it alter the queue; a null
    /// argument leaves the queue empty.
    /// </summary>
    public void SetItems(List<KeyValuePair<string, int>> _items)
    {
        items.Clear();
        if (_items != null)
        {
            items = _items;
        }
    }

    public void SetItem(string itemId, int number)
    {
        items.Clear();
        items.Add(new KeyValuePair<string, int>(itemId, number));
    }

    public void Rise()
    {
        StartCoroutine(DoRise());
    }

    /// <summary>
    /// When the alloter has no free object the item is skipped without notice. Restarting every
    /// DOTweenAnimation under the object replays the effect on a reused one.
    /// </summary>
    public void RiseItem(string itemid, int number)
    {
        GameObject item = itemAlloter.FindAvailableItem();
        if (item != null)
        {
            item.gameObject.SetActive(true);
            Image img = item.GetComponentInChildren<Image>();
            Text num = item.GetComponentInChildren<Text>();
            class_Config_ItemEntry_hx itemCfg = ConfigManager.Inst.FindItem(itemid);
            img.sprite = img.sprite = CommonFunctions.GetItemIcon(itemid);
            num.text = string.Format("+{0}", number);
            DOTweenAnimation[] anis = item.GetComponentsInChildren<DOTweenAnimation>();
            for (int i = 0; i < anis.Length; ++i)
            {
                anis[i].DORestart();
            }
        }
    }
}
