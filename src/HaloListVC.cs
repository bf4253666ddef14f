/*
 * Lists the auras of the hero named by heroId: OnChange clears the allotter and makes one HaloVC
 * per auraMap entry, passing it the hero and aura ids.
 */
using System.Collections.Generic;
using M4u;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class HaloListVC : M4uContextMonoBehaviour {
    public UIItemAlloter alloter;
    public string heroId;
    private bool inited;
    private void TryInit() {
        if (!inited) {
            inited = true;
        }
    }
    private void Awake() {
        TryInit();
    }

    public void SetData(
        string _heroId
    ) {
        this.heroId = _heroId;
        OnChange();
    }

    public void OnChange() {
        TryInit();
        class_Record_Hero_hx hero = RecordManager.Inst.func_FindHeroRecord_hx(heroId);
        if (hero == null) {
            // A missing hero returns before the reset, so earlier items stay in place.
            return;
        }
        alloter.ResetAllItems();
        foreach (KeyValuePair<string, RecordHeroAura> kv in hero.auraMap) {
            GameObject go = alloter.MakeNewItem();
            if (go != null) {
                HaloVC vc = go.GetComponent<HaloVC>();
                if (vc != null) {
                    vc.SetData(heroId, kv.Key);
                }
            }
        }
    }
}
