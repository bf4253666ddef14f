/*
 * Shows one daily task row with its name, target, progress, liveness value and reward. Its status
 * comes from the day's claimed list and the task's own completion check. SetData must come first,
 * because Refresh reads the task and config it stores; OnEnable refreshes only after that. The row
 * can also jump to the game state named in the config, passing an unlock check and an optional
 * request step. A successful reward claim replays the returned items and refreshes the row.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;

using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class DailyTaskListItemVC : M4uContextMonoBehaviour
{
	public RewardRiser rewardRiser;
	Config_DailyList.Entry taskCfg;
	Task task;
	bool inited = false;
	M4uProperty<string> taskName = new M4uProperty<string>();
	public string TaskName { get { return taskName.Value; } set { taskName.Value = value; } }
	M4uProperty<string> target = new M4uProperty<string>();
	public string Target { get { return target.Value; } set { target.Value = value; } }
	M4uProperty<long> progress = new M4uProperty<long>();
	public long Progress { get { return progress.Value; } set { progress.Value = value; } }
	M4uProperty<int> liveness = new M4uProperty<int>();
	public int Liveness { get { return liveness.Value; } set { liveness.Value = value; } }
	M4uProperty<TaskStatus> status = new M4uProperty<TaskStatus>();
	public TaskStatus Status { get { return status.Value; } set { status.Value = value; } }
	public ItemVM rewardItem { get; set; }

	/// <summary>
	/// Set from type on each jump click and read again in OnRequestDone once an asynchronous
	/// request completes.
	/// </summary>
	public GameStateEnum targetState = GameStateEnum.GSInvalid;
	GameStateEnum type;

	public void TryInit()
	{
		// The reward view model is created once and reused by later SetData calls.
		if (!inited)
		{
			inited = true;
			rewardItem = new ItemVM();
		}
	}
	public void SetData(Config_DailyList.Entry _taskCfg)
	{
		TryInit();
		taskCfg = _taskCfg;
		TaskName = taskCfg.name;
		Target = taskCfg.condition;
		Liveness = taskCfg.Liveness;
		rewardItem.SetData(taskCfg.reward);
		task = taskCfg.task;
		// An empty gamestate sets type to GSInvalid, so a task without a shortcut has no jump.
		// A name that is not in GameStateEnum throws in Enum.Parse.
		if (!string.IsNullOrEmpty(_taskCfg.gamestate))
		{
			type = (GameStateEnum)System.Enum.Parse(typeof(GameStateEnum), taskCfg.gamestate);
		}
		else
		{
			type = GameStateEnum.GSInvalid;
		}
		Refresh();
	}
	public void OnClick_ToState()
	{
		targetState = type;
		if (targetState != GameStateEnum.GSInvalid)
		{
			GameState state = GameStateManager.Inst.func_FindState_hx(targetState);
			// A nonzero locally saved unlock-all flag skips the state's unlock check.
			bool unlockAll = LocalSaveManager.Inst.GetInt(LocalSaveManager.UNLOCK_ALL_MODULES_KEY, 0) != 0;
			if (!unlockAll && !state.IsUnlocked())
			{
				MessageVC.Show(string.Format("解锁条件：{0}", state.UnlockTip()));
			}
			else
			{
				// For states that need a request, the callback is registered before the request is
				// sent, and the switch happens only if the callback reports success.
				if (state.needRequest)
				{
					state.onRequestDone = OnRequestDone;
					state.SendRequest();
				}
				else
				{
					GameStateManager.Inst.ToState(targetState);
				}
			}
		}
	}
	private void OnRequestDone(bool enable)
	{
		if (enable)
		{
			GameStateManager.Inst.ToState(targetState);
		}
	}
	private void OnEnable()
	{
		if (taskCfg != null) { Refresh(); }

	}
	private void Refresh()
	{
		Progress = task.progress;
		// The claimed list is checked before IsDone, so a claimed task stays RewardReceived even
		// though it is also done.
		if (RecordManager.rec.taskMap.DayCountMap.reward.Contains(taskCfg.id))
		{
			Status = TaskStatus.RewardReceived;
		}
		else if (task.IsDone())
		{
			Status = TaskStatus.Complete;
		}
		else
		{
			Status = TaskStatus.InProgress;

		}
	}
	public void OnClick_GetReward()
	{
		var handler = new TaskHandler(TaskHandler.Module.reward, 2, 0, taskCfg.id, (success, ret) =>
		{
			if (success)
			{
				var body = (TaskHandler.RetBody_Daily_Reward)ret;
				MessageVC.Show("领取成功");
				rewardRiser.ClearItems();
				rewardRiser.AddThings(body.add.MakeThingGroupList());
				rewardRiser.Rise();
				Refresh();
			}
		});
		handler.func_Send_hx();
	}
}
