/*
 * Opens the activity list with the detail, ranking and reward panels closed, then creates one card
 * for each activity in the player's run log that has a config entry. Nothing happens in the
 * Welcome state, and the list is not built before a player record exists.
 */
using M4u;
using System.Collections.Generic;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityVC : MonoBehaviour
{
    public UIItemAlloter alloter;
    public ActivityDetailVC detail;
    public ActivityRankingVC ranking;
    public ActivityGetRewardVC getReward;


    /// <summary>
    /// All three sub-panels are closed every time the list opens, so it never reopens on a stale
    /// detail or popup.
    /// </summary>
    private void OnEnable()
    {
        if (GameStateManager.Inst.curGameStateType == GameStateEnum.Welcome)
        {
            return;
        }

        CommonFunctions.Hide(detail.gameObject);
        ranking.gameObject.SetActive(false);
        getReward.gameObject.SetActive(false);
        Refresh();
    }


    void Refresh()
    {
        if (RecordManager.rec == null)
        {
            return;
        }

        Dictionary<string, class_Record_ActivityDetail_hx> activityList = RecordManager.Inst.activityRunLog.list;

        alloter.ResetAllItems();
        
        foreach (var kv in activityList)
        {
            class_Config_RAList_hx.class_Entry_hx cfg = ConfigManager.Inst.config_RAList.Find(kv.Key);
            // Run-log activities with no config entry are skipped and get no card.
            if (cfg == null)
            {
                continue;
            }
            GameObject item = alloter.MakeNewItem();
            ActivityCardVC vc = item.GetComponent<ActivityCardVC>();
            vc.SetData(cfg, kv.Value);
        }
    }
}
