/*
 * Grays out a skin item when the player's clothes record does not contain its id, recomputed after
 * the base update on each change.
 */
using UnityEngine;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Inventory_SkinItemVC : ItemVC
{
    M4uProperty<bool> isGray = new M4uProperty<bool>();
    public bool IsGray { get => isGray.Value; set => isGray.Value = value; }

    public override void OnChange()
    {
        base.OnChange();
        IsGray = !RecordManager.rec.clothesMap.ContainsKey(itemId);
    }
}
