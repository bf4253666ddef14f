/*
 * Shows one ranked activity: its name, icon, time window and a live countdown, the reward tiers
 * for the current loop, and the player's rank and reward-claim state fetched from the server.
 * SetData must run first, because it stores the config entry and the run record that every other
 * method reads. It fills the bindings, builds the reward cards, starts the countdown and sends the
 * rank request. Update then keeps the countdown ticking. The rank reply is cached in rankInfo,
 * which the ranking panel and the reward panel both read later, and a successful reward claim
 * sends the rank request again.
 */
using M4u;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;


[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityDetailVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;

    /// <summary>
    /// Config entry and run record for the shown activity, both set only in SetData.
    /// </summary>
    class_Config_RAList_hx.class_Entry_hx cfg;
    class_Record_ActivityDetail_hx rec;
    /// <summary>
    /// Last successful rank reply; it stays null until the first rankinfo request succeeds.
    /// </summary>
    RankHandler.RetBody_Get rankInfo;
    
    M4uProperty<string>         activityName = new M4uProperty<string>();
    M4uProperty<Sprite>         iconTexture = new M4uProperty<Sprite>();
    M4uProperty<string>         startTime = new M4uProperty<string>();
    M4uProperty<string>         endTime = new M4uProperty<string>();
    M4uProperty<string>         countDown = new M4uProperty<string>();
    M4uProperty<int>            status = new M4uProperty<int>();
    M4uProperty<string>         valueName = new M4uProperty<string>();
    M4uProperty<int>            rewardRankNumber = new M4uProperty<int>();
    M4uProperty<ActivityRankRewardStatus>      rewardStatus = new M4uProperty<ActivityRankRewardStatus>();
    M4uProperty<string>         myRank = new M4uProperty<string>();
    public string ActivityName { get { return activityName.Value; } set { activityName.Value = value; } }
    public Sprite IconTexture { get { return iconTexture.Value; } set { iconTexture.Value = value; } }
    public string StartTime { get { return startTime.Value; } set { startTime.Value = value; } }
    public string EndTime { get { return endTime.Value; } set { endTime.Value = value; } }
    public string CountDown { get { return countDown.Value; } set { countDown.Value = value; } }
    public int Status { get { return status.Value; } set { status.Value = value; } }
    public string ValueName { get { return valueName.Value; } set { valueName.Value = value; } }
    public int RewardRankNumber { get { return rewardRankNumber.Value; } set { rewardRankNumber.Value = value; } }
    public ActivityRankRewardStatus RewardStatus { get { return rewardStatus.Value; } set { rewardStatus.Value = value; } }
    public string MyRank { get { return myRank.Value; } set { myRank.Value = value; } }

    /// <summary>
    /// Bindings are filled before the three refresh calls, because RefreshRewardList and Refresh
    /// read cfg and rec directly.
    /// </summary>
    public void SetData(class_Config_RAList_hx.class_Entry_hx _cfg, class_Record_ActivityDetail_hx _rec)
    {
        cfg = _cfg;
        rec = _rec;
        
        ActivityName = cfg.cb_name;
        IconTexture = cfg.iconSprite;
        StartTime = CommonFunctions.MakeDataTimeString(rec.start, "mm月dd日hh点");
        EndTime = CommonFunctions.MakeDataTimeString(rec.end, "mm月dd日hh点");
        Status = rec.status;
        ValueName = cfg.cbTypeName;
        RewardRankNumber = cfg.ranklimit;
        RefreshRewardList();
        UpdateCountDown();
        Refresh();
    }

  void OnEnable()
    {
    }

    /// <summary>
    /// Runs every frame, so the countdown follows the simulated server time without any timer of
    /// its own.
    /// </summary>
    void Update()
    {
        UpdateCountDown();
    }

    void UpdateCountDown()
    {
        // Update can run before SetData has stored a record, so this returns early instead of
        // reading a null rec.
        if (rec == null)
        {
            return;
        }

        // Seconds left until the activity ends; once the end has passed this value is negative and
        // goes to MakeCountDownString as it is.
        long interval = rec.end - NetConfigManager.Inst.SimServerTime;
        CountDown = CommonFunctions.MakeCountDownString(interval);
    }

    /// <summary>
    /// Picks either the first-round or the repeat-round reward table, then creates one reward card
    /// for each rank bracket in that table.
    /// </summary>
    void RefreshRewardList()
    {
        int loopTime = RecordManager.Inst.activityRunLog.loop;

        // For the last activity, once it has left the init state, the loop count is lowered by one
        // and clamped at 0. For example, loop 1 becomes 0 and selects cfg.rank, while loop 2
        // becomes 1 and selects cfg.rankloop.
        if (cfg.isLastActivity && rec.statusEnum != ActivityStatus.init)
        {
            loopTime = Mathf.Max(0, loopTime - 1);
        }

        string rankTypeKey = cfg.rank;
        if (loopTime > 0)
        {
            rankTypeKey = cfg.rankloop;
        }
        // If the key is not in the table, this returns before ResetAllItems, so any cards from an
        // earlier call stay on screen.
        if (!ConfigManager.Inst.config_RankList.typeDict.ContainsKey(rankTypeKey))
        {
            return;
        }

        Dictionary<int, List<class_Config_RankList_hx.Entry>> pfDict = ConfigManager.Inst.config_RankList.typeDict[rankTypeKey];

        alloter.ResetAllItems();

        foreach (var kv in pfDict)
        {
            GameObject item = alloter.MakeNewItem();
            ActivityDetailRewardCardVC vc = item.GetComponent<ActivityDetailRewardCardVC>();
            vc.SetData(kv.Value);
        }
    }



    /// <summary>
    /// Passes the cached reply as it is, so the ranking panel gets null if no rank reply has
    /// arrived yet.
    /// </summary>
    public void OnClick_Ranking()
    {
        ShowRanking(rankInfo);
    }


    /// <summary>
    /// Asks the server for this activity's rank info and then works out the reward state and the
    /// rank text from the reply; a failed request changes nothing.
    /// </summary>
    void Refresh()
    {
        ActivityHandler handler = new ActivityHandler(ActivityHandler.Module.rankinfo, 0, 0, string.Empty, 0, cfg.cb_id, delegate (bool success, object ret)
        {
            if (success)
            {
                rankInfo = (RankHandler.RetBody_Get)ret;
                // The checks run in this order: TooEarly while the activity is still init, then
                // RankTooLow for a negative rank or one at or past ranklimit, and only then the
                // reply code, where "1000" gives Enable and any other code gives RewardReceived.
                if (Status == (int)ActivityStatus.init)
                {
                    RewardStatus = ActivityRankRewardStatus.TooEarly;
                }
                else
                {
                    if (rankInfo.extension.rank < 0 || rankInfo.extension.rank >= cfg.ranklimit)
                    {
                        RewardStatus = ActivityRankRewardStatus.RankTooLow;
                    }
                    else
                    {
                        if (rankInfo.extension.code == "1000")
                        {
                            RewardStatus = ActivityRankRewardStatus.Enable;
                        }
                        else
                        {
                            RewardStatus = ActivityRankRewardStatus.RewardReceived;
                        }
                    }
                }
                // The rank is zero-based, so it is shown plus one: rank 0 shows "1" and rank 999
                // shows "1000". A rank of 1000 or more, or a negative rank, shows "1000+".
                if (rankInfo.extension.rank >= 0 && rankInfo.extension.rank < 1000)
                {
                    MyRank = (rankInfo.extension.rank + 1).ToString();
                }
                else
                {
                    MyRank = "1000+";
                }
            }
        }, string.Empty);
        handler.func_Send_hx();
    }


    /// <summary>
    /// Fills the shared ranking panel with the reply and the score label, then shows it; SetData on
    /// that panel reads _ret.rank, so _ret must not be null.
    /// </summary>
    void ShowRanking(RankHandler.RetBody_Get _ret)
    {
        CommonObjects.Inst.activity.Component.ranking.SetData(_ret, ValueName);
        CommonObjects.Inst.activity.Component.ranking.gameObject.SetActive(true);
    }


    /// <summary>
    /// Claims the rank reward, shows the reward popup with the cached zero-based rank, then fetches
    /// the rank again so RewardStatus moves off Enable.
    /// </summary>
    public void OnClick_GetReward()
    {
        ActivityHandler handler = new ActivityHandler(ActivityHandler.Module.rankreward, 0, 0, string.Empty, 0, cfg.cb_id, delegate (bool success, object ret)
        {
            if (success)
            {
                ActivityHandler.RetBody_RankReward retBody = (ActivityHandler.RetBody_RankReward)ret;
                CommonObjects.Inst.activity.Component.getReward.SetData(retBody.rewards, rankInfo.extension.rank);
                CommonObjects.Inst.activity.Component.getReward.gameObject.SetActive(true);
                Refresh();
            }
        }, string.Empty);
        handler.func_Send_hx();
    }
}
