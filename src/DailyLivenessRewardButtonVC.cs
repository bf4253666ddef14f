/*
 * Shows one liveness reward tier as a claimable button. SetData binds a liveness table entry, and
 * Refresh derives the status from the day's liveness points and the list of tiers already claimed.
 * Once TryInit has subscribed, the status is re-evaluated whenever the task record changes. After
 * a successful claim, the rewards returned by the server play through the riser.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;

using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class DailyLivenessRewardButtonVC : M4uContextMonoBehaviour
{
	public RewardRiser rewardRiser;
	Config_LivenessTable.Entry cfg;
	bool inited = false;
	M4uProperty<int> liveness = new M4uProperty<int>();
	public int Liveness { get { return liveness.Value; } set { liveness.Value = value; } }
	M4uProperty<TaskStatus> status = new M4uProperty<TaskStatus>();
	public TaskStatus Status { get { return status.Value; } set { status.Value = value; } }

	private void TryInit()
	{
		// Subscribes only once, and only after the record exists; OnEnable retries until it does.
		if (RecordManager.rec != null && !inited)
		{
			inited = true;
			RecordManager.Inst.onTaskRecordChange += Refresh;
		}
	}
	private void OnEnable()
	{
		TryInit();
		Refresh();
	}
	public void SetData(Config_LivenessTable.Entry _cfg)
	{
		cfg = _cfg;
		Liveness = cfg.condition;
		Refresh();
	}
	public void Refresh()
	{
		if (RecordManager.rec == null) { return; }
		if (cfg == null) { return; }
		int point = RecordManager.rec.taskMap.DayCountMap.point;
		// A claimed tier stays RewardReceived whatever the points are; otherwise, with condition
		// 60, 45 points gives InProgress and 60 gives Complete.
		if (RecordManager.rec.taskMap.DayCountMap.active.Contains(cfg.id))
		{
			Status = TaskStatus.RewardReceived;
		}
		else if (point < cfg.condition)
		{
			Status = TaskStatus.InProgress;
		}
		else
		{
			Status = TaskStatus.Complete;
		}
	}
	public void OnClick_GetReward()
	{
		var handler = new TaskHandler(TaskHandler.Module.reward, 4, 0, cfg.id, (success, ret) =>
		{
			if (success)
			{
				var body = (TaskHandler.RetBody_Daily_Reward)ret;
				MessageVC.Show("领取成功");
				rewardRiser.ClearItems();
				rewardRiser.AddThings(body.add.MakeThingGroupList());
				rewardRiser.Rise();
				// Refreshing after the claim moves this tier to RewardReceived once the claimed
				// list holds its id.
				Refresh();
			}
		});
		handler.func_Send_hx();
	}
	public void OnClick_Preview()
	{
		// Fills the single preview panel owned by the daily task screen, so it shows the tier
		// clicked last.
		var preview = CommonObjects.Inst.dailyTaskVC.Component.liveness.preview;
		preview.gameObject.SetActive(true);
		preview.SetData(cfg);
	}
}
