/*
 * Shows the rewards from using several role items at once, one card per hero or per wife. Each
 * SetDataForPropsRet overload turns a server result keyed by role id into a list of ItemDef or
 * ItemDef_Wife. It then hands that list, with a subtitle naming the use count and the item, to
 * SetDataForHeroes or SetDataForWives. Those methods reset the alloter and fill one card per
 * entry.
 */
using M4u;
using UnityEngine;
using System.Collections.Generic;
using XLua;

///多个角色道具转换后获得的奖励显示
[Hotfix]
public class MultiRoleRewardVC : M4uContextMonoBehaviour {
    public UIItemAlloter alloter;
    public M4uProperty<string> subTitle = new M4uProperty<string>();

    public string SubTitle {
        get { return subTitle.Value; }
        set { subTitle.Value = value; }
    }

    /// <summary>
    /// One hero card: the hero, the single property shown and its gain.
    /// </summary>
    [Hotfix]
    public class ItemDef {
        public string heroId;
        public HeroPropertyType propType;
        public int rewardNumber;
        public bool isMiracle = false;
    }
    [Hotfix]
    public class ItemDef_Wife {
        public string wifeId;
        public int intimacy;
        public int attraction;
    }

    /// <summary>
    /// Writes the type and gain into itemDef only when the gain is positive; a zero or negative
    /// gain leaves it untouched and returns false.
    /// </summary>
    bool TryGetPropsAdd (PropsUseHandler.RetBody_HeroAdd add, ref ItemDef itemDef, HeroPropertyType propType) {
        int num = add.GetPropAdd (propType);
        if (num > 0) {
            itemDef.propType = propType;
            itemDef.rewardNumber = num;
            return true;
        } else {
            return false;
        }
    }

    ///推送后获得的英雄属性奖励
    public void SetDataForPropsRet (string itemId, int useNumber, PropsUseHandler.RetBody_Hero heroPropsRet) {
        class_Config_ItemEntry_hx itemEntry = ConfigManager.Inst.FindItem (itemId);
        // The subtitle states the use count and item name, so 3 uses of an item gives a count of 3
        // in the text.
        string sub = string.Format ("共使用{0}个{1}", useNumber, itemEntry.name);
        List<ItemDef> itemList = new List<ItemDef> ();
        foreach (var add in heroPropsRet.add) {
            ItemDef itemDef = new ItemDef ();
            itemDef.heroId = add.Key;
            itemDef.isMiracle = false;
            // Only the first property type with a positive gain, in Enum.GetValues order, is kept;
            // a hero with no positive gain still gets a card with the default type and 0.
            foreach (var item in System.Enum.GetValues (typeof (HeroPropertyType))) {
                HeroPropertyType prop = (HeroPropertyType) item;
                if (TryGetPropsAdd (add.Value, ref itemDef, prop)) {
                    break;
                }
            }
            itemList.Add (itemDef);
        }
        SetDataForHeroes (sub, itemList);
    }
    ///list 是一个列表对象，每一个item表示一个单元
    public void SetDataForHeroes (string subTitle, List<ItemDef> heroList) {
        SubTitle = subTitle;
        alloter.ResetAllItems ();
        for (int i = 0; i < heroList.Count; ++i) {
            //-创建item
            GameObject item = alloter.FindAvailableItem ();
            if (item != null) {
                item.SetActive (true);
                MultiRoleReward_CardVC card = item.GetComponent<MultiRoleReward_CardVC> ();
                if (card != null) {
                    card.SetDataForHero (heroList[i].heroId, heroList[i].propType, heroList[i].rewardNumber, heroList[i].isMiracle);
                }
            }
        }
    }

    ///推送后获得的美人属性奖励
    public void SetDataForPropsRet (string itemId, int useNumber, PropsUseHandler.RetBody_RandomWife randomWifeRet) {
        class_Config_ItemEntry_hx itemEntry = ConfigManager.Inst.FindItem (itemId);
        string sub = string.Format ("共使用{0}个{1}", useNumber, itemEntry.name);
        List<ItemDef_Wife> list = new List<ItemDef_Wife> ();
        foreach (var item in randomWifeRet.add) {
            ItemDef_Wife wife = new ItemDef_Wife ();
            wife.wifeId = item.Key;
            wife.intimacy = item.Value.intimacy;
            wife.attraction = item.Value.attraction;
            list.Add (wife);
        }
        SetDataForWives (sub, list);
    }
    ///list 是一个列表对象，每一个item表示一个单元
    public void SetDataForWives (string subTitle, List<ItemDef_Wife> wifeList) {
        SubTitle = subTitle;
        alloter.ResetAllItems ();
        for (int i = 0; i < wifeList.Count; ++i) {
            //-创建item
            GameObject item = alloter.FindAvailableItem ();
            if (item != null) {
                item.SetActive (true);
                MultiRoleReward_CardVC card = item.GetComponent<MultiRoleReward_CardVC> ();
                if (card != null) {
                    card.SetDataForWife (wifeList[i].wifeId, wifeList[i].intimacy, wifeList[i].attraction);
                }
            }
        }
    }
}
