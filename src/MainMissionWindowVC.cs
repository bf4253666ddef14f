/*
 * Shows a main mission's details and rewards, claims its reward and can jump to the game state the
 * mission points to. SetData looks the mission up by id and fills the bound properties and reward
 * items; missionCfg then serves the claim, the riser and the jump. A successful claim shows
 * non-hero rewards in the riser, then a coroutine stamps the card, queues any hero reward for the
 * unlock popup, waits one second and either closes or loads the record's next mission before
 * refreshing the home notice. The jump maps the mission's jump index through StatePrior.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class MainMissionWindowVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;
    public GameObject GetRewardButton;
    public GameObject GotStamp;
    public RewardRiser rewardRiser;
    private class_Config_MainMissionTable_hx.Entry missionCfg;
    private M4u.M4uProperty<int> missionId = new M4u.M4uProperty<int>();

	public int MissionId
	{
		get { return missionId.Value; }
		set { missionId.Value = value; }
	}

	private M4u.M4uProperty<string> missionName = new M4u.M4uProperty<string>();

	public string MissionName
	{
		get { return missionName.Value; }
		set { missionName.Value = value; }
	}

    private M4u.M4uProperty<bool> isCurMissionDone = new M4u.M4uProperty<bool>();

	public bool IsCurMissionDone
	{
		get { return isCurMissionDone.Value; }
		set { isCurMissionDone.Value = value; }
	}

    private M4u.M4uProperty<string> intro = new M4u.M4uProperty<string>();

	public string Intro
	{
		get { return intro.Value; }
		set { intro.Value = value; }
	}

    private M4u.M4uProperty<long> progress = new M4u.M4uProperty<long>();

	public long Progress
	{
		get { return progress.Value; }
		set { progress.Value = value; }
	}

    private M4u.M4uProperty<long> conditionValue = new M4u.M4uProperty<long>();

	public long ConditionValue
	{
		get { return conditionValue.Value; }
		set { conditionValue.Value = value; }
	}

    public void SetData(string _missionId)
    {
        missionCfg = ConfigManager.Inst.config_MainMissionTable.Find(_missionId);

        // With an unknown id missionCfg becomes null and the properties and items keep their
        // previous values; only the stamp is hidden.
        if (missionCfg != null)
        {
            MissionId = missionCfg.num;
            MissionName = missionCfg.name;
            Intro = missionCfg.introduce;
            Progress = missionCfg.task.progress;
            ConditionValue = missionCfg.task.ConditionValue;
            IsCurMissionDone = missionCfg.task.IsDone();
            GetRewardButton.SetActive(true);

            alloter.ResetAllItems();
            for (int i = 0; i < missionCfg.rewards.Count; i++)
            {
                GameObject itemObj = alloter.MakeNewItem();
                ItemVC item = itemObj.GetComponent<ItemVC>();
                item.SetData(missionCfg.rewards[i]);
            }
        }

        // Runs for any id, so a freshly loaded mission never shows the claimed stamp.
        GotStamp.SetActive(false);
    }

    public void OnClick_Item(GameObject itemBtn)
    {
        ItemVC item = itemBtn.GetComponent<ItemVC>();
        if (item != null)
        {
            CommonObjects.Inst.itemDetail.Component.gameObject.SetActive(true);
            CommonObjects.Inst.itemDetail.Component.SetData(item.itemId, 1);
        }
    }

    public void OnClick_GetReward()
    {
        // Nothing is sent unless the task reports done.
        if (IsCurMissionDone)
        {
            DoGetReward();
        }
    }

    private void DoGetReward()
    {
        // The claim request uses fixed arguments and carries no mission id.
        TaskHandler handler = new TaskHandler(TaskHandler.Module.reward, 1, 0, string.Empty, (success, ret) =>
        {
            if (success)
            {
                ShowRewardRiser();
                StartCoroutine(GetRewardAnim());
            }
        });
        handler.func_Send_hx();
    }


    private void ShowRewardRiser()
    {
        rewardRiser.ClearItems();
        for (int i = 0; i < missionCfg.rewards.Count; i++)
        {
            // Hero rewards are left out of the riser; CheckRewardHero handles them through the
            // unlock popup instead.
            if (missionCfg.rewards[i].type != ThingType.Hero)
            {
                rewardRiser.AddThing(missionCfg.rewards[i]);
            }
        }
        rewardRiser.Rise();
    }

    private void CheckRewardHero(class_Config_MainMissionTable_hx.Entry missionEntry)
    {
        foreach(ThingGroup reward in missionEntry.rewards)
        {
            if (reward.type == ThingType.Hero)
            {
                RecordManager.Inst.newUnlockHero.Add(reward.id);
                CommonObjects.Inst.unlockNewHero.Component.TryShow();
                // Only the first hero reward is queued and shown.
                break;
            }
        }
    }

    IEnumerator GetRewardAnim()
    {
        GetRewardButton.SetActive(false);
        GotStamp.SetActive(true);
        // Uses missionCfg before the wait, because SetData below may replace it with the next
        // mission.
        CheckRewardHero(missionCfg);

        // The one-second pause keeps the stamp visible before the window closes or changes
        // mission.
        yield return new WaitForSeconds(1.0f);

        // ManTaskReward is read after the claim, so an empty value means no mission remains and
        // the window closes.
        if (string.IsNullOrEmpty(RecordManager.rec.taskMap.ManTaskReward))
        {
            gameObject.SetActive(false);
        }
        else
        {
            SetData(RecordManager.rec.taskMap.ManTaskReward);
        }

        HomeVC home = CommonObjects.Inst.homeUI.Component.GetComponent<HomeVC>();
        home.mainMissionNotice.Refresh();
    }

    /// <summary>
    /// Indexed by the mission's jump field; entries equal to GSInvalid, such as index 0, mean no
    /// jump is made.
    /// </summary>
    private GameStateEnum[] StatePrior =
    {
        GameStateEnum.GSInvalid,
        GameStateEnum.Manage,
        GameStateEnum.Affair,
        GameStateEnum.Wives,
        GameStateEnum.Child,
        GameStateEnum.Marry,
        GameStateEnum.Heroes,
        GameStateEnum.GSInvalid,
        GameStateEnum.Campaign,
        GameStateEnum.Jail,
        GameStateEnum.Palace,
        GameStateEnum.Rank,
        GameStateEnum.PlayerInfo,
        GameStateEnum.College,
        GameStateEnum.Visit,
        GameStateEnum.Yamen,
        GameStateEnum.Union,
        GameStateEnum.Inventory
    };

    private GameStateEnum targetState = GameStateEnum.GSInvalid;

    public void OnClick_Goto()
    {
        // The window closes before the jump check, so it closes even when no state is entered.
        gameObject.SetActive(false);

        targetState = StatePrior[missionCfg.jump];
        if (targetState != GameStateEnum.GSInvalid)
        {
            GameState toState = GameStateManager.Inst.func_FindState_hx(targetState);
            // A nonzero local unlock-all setting skips the state's unlock check.
            bool unlockAnyway = (LocalSaveManager.Inst.GetInt(LocalSaveManager.UNLOCK_ALL_MODULES_KEY, 0) == 0) ? false : true;
            if (!unlockAnyway && !toState.IsUnlocked())
            {
                MessageVC.Show($"解锁条件：{toState.UnlockTip()}");
            }
            else if (toState.needRequest)
            {
                // targetState is a field so OnRequestDone can use it when the request finishes; a
                // false result leaves the player in the current state.
                toState.onRequestDone = OnRequestDone;
                toState.SendRequest();
            }
            else
            {
                GameStateManager.Inst.ToState(targetState);
            }
        }
    }

    private void OnRequestDone(bool enable)
    {
        if (enable)
        {
            GameStateManager.Inst.ToState(targetState);
        }
    }   
}
