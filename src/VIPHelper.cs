/// <summary>
/// VIP helpers shared by the welfare and recharge screens.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public static class VIPHelper
{
    /// <summary>
    /// The highest VIP level the player may look at: the next level above the player's own, not
    /// beyond the highest level of the VIP table.
    /// </summary>
    public static int GetMaxVisibleLevel()
    {
        int maxLevel = 0;
        class_Config_VipList_hx.class_Entry_hx[] array = ConfigManager.Inst.config_VipList.array;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].lv > maxLevel)
            {
                maxLevel = array[i].lv;
            }
        }

        int next = RecordManager.rec != null ? RecordManager.rec.vipLevel + 1 : 0;
        return next < maxLevel ? next : maxLevel;
    }
}
