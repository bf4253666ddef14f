/*
 * Fills a list with one text item per recent account. Items are reset first, so null input leaves
 * the list empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Login_RecentAccountsVC : MonoBehaviour
{
	public UIItemAlloter alloter;

	public void SetData(List<string> _data)
	{
		alloter.ResetAllItems();
		if (_data == null)
		{
			return;
		}
		for (int i = 0; i < _data.Count; ++i)
		{
			Text t = alloter.MakeNewItemAndGetComponent<Text>();
			if (t != null)
			{
				t.text = _data[i];
			}
		}
	}
}
