/*
 * Rebuilds the one-key report list with one row per entry in the result's add map, filling each
 * row through WifeOneKeyReportItemVC.SetData.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class WifeOneKeyReportVC : MonoBehaviour
{
	public UIItemAlloter alloter;

	public void SetData(WifeHandler.RetBody_random _data)
	{
		alloter.ResetAllItems();
		foreach (KeyValuePair<string, WifeHandler.RetBody_random.Add> pair in _data.add)
		{
			GameObject go = alloter.MakeNewItem();
			WifeOneKeyReportItemVC vc = go.GetComponent<WifeOneKeyReportItemVC>();
			vc.SetData(pair.Key, pair.Value);
		}
	}
}
