/*
 * Builds the merge list once at Start, with one card per configured item that names a material,
 * each shown with a need of 1.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Inventory_MergeVC : MonoBehaviour
{
    public UIItemAlloter alloter;

    void Start()
    {
        InitInventoryList();
    }

    void InitInventoryList()
    {
        foreach (var pair in ConfigManager.Inst.config_ItemDict)
        {
            // An empty materialItemId marks an item that cannot be merged, so it gets no card.
            if (pair.Value.materialItemId != string.Empty)
            {
                var kindItem = alloter.MakeNewItem();

                var card = kindItem.GetComponent<Inventory_MergeCardVC>();

                card.SetData(pair.Value.id, 1);
            }
        }
    }
}
