/*
 * Shows the Gourdin damage ranking in a pooled list. SetData keeps the log reply and rebuilds the
 * list right away, clearing the alloter and making one GourdinLogItemVC row per rank entry.
 */
using M4u;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class GourdinLogVC : M4uContextMonoBehaviour {
    
    public UIItemAlloter alloter;
    
    private bool inited = false;
    #region property
    #endregion

    #region life cycle

    PlotHandler.RetBody_Gourdin_Log log;
    private void TryInit() {
        if (false == inited) {
            inited = true;

        }
    }

    public void SetData(PlotHandler.RetBody_Gourdin_Log _log)
    {
        log = _log;

        RefreshList();
    }
    #endregion

    #region bus event
    #endregion
    private void RefreshList()
    {
        alloter.ResetAllItems();
        foreach(var entry in log.rank)
        {
            var item = alloter.MakeNewItem();
            var itemVC = item.GetComponent<GourdinLogItemVC>();

            // The king name comes from the king config table and is written only for entries that
            // carry a king id.
            if (!string.IsNullOrEmpty(entry.kingIdc))
            {
                var config = ConfigManager.Inst.config_KingTable.FindEntry(entry.kingIdc);
                itemVC.KingName = config.name;
            }
            itemVC.BossName = TextRes.Get("WordBoss_Name", null);
            // rank arrives zero-based, so rank 0 shows as 1.
            itemVC.Id = entry.rank + 1;
            itemVC.PlayerName = entry.recordName;
            itemVC.Damage = entry.score;
        }
    }
}
