/*
 * Rebuilds one MiracleItemVC per GodSign config entry each time the panel is enabled, and does
 * nothing until the record exists.
 */
using UnityEngine;

using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class MiracleVC : MonoBehaviour
{
	public UIItemAlloter alloter;
	private void OnEnable()
	{
		Refresh();
	}
	private void Refresh()
	{
		if (RecordManager.rec == null) { return; }
		alloter.ResetAllItems();
		var array = ConfigManager.Inst.config_GodSign.array;
		for (int i = 0; i < array.Length; i++)
		{
			var item_go = alloter.MakeNewItem();
			var item_vc = item_go.GetComponent<MiracleItemVC>();
			item_vc.SetData(array[i]);
		}
	}
}
