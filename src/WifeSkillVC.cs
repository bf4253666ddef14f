/*
 * Displays one skill of one wife and lets the player upgrade it. SetData stores the ids and calls
 * OnChange, which also runs on every record change. OnChange rebuilds the name, level, effect text
 * and cost from the wife's skill record and the skill config. OnClick_Upgrade checks the linked
 * hero and the wife's experience before sending the request, using the cfg and UpgradeCost left by
 * the latest OnChange.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class WifeSkillVC : M4uContextMonoBehaviour {

	bool inited = false;
	void TryInit()
	{
		if (!inited)
		{
			inited = true;
			RecordManager.Inst.onRecordChange += OnChange;
		}
	}
	void OnDestroy()
	{
		RecordManager.Inst.onRecordChange -= OnChange;
	}
	void Awake()
	{
		TryInit();
	}

	public M4uProperty<string> skillName = new M4uProperty<string>();
	public string SkillName
	{
		get { return skillName.Value; }
		set { skillName.Value = value; }
	}
	public M4uProperty<int> level = new M4uProperty<int>();
	public int Level
	{
		get { return level.Value; }
		set { level.Value = value; }
	}

	public M4uProperty<string> currentDesc = new M4uProperty<string>();
	public string CurrentDesc
	{
		get { return currentDesc.Value; }
		set { currentDesc.Value = value; }
	}

	public M4uProperty<string> nextDesc = new M4uProperty<string>();
	public string NextDesc
	{
		get { return nextDesc.Value; }
		set { nextDesc.Value = value; }
	}

	public M4uProperty<int> upgradeCost = new M4uProperty<int>();
	public int UpgradeCost
	{
		get { return upgradeCost.Value; }
		set { upgradeCost.Value = value; }
	}

	public M4uProperty<int> unlockIntimacy = new M4uProperty<int>();
	public int UnlockIntimacy
	{
		get { return unlockIntimacy.Value; }
		set { unlockIntimacy.Value = value; }
	}

	public M4uProperty<bool> unlocked = new M4uProperty<bool>();
	public bool Unlocked
	{
		get { return unlocked.Value; }
		set { unlocked.Value = value; }
	}

	string wifeId = string.Empty;
	string skillId = string.Empty;
	int skillIdx;

	public void SetData(string _wifeId, string _skillId, int _skillIdx)
	{
		wifeId = _wifeId;
		skillId = _skillId;
		skillIdx = _skillIdx;
		OnChange();
	}
	RecordWifeSkill rec;
	Config_WifeSkillTable.Entry cfg;
	public void OnChange()
	{
		Record_Wife wife = RecordManager.Inst.FindWife(wifeId);
		// With no wife record, the displayed values are left as they were.
		if (wife == null) return;
		wife.skillMap.TryGetValue(skillId, out rec);
		cfg = ConfigManager.Inst.FindWifeSkill(skillId);

		SkillName = cfg.wife_skill_name;
		// The shown level is one below the record's level, and a locked skill (islock 0) is shown
		// as level 1.
		Level = rec.level - 1;
		Unlocked = rec.islock != 0;
		if (!Unlocked)
		{
			Level = 1;
		}
		// A nonzero flat bonus is used first; otherwise the rate is shown as a percent. Example:
		// Level 2 with add_hero_sum 50 gives 100 now and 150 next. With rate 1.5 it gives 3.0% and
		// 4.5%.
		if (cfg.add_hero_sum != 0)
		{
			CurrentDesc = string.Format("{0}{1}增加{2}", cfg.heroName, cfg.heroPropName, Level * cfg.add_hero_sum);
			NextDesc = string.Format("{0}{1}增加{2}", cfg.heroName, cfg.heroPropName, (Level + 1) * cfg.add_hero_sum);
		}
		else
		{
			CurrentDesc = string.Format("{0}{1}增加{2:0.0}%", cfg.heroName, cfg.heroPropName, Level * cfg.add_hero_rate);
			NextDesc = string.Format("{0}{1}增加{2:0.0}%", cfg.heroName, cfg.heroPropName, (Level + 1) * cfg.add_hero_rate);
		}
		// Cost of reaching the next shown level, looked up by that level and the 1-based skill
		// index.
		UpgradeCost = ConfigManager.Inst.config_WifeSkillLevelTable.GetExp(Level + 1, skillIdx);
		UnlockIntimacy = cfg.intimacy;
	}

	public void OnClick_Upgrade()
	{
		Record_Wife wife = RecordManager.Inst.FindWife(wifeId);
		if (RecordManager.Inst.func_FindHeroRecord_hx(cfg.influence_hero) == null)
		{
			//弟子未解锁
			MessageVC.Show("弟子未解锁");
		}
		else if (wife.exp < UpgradeCost)
		{
			MessageVC.Show("经验不足");
		}
		else
		{
			DoUpgrade();
		}
	}

	void DoUpgrade()
	{
		// The callback is empty, so the card refreshes only through OnChange when the record
		// changes.
		WifeHandler handler = new WifeHandler(WifeHandler.Module.up, delegate (bool success, object retObj) {
		}, wifeId, string.Empty, skillId);
		handler.func_Send_hx();
	}

}
