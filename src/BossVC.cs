/*
 * Runs the chapter boss screen: when enabled outside the Fight state, it loads the config for the
 * next chapter, hands itself to the fight view and starts it. OnClick_Fight records the boss hp,
 * then sends a battle request. BattleBossHandlerDel reads the reply, fills the reward slots or
 * sets Damage, and passes a FightResult to the fight view. FightAnimEnd then shows either the
 * reward button or the damage panel. The reward click shows a prisoner unlock or returns to the
 * campaign. The public query methods read chapterConfig and the player record, so they depend on
 * OnEnable having set chapterConfig first.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using M4u;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class BossVC : M4uContextMonoBehaviour, BossFightInterface
{
	public GameObject damageNode;
	public Button rewardButton;
	public UIItemAlloter rewardAlloter;
	public BossFightVC fight;
	public CampaignUnlockPrisonerVC unlockPrisoner;

	/// <summary>
	/// Bound value for the damage panel; it is set only when a fight is lost.
	/// </summary>
	public M4uProperty<long> damage = new M4uProperty<long>();

	public long Damage
	{
		get
		{
			return damage.Value;
		}
		set
		{
			damage.Value = value;
		}
	}

	public M4uProperty<string> bossName = new M4uProperty<string>();

	public string BossName
	{
		get
		{
			return bossName.Value;
		}
		set
		{
			bossName.Value = value;
		}
	}

	public HeroVM Hero { get; set; }

	/// <summary>
	/// Set by TryInit; TryInit does no other work.
	/// </summary>
	bool inited;
	class_Config_ChapterEntry_hx chapterConfig;
	long beforeBossHp;
	bool win;
	/// <summary>
	/// Kept between the battle reply and FightAnimEnd, which reads its win flag.
	/// </summary>
	BossFightVC.FightResult fightResult;
	class_RewardRet_hx reward;

	void TryInit()
	{
		if(inited)
		{
			return;
		}
		inited = true;
	}

	void Awake()
	{
		TryInit();
	}

	void OnEnable()
	{
		// While a fight is running the screen is left as it is, so re-enabling it does not restart
		// the fight.
		if(GameStateManager.Inst.curGameStateType == GameStateEnum.Fight)
		{
			return;
		}

		TryInit();

		if(RecordManager.rec != null)
		{
			var chapter = RecordManager.Inst.playerRecord.battleMap.chapter;
			// The record's chapter index is zero-based and config ids start one higher, so index 4
			// loads config 5.
			chapterConfig = ConfigManager.Inst.FindChapterById(chapter + 1);

			fight.SetData(this);
			fight.InitFight();
			fight.gameObject.SetActive(true);
		}
		
		// All result UI starts hidden and appears only after FightAnimEnd.
		damageNode.SetActive(false);
		rewardButton.gameObject.SetActive(false);
		unlockPrisoner.gameObject.SetActive(false);
	}

	void MakeReward(string itemId, long itemNumber)
	{
		// Takes a free slot from the alloter; if none is left, the reward is not shown. The count
		// is cast to int for ItemVC.
		var go = rewardAlloter.FindAvailableItem();
		if(go != null)
		{
			go.SetActive(true);
			var item = go.GetComponent<ItemVC>();
			if(item != null)
			{
				item.SetData(itemId, (int)itemNumber);
			}
		}
	}

	void MakeRewardList(class_RewardRet_hx reward)
	{
		// Clears the slots from any earlier result before filling them, props first and then
		// resources.
		rewardAlloter.ResetAllItems();

		foreach(var pair in reward.props)
		{
			MakeReward(pair.Key, pair.Value);
		}

		foreach(var pair in reward.resource)
		{
			MakeReward(pair.Key, pair.Value);
		}
	}

	void ShowDamage()
	{
		damageNode.SetActive(true);
	}

	void ShowReward(class_RewardRet_hx reward)
	{
		// Only reveals the button, since the reward slots were filled earlier in
		// BattleBossHandlerDel.
		rewardButton.gameObject.SetActive(true);
	}

	IEnumerator Show()
	{
		yield return new WaitForSeconds(0.5f);
		MessageVC.Show("使用万年灵乳即可重置弟子出战次数！");
	}

	public void OnClick_DamageReport()
	{
		damageNode.SetActive(false);
		
		// With no hero name set on the fight view, a hint message appears half a second after the
		// panel closes.
		if(string.IsNullOrEmpty(fight.Hero.Name))
		{
			StartCoroutine(Show());
		}
	}

	public void OnClick_Reward()
	{
		var heroImageTransform = fight.transform.Find("HeroButton");
		// Clicks are ignored while the fight view's HeroButton child is hidden.
		if(!heroImageTransform.gameObject.activeSelf)
		{
			return;
		}
		rewardButton.gameObject.SetActive(false);


		// A non-empty unlock_prisoners value from the last battle reply shows the unlock panel and
		// saves that id locally; otherwise the game returns to the campaign and opens the chapter
		// story.
		if(battleRet != null && !string.IsNullOrEmpty(battleRet.extension.unlock_prisoners))
		{
			unlockPrisoner.SetData(battleRet.extension.unlock_prisoners, fight.BossTexture);
			unlockPrisoner.gameObject.SetActive(true);
			LocalSaveManager.Inst.SetString(LocalSaveManager.LAST_UNLOCK_PRISONER_ID, battleRet.extension.unlock_prisoners);
		}

		else
		{
			GameStateManager.Inst.ToState(GameStateEnum.Campaign);
			CommonObjects.Inst.campaignVC.Component.ShowChapterStory();
		}
	}

	public BossFightVC.BossInfo GetBossInfo()
	{
		var bossInfo = new BossFightVC.BossInfo();

		int chapter = RecordManager.Inst.playerRecord.battleMap.chapter;

		bossInfo.name = chapterConfig.boss_name;
		bossInfo.texture = chapterConfig.bossTexture;
		bossInfo.maxHP = chapterConfig.boss_hp;
		bossInfo.hp = RecordManager.rec.battleMap.boss_blood;
		bossInfo.hpSliderStyle = TextSlider.Style.IntFraction;

		// The boss counts as defeated (hp 0) when the record's chapter no longer matches the
		// loaded config. For example, config chapter 5 expects record chapter 4; if the record has
		// moved on to 5, hp becomes 0.
		if(chapter != chapterConfig.chapter - 1)
		{
			bossInfo.hp = 0;
		}
		BossName = bossInfo.name;

		return bossInfo;
	}

	/// <summary>
	/// Returns the usable hero with the highest fightPower. Because the comparison is strict, a tie
	/// keeps the hero met first. Returns an empty string when no hero is usable.
	/// </summary>
	public string DefaultHero()
	{
		var idc = string.Empty;
		class_Record_Hero_hx rh = null;

		foreach(KeyValuePair<string, class_Record_Hero_hx> pair in RecordManager.rec.heroMap)
		{
			string heroId = pair.Key;
			class_Record_Hero_hx recordHero = pair.Value;

			if(checkHeroUsable(heroId) && (rh == null || recordHero.fightPower > rh.fightPower))
			{
				idc = heroId;
				rh = recordHero;
			}
		}

		return idc;
	}

	public void OnClick_Fight(string _heroId)
	{
		heroId = _heroId;
		StartCoroutine(OnClick());
	}

	IEnumerator OnClick()
	{
		var handler = new BattleBossHandler( heroId, BattleBossHandlerDel);
		// Captured before sending so the reply handler can compute the damage dealt.
		beforeBossHp = RecordManager.Inst.playerRecord.battleMap.boss_blood;
		handler.func_Send_hx();
		yield return null;
	}

	string heroId;
	BattleBossHandler.Ret battleRet;
	public void BattleBossHandlerDel(bool success, object retBody)
	{
		battleRet = (BattleBossHandler.Ret)retBody;
		// The fight counts as won only when the reply code equals "1202".
		win = (battleRet.code == "1202");

		reward = battleRet.reward;
		if(win)
		{
			if(reward != null)
			{
				MakeRewardList(reward);
			}
		}
		else
		{
			// Damage is the hp drop across the request, e.g. 1000 before and 700 in the record now
			// gives 300.
			Damage = beforeBossHp - RecordManager.Inst.playerRecord.battleMap.boss_blood;
		}

		fightResult = new BossFightVC.FightResult(win, RecordManager.Inst.playerRecord.battleMap.boss_blood, (int)(beforeBossHp) - RecordManager.Inst.playerRecord.battleMap.boss_blood);
		fight.handleFightResult(fightResult);
	}

	public void FightAnimEnd()
	{
		// Called after the fight animation; the result shown depends on fightResult, which must
		// already be set by BattleBossHandlerDel.
		if(fightResult.win)
		{
			ShowReward(reward);
		}
		else
		{
			ShowDamage();
		}
	}

	public bool checkHeroUsable(string heroId)
	{
		// Status 0 or 2 means usable and 1 means restorable; other values match neither.
		int status = GetHeroStatus(heroId);
		return status == 0 || status == 2;
	}

	public bool checkHeroRestorable(string heroId)
	{
		int status = GetHeroStatus(heroId);
		return status == 1;
	}

	private int GetHeroStatus(string heroId)
	{
		int status = 0;
		// A hero missing from boss_heroMap gets status 0, so it counts as usable.
		if(RecordManager.rec.battleMap.boss_heroMap.ContainsKey(heroId))
		{
			status = RecordManager.rec.battleMap.boss_heroMap[heroId];
		}

		return status;
	}

	public void restoreHero(string heroid)
	{
		var handler = new NewBattleHandler(NewBattleHandler.Module.restore_boss_hero, heroid,
			(bool success, object errorCodeReplyBody) =>
			{
				// On success the battle hero list refreshes; on failure nothing changes.
				if(success)
				{
					CommonObjects.Inst.battleHerolist.Component.RefreshList();
					return;
				}
			});

		handler.func_Send_hx();
	}
}
