/*
 * Shows one wife's skills. SetData loads her config, updates the WifeVM created once in Awake, and
 * fills the alloter with one WifeSkillVC per configured skill.
 */
using UnityEngine;
using M4u;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class WifeSkillListVC : M4uContextMonoBehaviour
{
	bool inited = false;
	void TryInit()
	{
		if (!inited)
		{
			inited = true;
			Wife = new WifeVM();
		}
	}
	void Awake()
	{
		TryInit();
	}

	public UIItemAlloter alloter;
	public WifeVM Wife { get; set; }
	public string wifeId;
	public Config_WifeTable.Entry wifeCfg;

	public void SetData(string _wifeId)
	{
		wifeId = _wifeId;
		wifeCfg = ConfigManager.Inst.FindWife(wifeId);
		Wife.SetData(wifeId);

		RefreshSkillList();

	}

	void RefreshSkillList()
	{
		alloter.ResetAllItems();
		for (int iLoop = 0; iLoop < wifeCfg.skillArray.Length; iLoop++)
		{
			GameObject card = alloter.FindAvailableItem();
			if (card != null)
			{
				card.SetActive(true);
				WifeSkillVC vc = card.GetComponent<WifeSkillVC>();
				// Skills are numbered from 1 in array order, and that index picks the cost entry
				// in WifeSkillVC.
				vc.SetData(wifeId, wifeCfg.skillArray[iLoop], iLoop + 1);
			}
		}
	}

}
