/*
 * Drives the daily liveness bar: it spawns one reward button per liveness table entry, shows the
 * current points and places the slider among those tiers. Setup runs once the record exists, from
 * either OnEnable or the first Refresh. Later Refresh calls come from task record change events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using M4u;

using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class DailyLivenessVC : M4uContextMonoBehaviour
{
	public UIItemAlloter alloter;
	public LivenessPreviewVC preview;
	bool inited = false;
	M4uProperty<int> liveness = new M4uProperty<int>();
	public int Liveness { get { return liveness.Value; } set { liveness.Value = value; } }
	M4uProperty<int> maxLiveness = new M4uProperty<int>();
	public int MaxLiveness { get { return maxLiveness.Value; } set { maxLiveness.Value = value; } }
	M4uProperty<float> sliderRatio = new M4uProperty<float>();
	public float SliderRatio { get { return sliderRatio.Value; } set { sliderRatio.Value = value; } }

	/// <summary>
	/// Slider breakpoints: a leading 0, followed by each tier condition in table order.
	/// </summary>
	List<int> rewardKeys = new List<int>();

	private void TryInit()
	{
		if (RecordManager.rec != null && !inited)
		{
			inited = true;
			RecordManager.Inst.onTaskRecordChange += Refresh;
			InitRewardList();
		}
	}
	private void OnEnable()
	{
		TryInit();
		Refresh();
		// Any preview opened earlier is closed each time the panel appears.
		preview.gameObject.SetActive(false);
	}

	private void Refresh()
	{
		if (RecordManager.rec == null) { return; }
		TryInit();
		Liveness = RecordManager.rec.taskMap.DayCountMap.point;
		SliderRatio = CalcSliderRatio(Liveness, rewardKeys);
		MaxLiveness = 140;
	}
	private void InitRewardList()
	{
		var array = ConfigManager.Inst.config_LivenessTable.array;
		rewardKeys.Clear();
		rewardKeys.Add(0);
		for (int i = 0; i < array.Length; i++)
		{
			GameObject item_go = alloter.MakeNewItem();
			DailyLivenessRewardButtonVC item_vc = item_go.GetComponent<DailyLivenessRewardButtonVC>();
			rewardKeys.Add(array[i].condition);
			item_vc.SetData(array[i]);
		}
	}
	/// <summary>
	/// 计算滑条位置
	/// 线性映射，最左边0 最右边1
	/// </summary>
	/// <returns>The slider ratio.</returns>
	/// <param name="_value">Value.</param>
	/// <param name="_keys">Keys.</param>
	private float CalcSliderRatio(int _value, List<int> _keys)
	{
		// Fewer than two keys give 0.
		if (_keys.Count <= 1) { return 0; }
		// The mapping treats the keys as ascending breakpoints, and each gap between neighbours
		// gets an equal share of the bar. With keys {0, 30, 60, 100} and value 45, unit is 1/3 and
		// the first key not below 45 is 60. That gives (45-30)/30 = 0.5 and a ratio of 1/3 × 1.5 =
		// 0.5. A value above the last key keeps 1.
		float rs = 1;
		float unit = 1.0f / (_keys.Count - 1);
		for (int i = 1; i < _keys.Count; i++)
		{
			if (_value <= _keys[i])
			{
				float ratioInUnit = (float)(_value - _keys[i - 1]) / (_keys[i] - _keys[i - 1]);
				rs = unit * ((i - 1) + ratioInUnit);
				break;
			}
		}
		return rs;
	}
}
