/*
 * Shows the reward items of a single liveness tier, with the tier's condition as the displayed
 * liveness. Each SetData clears the previous items and builds one item view per configured reward.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;

using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class LivenessPreviewVC : M4uContextMonoBehaviour
{
	public UIItemAlloter alloter ;
	Config_LivenessTable.Entry cfg;
	M4uProperty<int> liveness = new M4uProperty<int>();
	public int Liveness { get { return liveness.Value; } set { liveness.Value = value; } }
	
	public void SetData(Config_LivenessTable.Entry _cfg)
	{
		cfg = _cfg;
		Liveness = cfg.condition;
		alloter.ResetAllItems();
		for (int i = 0; i < cfg.rewards.Count; i++)
		{
			var item_go = alloter.MakeNewItem();
			var itemvc = item_go.GetComponent<ItemVC>();
			itemvc.SetData(cfg.rewards[i]);
		}
	}
}
