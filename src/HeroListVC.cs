/*
 * Lists every hero in the player's record as cards. SetData or SetDataWithItemId stores the header
 * strings, the property rows, the select callback and an optional sort, then Refresh rebuilds one
 * card per key of heroMap and gives each card those shared settings. While enabled, the view
 * listens to the record-change event so the list redraws whenever the record changes. In Item
 * mode, String1 is recomputed on each refresh from the item's config name and the owned count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using M4u;

[XLua.Hotfix]
public class HeroListVC : M4uContextMonoBehaviour
{
    #region 数据绑定

    /// <summary>
    /// Header text; in Item mode Refresh overwrites it.
    /// </summary>
    private M4uProperty<string> string1 = new M4uProperty<string>();

    private M4uProperty<string> string2 = new M4uProperty<string>();

    public string String1
    {
        get { return this.string1.Value; }
        set { this.string1.Value = value; }
    }

    public string String2
    {
        get { return this.string2.Value; }
        set { this.string2.Value = value; }
    }

    #endregion 数据绑定

    public UIItemAlloter alloter;

    private HeroListCardVC.SelectDelegate onSelectDel;

    /// <summary>
    /// Optional ordering of hero ids; when null, the keys keep the dictionary's enumeration order.
    /// </summary>
    private Comparison<string> comparison;

    private List<HeroListCardVC.HeroPropItem> propList = new List<HeroListCardVC.HeroPropItem>();

    /// <summary>
    /// Text shows String1 as given; Item rebuilds String1 from itemId on every refresh.
    /// </summary>
    private DescMode descMode = DescMode.Text;

    public enum DescMode
    {
        Text,
        Item
    }
    private string itemId;

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(string str1, string str2, HeroListCardVC.HeroPropItem[] props, HeroListCardVC.SelectDelegate _onSelect, Comparison<string> _comparison = null)
    {
        this.descMode = DescMode.Text;
        this.String1 = str1;
        this.String2 = str2;
        // The array is copied into a new list, so later edits to the caller's array do not reach
        // the cards; a null array throws here.
        this.propList = new List<HeroListCardVC.HeroPropItem>(props);
        this.onSelectDel = _onSelect;
        this.comparison = _comparison;

        this.OnChange();
    }

    /// <summary>
    /// 通过使用道具Id来配置索引界面
    /// </summary>
    public void SetDataWithItemId(string _itemId, string str2, HeroListCardVC.HeroPropItem[] props, HeroListCardVC.SelectDelegate _onSelect, Comparison<string> _comparison = null)
    {
        // String1 is not set here; Refresh fills it only when the item config is found.
        this.descMode = DescMode.Item;
        this.itemId = _itemId;
        this.String2 = str2;
        this.propList = new List<HeroListCardVC.HeroPropItem>(props);
        this.onSelectDel = _onSelect;
        this.comparison = _comparison;

        this.OnChange();
    }

    #region MonoBehaviour 相关
    private void OnEnable()
    {
        // Draws once right away, then subscribes; OnDisable removes the handler so a disabled list
        // is not redrawn.
        this.OnChange();
        RecordManager.Inst.onRecordChange += this.OnChange;
    }

    private void OnDisable()
    {
        RecordManager.Inst.onRecordChange -= this.OnChange;
    }

    #endregion MonoBehaviour 相关

    #region 响应数据变化
    /// <summary>
    /// 响应数据变化
    /// </summary>
    public void OnChange()
    {
        this.Refresh();
    }

    /// <summary>
    /// 更新显示
    /// </summary>
    private void Refresh()
    {
        if (RecordManager.Inst.playerRecord == null)
        {
            // With no record, nothing is redrawn and any existing cards stay as they were.
            return;
        }
        
        List<string> avList = new List<string>();
        avList = new List<string>(RecordManager.Inst.playerRecord.heroMap.Keys);
        // 排序
        if (this.comparison != null)
        {
            avList.Sort(this.comparison);
        }

        // All cards are reset, then one is taken per hero; if the allocator runs out, the
        // remaining heroes are not shown.
        this.alloter.ResetAllItems();
        for (int i = 0; i < avList.Count; i++)
        {
            GameObject detectedItem = this.alloter.FindAvailableItem();
            if (detectedItem != null)
            {
                detectedItem.SetActive(true);
                HeroListCardVC card = detectedItem.GetComponent<HeroListCardVC>();
                if (card != null)
                {
                    // Every card gets the same property list and callback; only the hero id
                    // differs.
                    card.SetData(avList[i], this.propList, this.onSelectDel);
                }
            }
        }

        // 道具换算
        if (this.descMode == DescMode.Item)
        {
            class_Config_ItemEntry_hx cfg = ConfigManager.Inst.FindItem(this.itemId);
            if (cfg != null)
            {
                int items = RecordManager.Inst.func_GetPropsNumber_hx(this.itemId);
                // e.g. config name "Scroll" with 3 owned gives "Scrollx3".
                this.String1 = string.Format("{0}x{1}", cfg.name, items); 
            }
        }
    }
    #endregion 响应数据变化

    #region 模拟数据

    /// <summary>
    /// 数据飘浮提示
    /// </summary>
    public void RisePropReward(string heroId, Dictionary<HeroPropertyType, int> reward)
    {
        // Only cards currently allocated are searched, and every card whose heroId matches gets
        // the reward.
        List<GameObject> heroCards = this.alloter.GetAvailableItems();
        for (int i = 0; i < heroCards.Count; i++)
        {
            HeroListCardVC heroCardVC = heroCards[i].GetComponent<HeroListCardVC> ();
            if (heroCardVC != null && heroCardVC.heroId == heroId)
            {
                heroCardVC.RisePropReward(reward);
            }
        }
    }

    #endregion 模拟数据
}
