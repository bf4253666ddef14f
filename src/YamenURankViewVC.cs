/*
 * Shows the current activity's start and end dates, a countdown refreshed every frame, and one
 * list item per charge-day config entry. Refresh runs on enable. It finds the activity in the run
 * log by the player's activity id and rebuilds the list through the alloter.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;

/// <summary>
/// 栈排行视图 
/// </summary>
public class YamenURankViewVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;
    public YMEType type;
    class_Record_ActivityDetail_hx currentActivity;
    M4uProperty<string> startTime = new M4uProperty<string>();
    M4uProperty<string> endTime = new M4uProperty<string>();
    M4uProperty<string> countDown = new M4uProperty<string>();
    public enum YMEType
    {
        Person,
        Union
    }

    public string StartTime
    {
        get { return startTime.Value; }
        set { startTime.Value = value; }
    }

    public string EndTime
    {
        get { return endTime.Value; }
        set { endTime.Value = value; }
    }

    public string CountDown
    {
        get { return countDown.Value; }
        set { countDown.Value = value; }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    private void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {

        // Without a player record, nothing is rebuilt, and the previous activity, if any, keeps
        // driving the countdown.
        if (RecordManager.rec == null)
        {
            return;
        }

        // Cleared first so a failed lookup stops the countdown updates; the last countdown text
        // stays in place.
        currentActivity = null;
        RecordManager.Inst.activityRunLog.list.TryGetValue(RecordManager.rec.activityMap.activityId, out currentActivity);

        if (currentActivity != null)
        {
            StartTime = CommonFunctions.MakeDataTimeString(currentActivity.start, "mm月dd日");
            EndTime = CommonFunctions.MakeDataTimeString(currentActivity.end, "mm月dd日");
        }

        alloter.ResetAllItems();
        //给界面list赋值
        foreach (class_Config_ChargeDayGold_hx.class_Entry_hx entry in ConfigManager.Inst.config_ChargeDayGold.array)
        {
            GameObject item = alloter.MakeNewItem();
            ChargeReward_AccumulatedChargeItemVC item_cmp = item.GetComponent<ChargeReward_AccumulatedChargeItemVC>();
            item_cmp.SetData(entry);
        }

        UpdateCountDown();
    }

    private void Update()
    {
        UpdateCountDown();
    }

    private void UpdateCountDown()
    {
        if (currentActivity != null)
        {
            // Remaining time is the activity's delay minus the simulated server time. For example,
            // a delay of 5000 and a server time of 3800 give 1200.
            long remainingTime = currentActivity.delay - NetConfigManager.Inst.SimServerTime;
            CountDown = CommonFunctions.MakeCountDownString(remainingTime);
        }
    }
}
