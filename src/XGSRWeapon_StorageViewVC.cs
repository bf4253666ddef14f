/*
 * Rebuilds the owned-weapon list from the bag counts. It maps each slot to a weapon id through the
 * template's weaponIds.
 */
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class XGSRWeapon_StorageViewVC : MonoBehaviour
{
    public UIItemAlloter alloter;

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        int[] weapons = RecordManager.Inst.currentXGSRPersonalData.weapon_bag;
        class_Config_XGSR_Main_hx.class_Entry_hx cfg =
            ConfigManager.Inst.config_xgsr_main.Find(RecordManager.Inst.currentXGSREvent.event_template_id);
        alloter.ResetAllItems();
        // Slot i in weapon_bag pairs with weaponIds[i]. Empty slots are skipped, so bag [3,0,1]
        // gives two items with counts 3 and 1.
        for (int i = 0; i < weapons.Length; i++)
        {
            if (weapons[i] > 0)
            {
                XGSRWeapon_ShopItemVC item = alloter.MakeNewItemAndGetComponent<XGSRWeapon_ShopItemVC>();
                item.SetData(cfg.weaponIds[i], weapons[i]);
            }
        }
    }
}
