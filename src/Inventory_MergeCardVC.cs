/*
 * A merge-list card that, on each change, shows a notice when its item's config reports merging as
 * enabled; its merge button opens the inventory's shared merge detail panel for this item.
 */
using UnityEngine;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Inventory_MergeCardVC : ItemVC
{
    M4u.M4uProperty<bool> showNotice = new M4u.M4uProperty<bool>();
    public bool ShowNotice { get => showNotice.Value; set => showNotice.Value = value; }

    public override void OnChange()
    {
        base.OnChange();

        ShowNotice = Item.itemConfig.IsMergeEnable();
    }

    public void OnClick_Merge()
    {
        // The panel is activated before SetData, so the data is applied to an already active
        // object.
        CommonObjects.Inst.inventory.Component.mergeDetail.gameObject.SetActive(true);
        CommonObjects.Inst.inventory.Component.mergeDetail.SetData(itemId, 1);
    }

}
