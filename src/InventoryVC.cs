using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inventory (state Inventory): the items held, the items merged from their materials (the
/// merge view's cards open mergeDetail) and the skins of the king table. A held item that raises
/// random heroes or wives is used here and its reply shown in multiRoleReward; the head-change item
/// opens the head picker; any other item shows its detail.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class InventoryVC : MonoBehaviour
{
    public ItemListVC itemList;
    public UIItemAlloter skinAlloter;
    public Inventory_MergeDetailVC mergeDetail;
    public MultiRoleRewardVC multiRoleReward;

    void OnEnable()
    {
        mergeDetail.gameObject.SetActive(false);
        multiRoleReward.gameObject.SetActive(false);
        itemList.del = OnClick_Item;
        RefreshItems();

        skinAlloter.ResetAllItems();
        foreach (var king in ConfigManager.Inst.config_KingTable.array)
        {
            if (!string.IsNullOrEmpty(king.item))
            {
                skinAlloter.MakeNewItem().GetComponent<Inventory_SkinItemVC>().SetData(king.item, 0);
            }
        }
    }

    void RefreshItems()
    {
        List<string> held = new List<string>();
        foreach (var pair in RecordManager.rec.propsMap)
        {
            if (pair.Value > 0 && ConfigManager.Inst.FindItem(pair.Key) != null)
            {
                held.Add(pair.Key);
            }
        }
        itemList.SetData(held);
    }

    void OnClick_Item(GameObject cell)
    {
        ItemVC item = cell.GetComponent<ItemVC>();
        string itemId = item.itemId;
        class_Config_ItemEntry_hx cfg = item.Item.itemConfig;
        if (cfg.itemType == ItemType.ChangeIcon)
        {
            // The head picker uses the item when another head is chosen, then comes back here.
            CreatePlayerVC picker = CommonObjects.Inst.createPlayer.Component;
            picker.Style = CreatePlayerVC.EStyle.ChangeIcon;
            picker.itemId = itemId;
            GameStateManager.Inst.ToState(GameStateEnum.CreatePlayer);
        }
        else if (cfg.isRandomHeroItem || cfg.isRandomWifeItem)
        {
            UseItemMultipleVC.Show(itemId, item.Item.InventoryNumber, (yes, useNumber) =>
            {
                if (yes)
                {
                    Use(itemId, useNumber);
                }
            });
        }
        else
        {
            item.OnClick_Detail();
        }
    }

    void Use(string itemId, int useNumber)
    {
        PropsUseHandler handler = new PropsUseHandler(itemId, useNumber, (success, ret) =>
        {
            if (!success)
            {
                return;
            }
            RefreshItems();
            if (ret is PropsUseHandler.RetBody_Hero)
            {
                multiRoleReward.SetDataForPropsRet(itemId, useNumber, (PropsUseHandler.RetBody_Hero)ret);
            }
            else
            {
                multiRoleReward.SetDataForPropsRet(itemId, useNumber, (PropsUseHandler.RetBody_RandomWife)ret);
            }
            multiRoleReward.gameObject.SetActive(true);
        }, string.Empty);
        handler.func_Send_hx();
    }
}
