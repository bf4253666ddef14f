/*
 * Works out whether the player can be promoted, for a promote button. The first OnEnable creates a
 * PlayerVM and subscribes Refresh to record changes; each enable and each change then recomputes
 * IsLevelUpEnable.
 */
using UnityEngine;
using M4u;
using XLua;

[Hotfix]
public class TopPlayerInfoVC : M4uContextMonoBehaviour
{
    bool inited = false;
    private PlayerVM Player { get; set; }

    // For promote button
    private M4uProperty<bool> isLevelUpEnable = new M4uProperty<bool>();

    public bool IsLevelUpEnable
    {
        get
        {
            return isLevelUpEnable.Value;
        }
        set
        {
            isLevelUpEnable.Value = value;
        }
    }

    private void TryInit()
    {
        // The flag keeps repeated enables from subscribing again or making another PlayerVM.
        if (!inited)
        {
            inited = true;
            Player = new PlayerVM();
            RecordManager.Inst.onRecordChange += Refresh;
        }
    }

    void OnDestroy()
    {
        RecordManager.Inst.onRecordChange -= Refresh;
    }

    void OnEnable()
    {
        TryInit();
        Refresh();
    }

    private void Refresh()
    {
        bool isPromotable = false;
        // 检查玩家是不是符合晋升条件，相当于判断升级按钮是否可见
        int playerLevel = RecordManager.Inst.playerRecord.guanzhiLevel;
        int maxGuanzhiLv = ConfigManager.Inst.config_PlayerLevelTable.maxPlayerLevel;

        // True only below the top level and when guanzhiExp reaches the current level's next_exp;
        // a missing level entry leaves it false.
        if (playerLevel < maxGuanzhiLv)
        {
            class_Config_PlayerLevelEntry_hx currentPlayerLevelCfg = ConfigManager.Inst.FindPlayerLevel(playerLevel);
            if (currentPlayerLevelCfg != null)
            {
                isPromotable = RecordManager.rec.guanzhiExp >= currentPlayerLevelCfg.next_exp;
            }
        }
        IsLevelUpEnable = isPromotable;
    }
}
