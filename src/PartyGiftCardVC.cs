/*
 * One gift card, filled by SetData from a banquet-list entry together with a callback. The card
 * keeps both so that OnClick can hand the entry's id back to whoever filled it.
 */
using System;
using M4u;
using UnityEngine;
using XLua;

/// <summary>
/// One gift of the banquet gift list: its name, the points it earns and its cost (gold, or one
/// item); pressing it reports the gift's id.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class PartyGiftCardVC : M4uContextMonoBehaviour
{
    private M4uProperty<string> giftName = new M4uProperty<string>();
    public string GiftName { get { return giftName.Value; } set { giftName.Value = value; } }

    private M4uProperty<int> score = new M4uProperty<int>();
    public int Score { get { return score.Value; } set { score.Value = value; } }

    private M4uProperty<string> costName = new M4uProperty<string>();
    public string CostName { get { return costName.Value; } set { costName.Value = value; } }

    private M4uProperty<int> costNum = new M4uProperty<int>();
    public int CostNum { get { return costNum.Value; } set { costNum.Value = value; } }

    private M4uProperty<Sprite> icon = new M4uProperty<Sprite>();
    public Sprite Icon { get { return icon.Value; } set { icon.Value = value; } }

    private class_Config_BanquetList_hx.class_Entry_hx cfg;
    /// <summary>
    /// Set in SetData alongside cfg; the card does nothing with the id itself.
    /// </summary>
    private Action<string> callback;

    public void SetData(class_Config_BanquetList_hx.class_Entry_hx _cfg, Action<string> _callback)
    {
        cfg = _cfg;
        callback = _callback;
        GiftName = cfg.name;
        Score = cfg.score;
        CostNum = cfg.costNum;
        // Any costType other than Gold is treated as an item cost. cfg.cost is the item id used to
        // look up its name, and costNum is the amount.
        CostName = cfg.costType == class_Config_BanquetList_hx.class_Entry_hx.CostType.Gold
            ? CommonFunctions.GetResName(ResourceType.gold)
            : ConfigManager.Inst.FindItem(cfg.cost).name;
        Icon = cfg.IconTexture;
    }

    public void OnClick()
    {
        callback(cfg.id);
    }
}
