/*
 * Rebuilds the shop list with one item per weapon in the current event's template, each showing a
 * count of 1.
 */
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class XGSRWeapon_ShopViewVC : MonoBehaviour
{
    public UIItemAlloter alloter;

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        class_Config_XGSR_Main_hx.class_Entry_hx cfg =
            ConfigManager.Inst.config_xgsr_main.Find(RecordManager.Inst.currentXGSREvent.event_template_id);
        alloter.ResetAllItems();
        // Items follow the order of weaponCfgs.
        foreach (var weaponCfg in cfg.weaponCfgs)
        {
            XGSRWeapon_ShopItemVC item = alloter.MakeNewItemAndGetComponent<XGSRWeapon_ShopItemVC>();
            item.SetData(weaponCfg.xgsr_weapon_id, 1);
        }
    }
}
