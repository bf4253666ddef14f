/*
 * Shows one miracle sign entry's name and description, taking the times count from the VIP config
 * for the player's current VIP level.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;

using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class MiracleItemVC : M4uContextMonoBehaviour
{
	class_Config_GodSign_hx.class_Entry_hx cfg;
	M4uProperty<int> times = new M4uProperty<int>();
	public int Times { get { return times.Value; } set { times.Value = value; } }
	M4uProperty<string> title = new M4uProperty<string>();
	public string Title { get { return title.Value; } set { title.Value = value; } }
	M4uProperty<string> description = new M4uProperty<string>();
	public string Description { get { return description.Value; } set { description.Value = value; } }

	public void SetData(class_Config_GodSign_hx.class_Entry_hx _cfg)
	{
		cfg = _cfg;
		Title = cfg.name;
		Description = cfg.introduce;
		class_Config_VipList_hx.class_Entry_hx vipCfg = ConfigManager.Inst.config_VipList.Find(RecordManager.rec.vipLevel);
		// Without a matching VIP entry, Times keeps whatever value it had before.
		if(vipCfg != null)
		{
			Times = vipCfg.sign;
		}
	}
}
