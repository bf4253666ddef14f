/*
 * Runs the campaign map. It shows the current chapter and one fight point per stage plus a boss
 * point, and starts stage fights or the boss dialogue. UpdateUI reads the battle record on every
 * enable and may start the next fight by itself. Fight points stay locked for 2.6 seconds after
 * each enable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class CampaignVC : M4uContextMonoBehaviour
{
	public Button closeButton;
	public Text chapterName;
	public Image chapterBG;
	public Text storyTitle;
	public Text storyText;
	public GameObject fightPointParent;
	private List<FightPointVC> fightPoints;
	private FightPointVC fightBossPoint;

	public ChapterStoryVC chapterStory;
	public DialogueVC dialogue;
	public Image dialogueChapterBG;

	public PlayerVM Player { get; set; }

	public GameObject go;
	public bool isLian;
	
	private void Awake()
	{
		Player = new PlayerVM();
		
		chapterStory.gameObject.SetActive(false);

        // The last FightPointVC in hierarchy order is the boss point and the rest are stages, so
        // the parent needs at least one child point.
        FightPointVC[] arr = fightPointParent.GetComponentsInChildren<FightPointVC>();
        fightPoints = new List<FightPointVC>(arr);
		fightBossPoint = fightPoints[fightPoints.Count - 1];
		fightPoints.RemoveAt(fightPoints.Count - 1);
	}

	[HideInInspector]
	public float enableTime { get; private set; }
	void OnClick_Close()
	{
		GameStateManager.Inst.ToState(GameStateEnum.City);
	}

	public void OnClick_Fight(GameObject _go)
	{
		// At the last chapter index a notice is shown and no fight starts.
		if(RecordManager.rec.battleMap.chapter == ConfigManager.Inst.config_ChapterTable.maxChapterId - 1)
		{
			MessageVC.Show(TextRes.Get("Msg_MaxChapterNotice", null));
			return;
		}

		var r = RecordManager.Inst.playerRecord.battleMap;
		// A non-zero atk_read starts the fight at once; otherwise the server is told first and
		// AtkReadCallback continues.
		if(r.atk_read != 0)
		{
			StartFight();
		}
		else
		{
			var handler = new AtkReadHandler(AtkReadCallback);
			handler.func_Send_hx();
		}
	}

	void StartFight()
	{
		CommonObjects.Inst.fightVC.Component.gameObject.SetActive(true);
	}

	void ShowDialogue()
	{
		dialogue.onDialogueEnd = StartFight;
		dialogue.InitWithStage(RecordManager.Inst.playerRecord.battleMap.chapter + 1, RecordManager.Inst.playerRecord.battleMap.stage + 1);
		dialogueChapterBG.sprite = chapterBG.sprite;
		dialogue.StartDialogue();
	}

	void AtkReadCallback(int statusCode)
	{
		if(statusCode == (int)ReturnCode.EnumSuccess)
		{
			// Chapters above index 3 play a stage dialogue before the fight; earlier ones go
			// straight to the fight view.
			if(RecordManager.Inst.playerRecord.battleMap.chapter > 3)
			{
				ShowDialogue();
			}
			else
			{
				OnDialogueEnd();
			}
		}
	}

	void OnDialogueEnd()
	{
		CommonObjects.Inst.fightVC.Component.gameObject.SetActive(true);
	}

	public void OnClick_FightBoss()
	{
		// Clearing isFight stops UpdateUI from starting a stage fight by itself.
		CommonObjects.Inst.fightVC.Component.isFight = false;
		dialogue.onDialogueEnd = OnDialogueEnd_Boss;
		dialogue.InitWithChapterBoss(RecordManager.Inst.playerRecord.battleMap.chapter + 1);
		dialogueChapterBG.sprite = chapterBG.sprite;
		dialogue.StartDialogue();
	}

	void OnDialogueEnd_Boss()
	{
		GameStateManager.Inst.ToState(GameStateEnum.Boss);
	}

	public void UpdateUI()
	{
		var r = RecordManager.Inst.playerRecord.battleMap;
		Player.OnChange();

		this.UpdateChapter(r);

		for(int i = 0; i < fightPoints.Count; ++i)
		{
			// With stage 2, points 0 and 1 show Passed, point 2 shows Fighting and the rest are
			// hidden. From stage 5 on, no point is in Fighting and the boss point is shown.
			if(i < r.stage)
			{
                fightPoints[i].gameObject.SetActive(true);
                fightPoints[i].SetState(FightPointVC.State.Passed);
			}
			else if(i == r.stage && i < 5)
			{
                fightPoints[i].gameObject.SetActive(true);
                fightPoints[i].SetState(FightPointVC.State.Fighting);
			}
			else
			{
				fightPoints[i].gameObject.SetActive(false);
			}
		}

		fightBossPoint.gameObject.SetActive(r.stage >= 5);

		// Starts the next stage fight by itself when the fight view's isFight is set, soldiers
		// remain and boss_blood is 0.
		if(CommonObjects.Inst.fightVC.Component.isFight && RecordManager.Inst.playerRecord.soldier > 0 && RecordManager.Inst.playerRecord.battleMap.boss_blood == 0)
		{
			OnClick_Fight(go);
		}
	}

	void OnEnable()
	{
		// This check reads the chapter name from the previous UpdateChapter, because UpdateUI runs
		// after it. When it matches, the one-time flag is cleared and saved before the tutorial is
		// shown.
		if(LocalSaveManager.Inst.isLian && chapterName.text.Equals("筑基之道"))
		{
			LocalSaveManager.Inst.isLian = false;
			LocalSaveManager.Inst.Save();
            CommonObjects.Inst.unlockNewHero.Component.TutorDoShow(1);
		}

		enableTime = Time.time;
		UpdateUI();
		dialogue.gameObject.SetActive(false);
		// Points are locked now and unlocked by the coroutine. Disabling the object stops that
		// coroutine, and the next enable starts a new one.
		SetFightPointsInteractable(false);
		StartCoroutine(DelayActivateFightPoints());
	}

	IEnumerator DelayActivateFightPoints()
	{
		yield return new WaitForSeconds(2.6f);
		SetFightPointsInteractable(true);
	}

	void SetFightPointsInteractable(bool _interactable)
	{
		for(int i = 0; i < fightPoints.Count; ++i)
		{
			if(fightPoints[i].button == null)
			{
				continue;
			}
			fightPoints[i].button.interactable = _interactable;
		}

		if(fightBossPoint.button != null)
		{
			fightBossPoint.button.interactable = _interactable;
		}
	}

	public void ShowChapterStory()
	{
		chapterStory.gameObject.SetActive(true);
	}

	void UpdateChapter(RecordBattle battleRecord)
	{
		var chapterId = battleRecord.chapter + 1;
		var data = ConfigManager.Inst.FindChapterById(chapterId);
		if(data != null)
		{
			chapterName.text = data.name;
			chapterBG.sprite = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.chapterBGPath, data.background));
			storyTitle.text = data.name;
			storyText.text = data.introduce;
		}
		else
		{
			// With no config for the chapter, all chapter text and the background are cleared.
			chapterName.text = string.Empty;
			chapterBG.sprite = null;
			storyTitle.text = string.Empty;
			storyText.text = string.Empty;
		}

	}
}
