/*
 * Shows one running accumulation task as a card with its name, dates, a countdown and a badge for
 * claimable rewards. The card listens for record changes from Start until it is destroyed, so the
 * badge stays current even while the card is hidden. Tapping the card fills the shared task-detail
 * panel with this task and shows it.
 */
using M4u;
using System.Collections.Generic;
using UnityEngine;


[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityTaskItemVC : M4uContextMonoBehaviour
{

    string taskId;
    class_Record_ActivityTaskMap_hx.class_Task_hx taskRec;

    M4uProperty<string> name = new M4uProperty<string>();
    M4uProperty<string> countDown = new M4uProperty<string>();
    M4uProperty<string> startTime = new M4uProperty<string>();
    M4uProperty<string> endTime = new M4uProperty<string>();
    M4uProperty<bool> rewardNotice = new M4uProperty<bool>();
    public string Name { get { return name.Value; } set { name.Value = value; } }
    public string CountDown { get { return countDown.Value; } set { countDown.Value = value; } }
    public string StartTime { get { return startTime.Value; } set { startTime.Value = value; } }
    public string EndTime { get { return endTime.Value; } set { endTime.Value = value; } }
    public bool RewardNotice { get { return rewardNotice.Value; } set { rewardNotice.Value = value; } }

    private void Start()
    {
        // The subscription lasts from Start until OnDestroy, not while the card is enabled, so
        // hidden cards still refresh.
        RecordManager.Inst.onRecordChange += Refresh;
    }

    private void OnDestroy()
    {
        RecordManager.Inst.onRecordChange -= Refresh;
    }


    public void SetData(string _taskId, class_Record_ActivityTaskMap_hx.class_Task_hx _taskRec)
    {
        taskId = _taskId;
        taskRec = _taskRec;

        Name = string.Format("累积{0}", ConfigManager.Inst.config_ActivityTaskName.FindNameForTaskType(taskRec.type));
        StartTime = CommonFunctions.MakeDataTimeString(taskRec.start, "mm月dd日");
        EndTime = CommonFunctions.MakeDataTimeString(taskRec.end, "mm月dd日");

        Refresh();
        UpdateCountDown();
    }

    /// <summary>
    /// The badge is on when any tier of this task has Complete status.
    /// </summary>
    void Refresh()
    {
        RewardNotice = CheckTaskReward();
    }

    private void Update()
    {
        UpdateCountDown();

    }

    /// <summary>
    /// Counts down to the task's end using the simulated server time; it is called every frame from
    /// Update.
    /// </summary>
    void UpdateCountDown()
    {
        long interval = taskRec.end - NetConfigManager.Inst.SimServerTime;
        CountDown = CommonFunctions.MakeCountDownString(interval);
    }

    public void OnClick_GoDetail()
    {
        CommonObjects.Inst.activityTask.Component.detail.SetData(taskId, taskRec.type);
        CommonFunctions.Show(CommonObjects.Inst.activityTask.Component.detail.gameObject);
    }

    /// <summary>
    /// Stops at the first Complete tier; it returns false for an empty tier list.
    /// </summary>
    bool CheckTaskReward()
    {
        List<class_Config_ActivityTaskRewardList_hx.class_Entry_hx> cfgList = ConfigManager.Inst.config_ActivityTaskRewardList.FindTasks(taskId, taskRec.type);
        for (int i = 0; i < cfgList.Count; i++)
        {
            if (cfgList[i].CheckTaskStatus() == TaskStatus.Complete)
            {
                return true;
            }
        }

        return false;
    }
}
