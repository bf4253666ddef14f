using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The jail's row of prisoners: one item a prisoner, named after it, the current one switched on.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class JailNavController : MonoBehaviour
{
    public UIItemAlloter alloter;

    /// <summary>Makes one item for each prisoner id of the list, in its order.</summary>
    public void InitPrisonerList(List<string> prisoners)
    {
        alloter.ResetAllItems();
        foreach (string id in prisoners)
        {
            GameObject item = alloter.MakeNewItem();
            class_Config_PrisonerTable_hx.Entry cfg = ConfigManager.Inst.FindPrisoner(id);
            item.GetComponent<Text>().text = cfg != null ? cfg.name : id;
        }
    }

    /// <summary>Switches on the item at the index and off the others; -1 switches all off.</summary>
    public void SetCurrent(int index)
    {
        List<GameObject> items = alloter.GetAvailableItems();
        for (int i = 0; i < items.Count; i++)
        {
            items[i].GetComponent<Toggle>().isOn = i == index;
        }
    }
}
