/*
 * Holds the activities keyed by id in KFlist plus a task map and a loop counter.
 * IsAnyRankRewardAvailable reports whether any activity's reward check returns Enable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_YamenActivityRunLog_hx
{
    public Dictionary<string, class_Record_ActivityDetail_hx> KFlist;
    public class_Record_ActivityTaskMap_hx taskMap;
    public int loop;
    //是否满足领奖分数线 true:可领奖 false:不可领
    public bool IsAnyRankRewardAvailable()
    {
        if (KFlist != null)
        {
            // Returns true at the first Enable. A null or empty KFlist gives false.
            foreach (var itr in KFlist)
            {
                if (itr.Value.CheckRewardAvailable() == ActivityRankRewardStatus.Enable)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
