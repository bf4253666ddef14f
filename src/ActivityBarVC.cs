/*
 * Drives the activity bar's bindable flags from the player's record and config tables.
 * func_Refresh_hx does all the work: it sets which entries are enabled from the activity run log,
 * sets the red-dot flags through the check helpers, then rebuilds the XGSR entry buttons. The
 * click handlers only switch game state or activate shared panels. Some flags depend on others set
 * earlier in the same refresh, so the order of calls inside func_Refresh_hx matters.
 */
using System.Collections.Generic;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityBarVC : M4u.M4uContextMonoBehaviour
{
    public UIItemAlloter xgsrButtonAlloter;

    M4u.M4uProperty<bool> isActivityEnable = new M4u.M4uProperty<bool>();
    public bool IsActivityEnable { get => isActivityEnable.Value; set => isActivityEnable.Value = value; }

    M4u.M4uProperty<bool> isActivityTaskEnable = new M4u.M4uProperty<bool>();
    public bool IsActivityTaskEnable { get => isActivityTaskEnable.Value; set => isActivityTaskEnable.Value = value; }

    M4u.M4uProperty<bool> isChargeRewardEnable = new M4u.M4uProperty<bool>();
    public bool IsChargeRewardEnable { get => isChargeRewardEnable.Value; set => isChargeRewardEnable.Value = value; }

    M4u.M4uProperty<bool> rankRewardNotice = new M4u.M4uProperty<bool>();
    public bool RankRewardNotice { get => rankRewardNotice.Value; set => rankRewardNotice.Value = value; }

    M4u.M4uProperty<bool> activityTaskNotice = new M4u.M4uProperty<bool>();
    public bool ActivityTaskNotice { get => activityTaskNotice.Value; set => activityTaskNotice.Value = value; }

    M4u.M4uProperty<bool> chargeRewardNotice = new M4u.M4uProperty<bool>();
    public bool ChargeRewardNotice { get => chargeRewardNotice.Value; set => chargeRewardNotice.Value = value; }

    M4u.M4uProperty<bool> monthCardNotice = new M4u.M4uProperty<bool>();
    public bool MonthCardNotice { get => monthCardNotice.Value; set => monthCardNotice.Value = value; }

    M4u.M4uProperty<bool> vipNotice = new M4u.M4uProperty<bool>();
    public bool VipNotice { get => vipNotice.Value; set => vipNotice.Value = value; }

    M4u.M4uProperty<bool> showExchange1 = new M4u.M4uProperty<bool>();
    public bool ShowExchange1 { get => showExchange1.Value; set => showExchange1.Value = value; }

    M4u.M4uProperty<bool> showExchange2 = new M4u.M4uProperty<bool>();
    public bool ShowExchange2 { get => showExchange2.Value; set => showExchange2.Value = value; }

    M4u.M4uProperty<bool> showFirstPayNotice = new M4u.M4uProperty<bool>();
    public bool ShowFirstPayNotice { get => showFirstPayNotice.Value; set => showFirstPayNotice.Value = value; }

    M4u.M4uProperty<bool> showFirstPayBtn = new M4u.M4uProperty<bool>();
    public bool ShowFirstPayBtn { get => showFirstPayBtn.Value; set => showFirstPayBtn.Value = value; }

    M4u.M4uProperty<bool> kfpk = new M4u.M4uProperty<bool>();
    public bool Kfpk { get => kfpk.Value; set => kfpk.Value = value; }

    public void func_Refresh_hx()
    {
        // With no record, run log or list, only the three enable flags are cleared before
        // returning; the notice, exchange and first-pay flags keep whatever the previous refresh
        // left in them.
        if (RecordManager.rec == null || RecordManager.Inst.activityRunLog == null || RecordManager.Inst.activityRunLog.list == null)
        {
            IsActivityEnable = false;
            IsActivityTaskEnable = false;
            IsChargeRewardEnable = false;
            return;
        }

        // Kfpk is true for any non-zero gvg.start, negative values included.
        if (RecordManager.Inst.gvg.start != 0)
            Kfpk = true;
        else
            Kfpk = false;

        // The activity entry shows as soon as the run log holds at least one activity, whether or
        // not any has RA config.
        IsActivityEnable = RecordManager.Inst.activityRunLog.list.Count > 0;
        string activityId = RecordManager.rec.activityMap.activityId;
        // 开关消息提示所需
        IsChargeRewardEnable = false;
        IsActivityTaskEnable = false;
        ShowExchange1 = false;
        ShowExchange2 = false;
        // Only run-log entries with an RA config row take part. The hero field picks the exchange:
        // 1 sets ShowExchange1 and 2 sets ShowExchange2. The charge-reward and task flags depend
        // on the global loop ids, not on the entry. For example, two entries, one with no config
        // and one with hero 2, plus a non-empty currentLoopActivityTaskGroup give ShowExchange2
        // and IsActivityTaskEnable true, with ShowExchange1 false.
        foreach (var kvp in RecordManager.Inst.activityRunLog.list)
        {
            // 是否开启兑换
            class_Config_RAList_hx.class_Entry_hx RAListEntry = ConfigManager.Inst.config_RAList.Find(kvp.Value.id);
            if (RAListEntry != null)
            {
                if (RAListEntry.hero == 1)
                    ShowExchange1 = true;
                else if (RAListEntry.hero == 2)
                    ShowExchange2 = true;

                // 是否开启充值奖励
                if (!IsChargeRewardEnable && !string.IsNullOrEmpty(RecordManager.Inst.currentLoopDailyChargeReward))
                    IsChargeRewardEnable = true;

                // 是否开启活动任务
                if (!IsActivityTaskEnable && !string.IsNullOrEmpty(RecordManager.Inst.currentLoopActivityTaskGroup))
                    IsActivityTaskEnable = true;
            }
        }

        // 红点提示
        RankRewardNotice = RecordManager.Inst.activityRunLog.IsAnyRankRewardAvailable();
        ActivityTaskNotice = func_CheckActivityTaskReward_hx();
        // The || short-circuits, so the accumulated-charge scan only runs when no daily-charge
        // reward is ready.
        ChargeRewardNotice = func_CheckDailyChargeRewardNotice_hx() || func_CheckAccumChargeRewardNotice_hx();
        MonthCardNotice = func_CheckMonthCardNotice_hx();
        // This must run before the VIP check, because func_CheckVIPNotice_hx reads the
        // ShowFirstPayBtn value set here.
        func_CheckFirstPay_hx();
        VipNotice = func_CheckVIPNotice_hx();

        // The buttons are rebuilt on every refresh so they match the server's current event list.
        func_CreateXGSRButtons_hx();
    }

    void Start()
    {
        
    }

    /// <summary>
    /// 根据后端响应的RecordManager.Inst.xgsrEventList则创建一组XGSR进入按钮
    /// 在某个xgsr关卡结束之后，服务端会返回一个新的Entry按钮。
    /// </summary>
    private void func_CreateXGSRButtons_hx()
    {
        // The alloter is reset first so repeated refreshes don't stack buttons. When the list is
        // null, the bar is left with no XGSR buttons.
        xgsrButtonAlloter.ResetAllItems();
        if (RecordManager.Inst.xgsrEventList == null)
            return;

        // Each pair's Value is an event record, and each one gets its own button.
        foreach (var entry in RecordManager.Inst.xgsrEventList)
        {
            var btn = xgsrButtonAlloter.MakeNewItemAndGetComponent<XGSREventEntryButtonVC>();
            btn.SetData(entry.Value);
        }
    }

    private void func_CheckActivityTaskEnable_New_hx()
    {
    }

    /// <summary>
    /// 检查月卡提示
    /// 如果玩家没有获得月卡，则红点提示
    /// </summary>
    private bool func_CheckMonthCardNotice_hx()
    {
        // The red dot shows while the month-card product time is 0.
        return RecordManager.rec.chargeMap.ProductMonth.time == 0;
    }

    /// <summary>
    /// 检查VIP提示
    /// 
    /// 如果玩家没有领取9级VIP红包，则红点提示
    /// 
    /// 红点条件：
    /// ** 如果玩家是免费vip角色，但是没有领取9级红包 **
    /// 
    /// 处理方法：
    /// 如果已经显示首充红包，则隐藏VIP红点
    /// </summary>
    private bool func_CheckVIPNotice_hx()
    {
        // The first-pay button takes priority: while it is shown, the VIP red dot is suppressed.
        if (ShowFirstPayBtn)
        {
            return false;
        }

        // Levels 0 to 8 give a red dot; level 9 and above give none.
        return RecordManager.rec.vipLevel < 9;
    }

    /// <summary>
    /// 首充相关
    /// </summary>
    private void func_CheckFirstPay_hx()
    {
        // Any non-zero fistPayReward shows the button, but only a positive value adds the notice.
        // For example, -1 shows the button without a red dot, and 0 hides both.
        ShowFirstPayBtn = RecordManager.rec.fuliMap.fistPayReward != 0;

        ShowFirstPayNotice = RecordManager.rec.fuliMap.fistPayReward > 0;
    }

    public void On_ClickKF()
    {
        GameStateManager.Inst.ToState(GameStateEnum.YamenActivity);
    }

    public void OnClick_FirstPay()
    {
        // The first-pay style opens the Fuli state on page index 6; any other style goes to the first
        // VIP page instead.
        if (CommonObjects.Inst.homeUI.Component.PayStyle == HomeVC.PayStyleEnum.FirstPay)
        {
            GameStateManager.Inst.ToState(GameStateEnum.Fuli);
            CommonObjects.Inst.fuli.Component.initIdx = 6;
        }
        else
        {
            OnClick_VIP();
        }
    }

    public void OnClick_VIP()
    {
        GameStateManager.Inst.ToState(GameStateEnum.Fuli);
        // The coroutine is started on GameManager, so it runs independently of this bar's own
        // lifetime.
        GameManager.Inst.StartCoroutine(CommonObjects.Inst.fuli.Component.ToFirstVIPPage());
    }

    /// <summary>Opens the ranked activities.</summary>
    public void OnClick_Activity()
    {
        CommonObjects.Inst.activity.Inst.SetActive(true);
    }

    /// <summary>Opens the activity tasks.</summary>
    public void OnClick_ActivityTask()
    {
        CommonObjects.Inst.activityTask.Inst.SetActive(true);
    }

    public void OnClick_MonthCard()
    {
        GameStateManager.Inst.ToState(GameStateEnum.Fuli);
        CommonObjects.Inst.fuli.Component.initIdx = 2;
    }

    /// <summary>
    /// 检查活动任务是否有奖励可领取
    /// </summary>
    bool func_CheckActivityTaskReward_hx()
    {
        class_Record_ActivityTaskMap_hx taskMap = RecordManager.Inst.activityRunLog.taskMap;

        // Task lists whose end is at or before the simulated server time are skipped, so an
        // expired list never raises the dot even when it has completed tasks.
        for (int i = 0; i < taskMap.list.Length; i++)
        {
            if (taskMap.list[i].end <= NetConfigManager.Inst.SimServerTime)
                continue;

            List<class_Config_ActivityTaskRewardList_hx.class_Entry_hx> taskEntryList =
                ConfigManager.Inst.config_ActivityTaskRewardList.FindTasks(taskMap.id, taskMap.list[i].type);
            // Returns true at the first task with Complete status, found by looking up the task
            // map's id together with that list's type.
            for (int j = 0; j < taskEntryList.Count; j++)
            {
                if (taskEntryList[j].CheckTaskStatus() == TaskStatus.Complete)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 检查每日充值是否有奖励可领取
    /// </summary>
    public static bool func_CheckDailyChargeRewardNotice_hx()
    {
        // Checks every daily-charge reward row for the current loop id and stops at the first
        // Complete one. It is static so other views can reuse it without an instance.
        string id = RecordManager.Inst.currentLoopDailyChargeReward;
        List<class_Config_ChargeDayReward_hx.class_Entry_hx> entryList =
            ConfigManager.Inst.config_ChargeDayReward.FindById(id);
        for (int i = 0; i < entryList.Count; i++)
        {
            if (entryList[i].CheckStatus() == TaskStatus.Complete)
                return true;
        }

        return false;
    }
    /// <summary>
    /// 检查累计充值是否有奖励可领
    /// </summary>
    public static bool func_CheckAccumChargeRewardNotice_hx()
    {
        // The whole ChargeDayGold table is scanned, with no filter by loop id.
        class_Config_ChargeDayGold_hx.class_Entry_hx[] entryArray =
            ConfigManager.Inst.config_ChargeDayGold.array;
        for (int i = 0; i < entryArray.Length; i++)
        {
            if (entryArray[i].CheckStatus() == TaskStatus.Complete)
                return true;
        }
        return false;
    }
}
