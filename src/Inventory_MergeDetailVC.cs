/*
 * The merge detail panel: SetData shows the item and, when its config names a material, that
 * material with the amount it needs. OnClick_Merge checks the inventory against that amount, then
 * sends a props-use request flagged as a material merge, and on success plays a reward rise for
 * one of the item.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Inventory_MergeDetailVC : ItemVC
{
    public ItemVC material;

    public RewardRiser rewardRiser;

    

    public override void SetData(string _itemId, int _needNumber)
    {
        base.SetData(_itemId, _needNumber);

        // An item whose material id is empty leaves the material view holding whatever data it was
        // given last.
        if (Item.itemConfig.materialItemId != string.Empty)
        {
            material.SetData(Item.itemConfig.materialItemId, Item.itemConfig.materialItemNum);

        }
    }



    public void OnClick_Merge()
    {
        // For example, 2 in the inventory against a need of 3 shows the message and sends nothing.
        if (material.Item.InventoryNumber < material.NeedNumber)
        {
            MessageVC.Show("材料不足");
            return;
        }
        DoMerge();
    }

    void DoMerge()
    {
        PropsUseHandler handler = new PropsUseHandler(itemId, 1, (bool success, object ret) =>
        {
            if (success)
            {
                ShowReward();
            }
        } , string.Empty);
        handler.SetIsMaterial(true);
        handler.func_Send_hx();
    }

    void ShowReward()
    {
        // The riser is cleared first so only this merge's single reward rises.
        rewardRiser.ClearItems();
        rewardRiser.AddThing(new ThingGroup(itemId, 1));
        rewardRiser.Rise();
    }



}
