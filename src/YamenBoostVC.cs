using M4u;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One boost (临时属性加成) button of the yamen upgrade view: a row of the yamen boost table with
/// its cost, and whether it was bought. Only one boost can be bought per enemy, so the buttons
/// can be pressed only while none is bought.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenBoostVC : M4uContextMonoBehaviour
{
    public string boostId = string.Empty;
    public Button button;

    M4uProperty<Sprite> icon = new M4uProperty<Sprite>();
    M4uProperty<string> text = new M4uProperty<string>();
    M4uProperty<Sprite> costIcon = new M4uProperty<Sprite>();
    M4uProperty<int> cost = new M4uProperty<int>();
    M4uProperty<bool> isBought = new M4uProperty<bool>();

    public Sprite Icon
    {
        get { return icon.Value; }
        set { icon.Value = value; }
    }

    /// <summary>
    /// 属性加成描述
    /// </summary>
    public string Text
    {
        get { return text.Value; }
        set { text.Value = value; }
    }

    public Sprite CostIcon
    {
        get { return costIcon.Value; }
        set { costIcon.Value = value; }
    }

    public int Cost
    {
        get { return cost.Value; }
        set { cost.Value = value; }
    }

    public bool IsBought
    {
        get { return isBought.Value; }
        set { isBought.Value = value; }
    }

    /// <summary>
    /// Shows the boost of the given id. allZero: no boost of the store is bought yet, so this one
    /// can be bought; bought: this boost is the one bought (its store value is 1).
    /// </summary>
    public void SetData(string _boostId, bool allZero, bool bought)
    {
        boostId = _boostId;
        class_Config_YamenBoostTable_hx.Entry entry = ConfigManager.Inst.config_YamenBoostTable.Find(_boostId);
        if (entry != null)
        {
            Icon = entry.iconTexture;
            Text = entry.text;
            CostIcon = entry.costIconSprite;
            Cost = entry.cost;
        }
        IsBought = bought;
        button.interactable = allZero;
    }

    /// <summary>
    /// Buys this boost (module gain, the boost id as the key); the upgrade view then plays the
    /// boost's animation and shows the new values.
    /// </summary>
    public void OnClick()
    {
        YamenHandler handler = new YamenHandler(YamenHandler.Module.gain, string.Empty, string.Empty, boostId, string.Empty, (success, retBody) =>
        {
            if (success)
            {
                CommonObjects.Inst.yamen.Component.battle.upgrade.PlayUpgradeAnim(ConfigManager.Inst.config_YamenBoostTable.Find(boostId).type);
            }
        });
        handler.func_Send_hx();
    }
}
