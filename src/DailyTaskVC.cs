/*
 * Lists the daily tasks. Each enable copies the config array, sorts the copy and rebuilds one row
 * per entry, so the config order is left untouched.
 */
using UnityEngine;
using System.Collections.Generic;

using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class DailyTaskVC : M4u.M4uContextMonoBehaviour
{
	public UIItemAlloter taskAlloter;
	public DailyLivenessVC liveness;
	bool inited=false;
	private void TryInit()
	{
		if (RecordManager.rec == null) { return; }
		if(!inited)
		{
			inited = true;
		}
	}
	private void OnEnable()
	{
		TryInit();
		InitTasks();
	}

	private void InitTasks()
	{
		List<Config_DailyList.Entry> array =
			new List<Config_DailyList.Entry>( ConfigManager.Inst.config_DailyList.array);
		array.Sort(CompareTasks);
		taskAlloter.ResetAllItems();
		for (int i = 0; i < array.Count; i++)
		{
			GameObject item_go = taskAlloter.MakeNewItem();
			var item_vc = item_go.GetComponent<DailyTaskListItemVC>();
			item_vc.SetData(array[i]);
		}
	}
	/// <summary>
	/// Complete tasks come first and claimed ones last, with in-progress tasks between them. Within
	/// a group, a higher task.complete value sorts earlier, and equal values compare as 0.
	/// </summary>
	private int CompareTasks(Config_DailyList.Entry a, Config_DailyList.Entry b)
	{
		TaskStatus sa = a.GetTaskStatus();
		TaskStatus sb = b.GetTaskStatus();

		if ((sa == TaskStatus.Complete) != (sb == TaskStatus.Complete))
		{
			return sa == TaskStatus.Complete ? -1 : 1;
		}
		if ((sa == TaskStatus.RewardReceived) != (sb == TaskStatus.RewardReceived))
		{
			return sa == TaskStatus.RewardReceived ? 1 : -1;
		}

		return a.task.complete > b.task.complete ? -1 : (a.task.complete < b.task.complete ? 1 : 0);
	}
}
