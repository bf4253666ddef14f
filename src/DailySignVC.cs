/*
 * Builds the horizontal sign-in strip: eleven day items, starting up to four days before the last
 * signed day. Each item maps onto the sign list config, which repeats in cycles. After layout, the
 * strip scrolls towards the last item that is not InProgress. Refresh only re-evaluates the items
 * already built.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class DailySignVC : MonoBehaviour
{
	public UIItemAlloter alloter;
	public ScrollRect scroll;
	public LayoutGroup layout;

	GameObject scrollToObj;

	private void OnEnable()
	{
	}
	public void SetData()
	{
		Debug.Log("DailySignVC:SetData start");
		if (RecordManager.rec == null) { return; }
		//前面4天要显示出来
		int firstDay = Mathf.Max(1, RecordManager.rec.fuliMap.signDay.day - 4);
		alloter.ResetAllItems();
		scrollToObj = null;
		// Day indices run from firstDay to firstDay + 10 inclusive; with last signed day 2,
		// firstDay is 1 and days 1 to 11 are shown.
		for (int i = firstDay; i <= firstDay + 10; i++)
		{
			GameObject item_go = alloter.MakeNewItem();
			item_go.SetActive(true);
			item_go.GetComponent<LayoutElement>().enabled = true;
			item_go.name = i.ToString();
			DailySignItemVC item_vc = item_go.GetComponent<DailySignItemVC>();
			//初始化的时候天数最好是从每一轮开始的时候,
			int iday = (i - 1) % ConfigManager.Inst.config_SignList.array.Length + 1;
			// iday wraps the running day into the config cycle: with 7 entries, day 9 gives (8 %
			// 7) + 1 = 2.
			class_Config_SignList_hx.class_Entry_hx cfg = ConfigManager.Inst.config_SignList.FindByDayIdx(iday);
			item_vc.SetData(i, cfg);
			if (item_vc.Status != TaskStatus.InProgress)
			{
				scrollToObj = item_go;
			}
		}
		alloter.ClearInValidItems();
		var rect = layout.GetComponent<RectTransform>();
		// The layout is rebuilt immediately so that the item positions read by AutoScroll are
		// current.
		LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
		if (scrollToObj != null)
		{
			AutoScroll(scrollToObj);
		}
		Debug.Log("DailySignVC:SetData end");
	}
	private void AutoScroll(GameObject _go)
	{
		var rect = scroll.GetComponent<RectTransform>();
		Vector3 pos = scroll.content.localPosition;
		// The offset is clamped to between 0 and half the viewport width, then applied negated to
		// the content.
		pos.x = _go.transform.localPosition.x - rect.rect.width / 2;
		if(pos.x < 0)
		{
			pos.x = 0;
		}
		else if(pos.x > rect.rect.width/2)
		{
			pos.x = rect.rect.width / 2;
		}
		scroll.content.localPosition = -pos;
	}
	public void Refresh()
	{
		List<GameObject> availableItems = alloter.GetAvailableItems();
		for (int i = 0; i < availableItems.Count; i++)
		{
			DailySignItemVC item_vc = availableItems[i].GetComponent<DailySignItemVC>();
			if(item_vc!=null)
			{
				item_vc.Refresh();
			}
		}
	}
}
