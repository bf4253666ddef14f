using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rising reward notices: the queued entries float up one after another, each on an item taken from
/// itemAlloter, and are hidden again when the rise is over.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class RewardRiser : MonoBehaviour
{
    public UIItemAlloter itemAlloter;

    /// <summary>
    /// The entries waiting for the next Rise. Rise takes them all, so entries added while a rise is
    /// playing wait for the next one.
    /// </summary>
    [HideInInspector]
    public List<RiseItemDef> items = new List<RiseItemDef>();

    /// <summary>Seconds between two entries starting to rise.</summary>
    private const float RiseInterval = 0.1f;
    /// <summary>Seconds an item stays up after the last entry started.</summary>
    private const float ItemLifeTime = 1.5f;

    private int risingCount = 0;

    public void ClearItems()
    {
        items.Clear();
    }

    public void AddThing(ThingGroup _thing)
    {
        items.Add(new RiseItemDef(_thing));
    }

    public void AddThing(string _name, long _number)
    {
        items.Add(new RiseItemDef(_name, _number));
    }

    public void AddThings(List<ThingGroup> _things)
    {
        if (_things == null)
        {
            return;
        }
        for (int i = 0; i < _things.Count; i++)
        {
            AddThing(_things[i]);
        }
    }

    public void AddThings(Dictionary<string, int> _things)
    {
        if (_things == null)
        {
            return;
        }
        foreach (KeyValuePair<string, int> pair in _things)
        {
            AddThing(new ThingGroup(pair.Key, pair.Value));
        }
    }

    public void AddThings(Dictionary<string, long> _things)
    {
        if (_things == null)
        {
            return;
        }
        foreach (KeyValuePair<string, long> pair in _things)
        {
            AddThing(new ThingGroup(pair.Key, pair.Value));
        }
    }

    /// <summary>
    /// Starts rising every queued entry and empties the queue. Nothing rises while this object is
    /// inactive, since it cannot run the animation then.
    /// </summary>
    public void Rise()
    {
        List<RiseItemDef> toRise = new List<RiseItemDef>(items);
        items.Clear();
        if (toRise.Count == 0 || !gameObject.activeInHierarchy)
        {
            return;
        }
        StartCoroutine(DoRise(toRise));
    }

    /// <summary>True while no rise is playing.</summary>
    public bool IsRiseEnded()
    {
        return risingCount == 0;
    }

    private IEnumerator DoRise(List<RiseItemDef> toRise)
    {
        risingCount++;
        List<GameObject> shown = new List<GameObject>();
        for (int i = 0; i < toRise.Count; i++)
        {
            GameObject go = RiseItem(toRise[i]);
            if (go != null)
            {
                shown.Add(go);
            }
            yield return new WaitForSeconds(RiseInterval);
        }

        yield return new WaitForSeconds(ItemLifeTime);
        for (int i = 0; i < shown.Count; i++)
        {
            if (shown[i] != null)
            {
                shown[i].SetActive(false);
            }
        }
        risingCount--;
    }

    /// <summary>
    /// Shows one entry on a free item: the icon for a reward thing (hidden for a named value) and
    /// the text. When the pool gives no item the entry is skipped.
    /// </summary>
    private GameObject RiseItem(RiseItemDef def)
    {
        GameObject go = itemAlloter.FindAvailableItem();
        if (go == null)
        {
            return null;
        }
        go.SetActive(true);

        Image img = go.GetComponentInChildren<Image>();
        if (img != null)
        {
            img.enabled = def.isThing;
            if (def.isThing)
            {
                img.sprite = CommonFunctions.GetItemIcon(def.thing.id);
            }
        }

        Text text = go.GetComponentInChildren<Text>();
        if (text != null)
        {
            text.text = def.MakeText();
        }

        DOTweenAnimation[] anis = go.GetComponentsInChildren<DOTweenAnimation>();
        for (int i = 0; i < anis.Length; ++i)
        {
            anis[i].DORestart();
        }
        return go;
    }

    private void OnDisable()
    {
        // Disabling stops the rise coroutines, so the items they would hide are hidden here.
        risingCount = 0;
        if (itemAlloter != null)
        {
            itemAlloter.ResetAllItems();
        }
    }
}
