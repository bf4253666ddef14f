/*
 * Drives the wife detail screen. SetData loads the WifeVM, plays the wife's sound and refreshes
 * two notice flags, which are recomputed on every record change: one for reward items in stock and
 * one for skills that can be upgraded. The patronize button charges gold before a WifeHandler
 * request whose result opens the DoLove panel. The reward and skill buttons open sub-panels for
 * the current wife.
 */
using System.Collections.Generic;
using UnityEngine;
using M4u;
using XLua;

[Hotfix (HotfixFlag.Stateless)]
public class WifeDetailVC : M4uContextMonoBehaviour {
	bool inited;
	M4uProperty<bool> awardNotice = new M4uProperty<bool> ();
	M4uProperty<bool> skillNotice = new M4uProperty<bool> ();
	[HideInInspector]public string wifeId = string.Empty;
	List<string> awardItems = new List<string> ();
	/// <summary>
	/// Price multiplier for patronize.
	/// </summary>
	int bei = 20;

	public WifeSkillListVC skillList;
	public AwardWifeVC awardWife;

	public WifeVM Wife { get; set; }
	public bool AwardNotice {
		get {
			return awardNotice.Value;
		}

		set {
			awardNotice.Value = value;
		}
	}
	public bool SkillNotice {
		get {
			return skillNotice.Value;
		}
		set {
			skillNotice.Value = value;
		}
	}

	void TryInit () {
		if (!inited) {
			inited = true;
			Wife = new WifeVM ();
			awardItems = ConstantConfigManager.Inst.GetValue<List<string>> ("DF_WIFE_REWARD_PROPS");
			// Refresh is subscribed once and removed again in OnDestroy.
			RecordManager.Inst.onRecordChange += Refresh;
		}
	}

	void OnDestroy () {
		RecordManager.Inst.onRecordChange -= Refresh;
	}

	void OnEnable () {
		TryInit ();
		skillList.gameObject.SetActive (false);
		awardWife.gameObject.SetActive (false);
	}

	bool CheckAwardNotice () {
		var propsMap = RecordManager.rec.propsMap;
		for (int i = 0; i < awardItems.Count; i++) {
			// The flag is set when any configured reward item has a count above zero in the
			// player's props.
			if (propsMap.ContainsKey (awardItems [i]) && propsMap [awardItems [i]] > 0) {
				return true;
			}
		}
		return false;
	}

	// 检查美女技能有没有可升级的
	bool CheckSkillNotice () {
		TryInit ();
		// 遍历美女所有技能，检查是否可升级
		var skillsList = Wife.cfg.skillArray;
		for (int i = 0; i < skillsList.Length; i++) {
			var skillCfg = ConfigManager.Inst.FindWifeSkill (skillsList [i]);
			// 索引技能记录
			RecordWifeSkill skillRec = null;
			Wife.rec.skillMap.TryGetValue (skillsList [i], out skillRec);
			// Skills with no record are skipped, so only skills already opened can raise the
			// notice.
			if (skillRec != null) {
				// 索引到了记录，说明已开启技能，因此为本级提升矩阵
				var skillExpLevel = ConfigManager.Inst.config_WifeSkillLevelTable.GetExp(
					// 该技能已有的级数
					skillRec.level,
					// 索引是从1开始的，故技能是第几个就是第几个的技能序列
					i + 1
				);

				// 对比经验以及亲密度
				if (Wife.rec.exp >= skillExpLevel
					&& Wife.Intymacy >= skillCfg.intimacy
				) {
					// 如果可以，返回true即可
					return true;
				}

			}
		}

		return false;
	}

	public void SetData (string _wifeId) {
		TryInit ();
		// wifeId is set before Refresh, which does nothing while wifeId is empty.
		wifeId = _wifeId;
		Wife.SetData (_wifeId);

		var cfg = ConfigManager.Inst.FindWife (wifeId);
		if (cfg.soundAC != null) {
			UISoundHelper.Inst.PlaySE (cfg.soundAC);
		}

		Refresh ();
	}

	void Refresh () {
		// Record changes may fire before any wife is chosen, when there is no wife data to check.
		if (string.IsNullOrEmpty (wifeId))
			return;
		AwardNotice = CheckAwardNotice ();
		SkillNotice = CheckSkillNotice ();
	}

	public void OnClick_Close () {
		CommonObjects.Inst.wives.Component.ToWifeList ();
	}

	public void OnClick_DoLove () {
		// 确认钱够
		int price = Mathf.Min (Wife.Intymacy * 10 * bei, 1000 * bei);
		UseItemSingleVC.Show (ResourceType.gold, price, "宠幸", delegate(bool yes, int useNumber) {
			if (yes) {
				DoPatronize ();
			}
		});
	}

	void DoPatronize () {
		var handler = new WifeHandler (WifeHandler.Module.patronize, delegate(bool success, object retObj) {
			if (success) {
				var retData = (WifeHandler.class_RetBody_patronize_hx)retObj;
				var babyId = string.Empty;
				// When several children are returned, the last value in the loop is kept.
				if (retData.get_child != null && retData.get_child.Count > 0) {
					foreach (var iter in retData.get_child) {
						babyId = iter.Value;
					}
				}
				// Only the first entry in add is used to open the DoLove panel.
				foreach (var iter in retData.add) {
					CommonObjects.Inst.wives.Component.ShowDoLove (wifeId, iter.Value.intimacy, iter.Value.exp, babyId);
					break;
				}
			}
		}, wifeId, string.Empty, string.Empty);
		handler.func_Send_hx ();
	}

	public void OnClick_Award () {
		// The panel is activated before SetData is called.
		awardWife.gameObject.SetActive (true);
		awardWife.SetData (wifeId);
	}

	public void OnClick_Skill () {
		skillList.gameObject.SetActive (true);
		skillList.SetData (wifeId);
	}
}
