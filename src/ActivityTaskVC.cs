/*
 * Lists the accumulation tasks that are running now, with one card for each, and hides the detail
 * panel every time the list is opened. Nothing is built while the game is in the Welcome state.
 */
using M4u;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityTaskVC : MonoBehaviour
{
    public UIItemAlloter alloter;
    public ActivityTaskDetailVC detail;

    private void Awake()
    {

    }


    private void OnEnable()
    {
        // In the Welcome state the list is left as it was and the detail panel is not hidden.
        if (GameStateManager.Inst.curGameStateType == GameStateEnum.Welcome)
        {
            return;
        }

        CommonFunctions.Hide(detail.gameObject);
        Refresh();
    }


    public void Refresh()
    {
        // Does nothing until a player record is loaded.
        if (RecordManager.rec == null)
        {
            return;
        }

        alloter.ResetAllItems();
        class_Record_ActivityTaskMap_hx activityTask = RecordManager.Inst.activityRunLog.taskMap;
        for (int i = 0; i < activityTask.list.Length; i++)
        {
            // The window includes the start and excludes the end: a task is shown when start <=
            // now < end, so at the exact end time it is already gone.
            if (NetConfigManager.Inst.SimServerTime < activityTask.list[i].end && NetConfigManager.Inst.SimServerTime >= activityTask.list[i].start)
            {
                GameObject item = alloter.MakeNewItem();
                ActivityTaskItemVC vc = item.GetComponent<ActivityTaskItemVC>();
                vc.SetData(activityTask.id, activityTask.list[i]);
            }
        }
    }
}
