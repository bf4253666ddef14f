/*
 * Fills one row of the one-key report with a wife's icon, the experience she gained and a miracle
 * count derived from her luck reward.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class WifeOneKeyReportItemVC : M4uContextMonoBehaviour
{
	M4uProperty<Sprite> wifeTexture = new M4uProperty<Sprite>();
	public Sprite WifeTexture
	{
		get { return wifeTexture.Value; }
		set { wifeTexture.Value = value; }
	}

	M4uProperty<string> propName = new M4uProperty<string>();
	public string PropName
	{
		get { return propName.Value; }
		set { propName.Value = value; }
	}

	M4uProperty<int> expNum = new M4uProperty<int>();
	public int ExpNum
	{
		get { return expNum.Value; }
		set { expNum.Value = value; }
	}

	M4uProperty<int> miracleNum = new M4uProperty<int>();
	public int MiracleNum
	{
		get { return miracleNum.Value; }
		set { miracleNum.Value = value; }
	}

	string wifeId;
	WifeHandler.RetBody_random.Add data;
	public void SetData(string _wifeId, WifeHandler.RetBody_random.Add _data)
	{
		wifeId = _wifeId;
		data = _data;
		PropName = TextRes.Get("WifePropName_Exp");
		ExpNum = data.exp;
		if (data.LuckReward > 1)
		{
			// Integer division with a floor of 1: LuckReward 3 gives 1, and 15 gives 2.
			MiracleNum = Mathf.Max(1, data.LuckReward / 7);
		}
		else
		{
			MiracleNum = 0;
		}
		Config_WifeTable.Entry cfg = ConfigManager.Inst.FindWife(wifeId);
		// When no config entry exists, the icon keeps whatever sprite the row held before.
		if (cfg != null)
		{
			WifeTexture = cfg.iconTexture;
		}
	}
}
