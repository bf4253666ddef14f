/*
 * Shows the Mongolia log ranking in a pooled list. SetData keeps the log reply and rebuilds the
 * list right away, clearing the alloter and making one MongoliaLogItemVC row per rank entry. Each
 * row's boss name comes from the wave config looked up by the entry's wave number, its king name
 * from the king table, and its item and player names are copied as given.
 */
using System;
using M4u;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class MongoliaLogVC : M4uContextMonoBehaviour {
    public UIItemAlloter alloter;

    private bool inited = false;
    #region property
    #endregion

    #region life cycle

    private PlotHandler.RetBody_Mongolia_Log log;
    private void TryInit()
    {
        if (false == inited)
        {
            inited = true;

        }
    }

    public void SetData(PlotHandler.RetBody_Mongolia_Log _log)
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
        foreach (var entry in log.rank)
        {
            var item = alloter.MakeNewItem();
            var itemVC = item.GetComponent<MongoliaLogItemVC>();
            // Falls back to wave 1: a value that Convert cannot turn into an int throws, the
            // exception is swallowed, and the wave stays 1, while "3" gives 3.
            int waveName = 1;
            try
            {
                waveName = Convert.ToInt32(entry.waveName);
            }
            catch (Exception)
            {
            }
            var config = ConfigManager.Inst.config_PlotNoonTable.FindWave(waveName);

            // The king name is set only when kingIdc is present; otherwise it is cleared so
            // pooled rows do not keep an earlier value.
            if (!string.IsNullOrEmpty(entry.kingIdc))
            {
                var config_king = ConfigManager.Inst.config_KingTable.FindEntry(entry.kingIdc);
                itemVC.KingName = config_king.name;
            }
            else
            {
                itemVC.KingName = string.Empty;
            }

            itemVC.BossName = config.name;
            // rank is zero-based, so rank 0 shows as 1.
            itemVC.Id = entry.rank + 1;
            itemVC.ItemName = entry.itemName;
            itemVC.PlayerName = entry.playerName;
        }
    }
}
