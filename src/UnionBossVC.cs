/*
 * Lists the union's bosses. On enable, unless the game is in the Hall state, it hides its three
 * sub-panels and requests bossInfo, then builds one row per boss sorted by config level. The rows
 * open the sub-panels. Quitting a battle hides the fight panel and requests the list again, so hp
 * and mode are current.
 */
using System.Collections.Generic;
using M4u;
using XLua;

[Hotfix]
public class UnionBossVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;

    public OpenUnionBossVC openBoss;
    public UnionBossFightVC bossFight;
    public UnionBossRankVC rank;

    void OnEnable()
    {
        // In the Hall state it returns before hiding panels or sending any request.
        if (GameStateManager.Inst.curGameStateType == GameStateEnum.Hall)
        {
            return;
        }

        openBoss.gameObject.SetActive(false);
        bossFight.gameObject.SetActive(false);
        rank.gameObject.SetActive(false);

        Refresh();
    }

    public void Refresh()
    {

        var h = new UnionHandler(UnionHandler.Module.bossInfo, null,
            (success, retBody) =>
            {
                if (success)
                {
                    var rb = (UnionHandler.RetBody_BossMap)retBody;
                    SetData(rb.bossMap);
                }
            });
        h.func_Send_hx();
    }


    /// <summary>
    /// Orders bosses by ascending config level. Equal levels return 0, so their order after the
    /// unstable sort is not fixed.
    /// </summary>
    int CompareUnionBoss(string a, string b)
    {
        var aCfg = ConfigManager.Inst.config_UnionBossTable.Find(a);
        var bCfg = ConfigManager.Inst.config_UnionBossTable.Find(b);

        if (aCfg.level < bCfg.level)
            return -1;

        if (aCfg.level > bCfg.level)
            return 1;

        return 0;
    }

    void SetData(Dictionary<string, class_Record_UnionBossMapEntry_hx> data)
    {
        // Existing rows are reset first, so a refresh does not add a second set of rows.
        alloter.ResetAllItems();


        var keys = new List<string>(data.Keys);
        keys.Sort(CompareUnionBoss);
        for (int i = 0; i < keys.Count; i++)
        {
            var go = alloter.MakeNewItem();
            var vc = go.GetComponent<UnionBossListItemVC>();
            vc.SetData(keys[i], data[keys[i]]);
        }
    }

    public void OnClick_QuitBattle()
    {
        bossFight.gameObject.SetActive(false);
        Refresh();
    }
}
