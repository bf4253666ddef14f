/*
 * Describes one activity's timeline and claim state. statusEnum places the current simulated
 * server time into one of four phases using start, end, delay and finish. CheckRewardAvailable
 * combines the status field, the rank info cached in RecordManager under this id and the rank
 * limit from the config list.
 */
using System;
using UnityEngine.Networking;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_ActivityDetail_hx
{
    #region stub
    public int status;   // 处理活动的领取情况
    public long start;
    public long delay;
    public long end;
    public long finish;
    public string id;
    #endregion

    // 活动状态
    public ActivityStatus statusEnum
    {
        get
        {
            var now = NetConfigManager.Inst.SimServerTime;

            // Each range is half-open. With start=100, end=200, delay=300 and finish=400, now=250
            // gives Delaying. Times before start also fall through to Finished.
            if (now >= start && now < end)
            {
                return ActivityStatus.Running;
            }
            else if (now >= end && now < delay)
            {
                return ActivityStatus.Delaying;
            }
            else if (now >= delay && now < finish)
            {
                return ActivityStatus.Finishing;
            }
            else
            {
                return ActivityStatus.Finished;
            }
        }
    }

    //检测领奖条件是否满足
    public ActivityRankRewardStatus CheckRewardAvailable()
    {
        ActivityRankRewardStatus ret = ActivityRankRewardStatus.TooEarly;

        RankHandler.RetBody_Get info;
        // When the id has no cached rank info, info stays null and the method returns TooEarly.
        RecordManager.Inst.activityRankInfo.TryGetValue(id,out info);

        var ary = ConfigManager.Inst.config_RAList.Find(id);

        if(info==null)
        {
            return ActivityRankRewardStatus.TooEarly;
        }
        // Order matters: status 0 wins over rank. A rank equal to ranklimit already counts as too
        // low (rank 10 with limit 10 gives RankTooLow). Code "1000" means Enable, and any other
        // code means RewardReceived.
        if (status == 0)
        {
            ret = ActivityRankRewardStatus.TooEarly;
        }
        else if (info.extension.rank >= ary.ranklimit)
        {
            ret = ActivityRankRewardStatus.RankTooLow;
        }
        else if (info.extension.code=="1000")
        {
            ret = ActivityRankRewardStatus.Enable;
        }
        else
        {
            ret = ActivityRankRewardStatus.RewardReceived;
        }

        return ret;
    }
}
