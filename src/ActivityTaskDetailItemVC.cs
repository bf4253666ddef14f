/*
 * Shows one reward tier of an accumulation task: its level, condition name, target, progress,
 * rewards and claim status. SetData reads all of these from the config entry and its task.
 * Claiming sends the task type and level to the server, plays a rising-reward animation with the
 * tier's rewards, and then works out the status again.
 */
using M4u;
using System;
using UnityEngine;


[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityTaskDetailItemVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;


    class_Config_ActivityTaskRewardList_hx.class_Entry_hx cfg;
    Task task;

    M4uProperty<int> id = new M4uProperty<int>();
    M4uProperty<TaskStatus> status = new M4uProperty<TaskStatus>();
    M4uProperty<string> conditionName = new M4uProperty<string>();
    M4uProperty<long> target = new M4uProperty<long>();
    M4uProperty<long> progress = new M4uProperty<long>();
    public int Id { get { return id.Value; } set { id.Value = value; } }
    public TaskStatus Status { get { return status.Value; } set { status.Value = value; } }
    public string ConditionName { get { return conditionName.Value; } set { conditionName.Value = value; } }
    public long Target { get { return target.Value; } set { target.Value = value; } }
    public long Progress { get { return progress.Value; } set { progress.Value = value; } }

    public RewardRiser rewardRiser;
    /// <summary>
    /// Clears leftover animation items from the last time the card was shown, so a reshown card
    /// starts with nothing rising.
    /// </summary>
    private void OnEnable()
    {
        rewardRiser.itemAlloter.ReleaseAllItems(true);

        
    }
    public void SetData(class_Config_ActivityTaskRewardList_hx.class_Entry_hx _cfg)
    {
        cfg = _cfg;

        // The tier level is used as the displayed id, and it is also the value sent when the
        // reward is claimed.
        Id = cfg.level;
        task = cfg.task;
        ConditionName = ConfigManager.Inst.config_ActivityTaskName.FindNameForTaskType(cfg.type);
        Target = task.ConditionValue;
        Progress = task.progress;
        // Reward
        alloter.ResetAllItems();

        for (int i = 0; i < cfg.rewards.Count; i++)
        {
            GameObject item = alloter.MakeNewItem();
            ItemVC vc = item.GetComponent<ItemVC>();
            vc.SetData(cfg.rewards[i]);
        }
        
        // The animation items are cleared here as well, because a pooled card can be given new
        // data while it is still active.
        rewardRiser.itemAlloter.ReleaseAllItems(true);
        Refresh();
    }

    /// <summary>
    /// The status comes from the config entry itself, so calling this after a claim or a record
    /// change picks up the new state.
    /// </summary>
    public void Refresh()
    {
        Status = cfg.CheckTaskStatus();
        
    }

    public void OnClick_GetReward()
    {
        ActivityHandler handler = new ActivityHandler(ActivityHandler.Module.taskreward, cfg.type, cfg.level, string.Empty, 0, string.Empty, delegate (bool success, object ret)
        {
            if (success)
            {
                MessageVC.Show("领取成功");
                rewardRiser.ClearItems();
                rewardRiser.AddThings(cfg.rewards);
                rewardRiser.Rise();
                Refresh();
            }
        }, string.Empty);
        handler.func_Send_hx();
    }
}
