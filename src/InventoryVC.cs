using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inventory (state Inventory): the items held, the items merged from their materials (the
/// merge view's cards open mergeDetail) and the skins of the king table. A held item that raises
/// random heroes or wives is used here and its reply shown in multiRoleReward; the head-change item
/// opens the head picker, an item that raises one hero's attribute the hero picker; any other item
/// shows its detail.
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
        else if (cfg.mk_type > 0)
        {
            // The hero picker lists the heroes with the attribute the item raises; the hero chosen
            // gets one item, and the gains of the reply rise on its card.
            HeroListVC picker = CommonObjects.Inst.heroList.Component;
            picker.gameObject.SetActive(true);
            HeroListCardVC.HeroPropItem[] props = { new HeroListCardVC.HeroPropItem(cfg.heroPropName, cfg.heroPropPath) };
            picker.SetDataWithItemId(itemId, cfg.describe, props, heroId =>
            {
                PropsUseHandler handler = new PropsUseHandler(itemId, 1, (success, ret) =>
                {
                    if (!success)
                    {
                        return;
                    }
                    RefreshItems();
                    PropsUseHandler.RetBody_HeroAdd add;
                    if (((PropsUseHandler.RetBody_Hero)ret).add.TryGetValue(heroId, out add))
                    {
                        Dictionary<HeroPropertyType, int> reward = new Dictionary<HeroPropertyType, int>();
                        foreach (HeroPropertyType type in System.Enum.GetValues(typeof(HeroPropertyType)))
                        {
                            if (add.GetPropAdd(type) > 0)
                            {
                                reward.Add(type, add.GetPropAdd(type));
                            }
                        }
                        picker.RisePropReward(heroId, reward);
                    }
                }, heroId);
                handler.func_Send_hx();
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
