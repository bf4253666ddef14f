/*
 * Runs the rank reward panel for one type, personal or union. It shows the reward tiers, a
 * countdown to event close, the player's rank, and a reward status. SetData loads the template
 * config and the highest rewarded rank, rebuilds the tier list, updates the countdown and then
 * calls Refresh. Refresh reads the time field set by the countdown, so the countdown must be
 * updated first. The panel runs SetData on enable and Refresh on each record change. The full
 * ranking is fetched from the server before the detail panel opens, and rewards are claimed with a
 * module chosen by type.
 */
using System.Collections.Generic;
using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class XGSRRankRewardViewVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;
    public XGSRRankDetailVC rankDetail;
    public RewardRiser rewardRiser;

    private class_Config_XGSR_Main_hx.class_Entry_hx cfg;
    public enum EType
    {
        Person,
        Union
    }

    public EType type;

    /// <summary>
    /// This field is never assigned in this class.
    /// </summary>
    private RankHandler.RetBody_Get rankInfo;

    private M4uProperty<string> countDown = new M4uProperty<string>();

    public string CountDown
    {
        get { return countDown.Value; }
        set { countDown.Value = value; }
    }

    private M4uProperty<int> rewardRankNumber = new M4uProperty<int>();

    public int RewardRankNumber
    {
        get { return rewardRankNumber.Value; }
        set { rewardRankNumber.Value = value; }
    }

    private M4uProperty<XGSRRankRewardStatus> rewardStatus = new M4uProperty<XGSRRankRewardStatus>();

    public XGSRRankRewardStatus RewardStatus
    {
        get { return rewardStatus.Value; }
        set { rewardStatus.Value = value; }
    }

    private M4uProperty<string> myRank = new M4uProperty<string>();

    public string MyRank
    {
        get { return myRank.Value; }
        set { myRank.Value = value; }
    }

    public void SetData()
    {
        cfg = RecordManager.Inst.currentXGSREvent.GetEventTemplateConfig();
        if (type == EType.Person)
        {
            RewardRankNumber =
                ConfigManager.Inst.config_xgsr_rank_reward.GetMaxRewardRank(cfg.personal_rank_reward);
        }
        else if (type == EType.Union)
        {
            RewardRankNumber =
                ConfigManager.Inst.config_xgsr_rank_reward.GetMaxRewardRank(cfg.union_rank_reward);
        }

        RefreshRewardList();

        UpdateCountDown();
        Refresh();
    }

    private void OnEnable()
    {
        CommonFunctions.Hide(rankDetail);
        SetData();

        RecordManager.Inst.onRecordChange += Refresh;
    }

    private void OnDisable()
    {
        RecordManager.Inst.onRecordChange -= Refresh;
    }

    /// <summary>
    /// Seconds or ticks left until close; the units are whatever SimServerTime uses.
    /// UpdateCountDown writes it and Refresh reads it.
    /// </summary>
    long time;

    /// <summary>
    /// Recomputes the countdown every frame. Refresh reads this value only when it runs.
    /// </summary>
    private void Update()
    {
        UpdateCountDown();
    }

    void UpdateCountDown()
    {
        time = RecordManager.Inst.currentXGSREvent.xgsrEventTime.close_ts - NetConfigManager.Inst.SimServerTime;
        CountDown = CommonFunctions.MakeCountDownString(time);
    }

    void RefreshRewardList()
    {
        string key = type == EType.Person ? cfg.personal_rank_reward : cfg.union_rank_reward;
        // If the group key is missing, the method returns before ResetAllItems and leaves the
        // existing cards in place.
        if (!ConfigManager.Inst.config_xgsr_rank_reward.typeDict.ContainsKey(key)) return;
        Dictionary<int, List<class_Config_RankList_hx.Entry>> data =
            ConfigManager.Inst.config_xgsr_rank_reward.typeDict[key];
        alloter.ResetAllItems();

        // Adds one card per rank bracket in the dictionary's enumeration order.
        foreach (var pair in data)
        {
            ActivityDetailRewardCardVC arvc = alloter.MakeNewItemAndGetComponent<ActivityDetailRewardCardVC>();
            arvc.SetData(pair.Value);
        }
    }


    public void OnClick_Ranking()
    {
        GetFullRanking();
    }

    void GetFullRanking()
    {
        XGSRHandler.PostBody.Extension body = new XGSRHandler.PostBody.Extension();
        body.key = RecordManager.Inst.currentEventId;
        XGSRHandler handler = new XGSRHandler(XGSRHandler.Module.get_rank, body, (arg1, arg2) =>
        {
            if (arg1)
            {
                // The reply body is not read here. The detail panel reads
                // RecordManager.Inst.currentXGSRRankData, which is expected to hold the fetched
                // ranking.
                ShowRanking();
            }
        });
        handler.func_Send_hx();
    }

    void Refresh()
    {
        // Rank is zero-based; -1 remains only when type is neither Person nor Union.
        int rank = -1;
        if (type == EType.Person)
        {
            rank = RecordManager.Inst.currentXGSRRankData.my_prank[0];
        }
        else if (type == EType.Union)
        {
            rank = RecordManager.Inst.currentXGSRRankData.my_urank[0];
        }

        // Rank 0 shows "1" and rank 999 shows "1000". Negative ranks and ranks of 1000 or more
        // show "1000+".
        if (rank >= 0 && rank < 1000)
        {
            MyRank = (rank + 1).ToString();
        }
        else
        {
            MyRank = "1000+";
        }

        // The checks run in order and the first match wins. An open event with time left always
        // gives TooEarly. With RewardRankNumber 10, rank 9 qualifies and rank 10 gives RankTooLow.
        // Only after both checks pass are the got flags compared against zero.
        if (RecordManager.Inst.currentXGSREvent.is_open && time > 0)
        {
            RewardStatus = XGSRRankRewardStatus.TooEarly;
        }
        else if (rank >= RewardRankNumber || rank < 0)
        {
            RewardStatus = XGSRRankRewardStatus.RankTooLow;
        }
        else if (type == EType.Person && RecordManager.Inst.currentXGSRPersonalData.got_prank_reward != 0)
        {
            RewardStatus = XGSRRankRewardStatus.RewardReceived;
        }
        else if (type == EType.Union && RecordManager.Inst.currentXGSRPersonalData.got_urank_reward != 0)
        {
            RewardStatus = XGSRRankRewardStatus.RewardReceived;
        }
        else
        {
            RewardStatus = XGSRRankRewardStatus.Enable;
        }
    }

    void ShowRanking()
    {
        rankDetail.SetData(type);
        CommonFunctions.Show(rankDetail);
    }

    public void OnClick_GetReward()
    {
        XGSRHandler.PostBody.Extension body = new XGSRHandler.PostBody.Extension();
        body.key = RecordManager.Inst.currentEventId;
        XGSRHandler handler = new XGSRHandler(
            type == EType.Person
                ? XGSRHandler.Module.get_prank_reward
                : XGSRHandler.Module.get_urank_reward, body, (arg1, arg2) =>
            {
                if (arg1)
                {
                    // The cast assumes the reply body for both claim modules is
                    // RetBody_GetRankReward.
                    XGSRHandler.RetBody_GetRankReward retBody = (XGSRHandler.RetBody_GetRankReward)arg2;
                    rewardRiser.ClearItems();
                    rewardRiser.AddThings(retBody.add);
                    rewardRiser.Rise();
                    MessageVC.Show("领取成功");
                }
            });
        handler.func_Send_hx();
    }
}
