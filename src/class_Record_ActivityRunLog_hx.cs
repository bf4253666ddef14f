/*
 * Holds the activities keyed by id plus a task map and a loop counter; IsAnyRankRewardAvailable
 * reports whether any activity's reward check returns Enable.
 */
using System;
using System.Collections.Generic;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_ActivityRunLog_hx
{
    public Dictionary<string, class_Record_ActivityDetail_hx> list;
    public class_Record_ActivityTaskMap_hx taskMap;
    public int loop;
    //是否满足领奖分数线 true:可领奖 false:不可领
    public bool IsAnyRankRewardAvailable()
    {
        if (list != null)
        {
            // Stops at the first Enable. A null or empty list gives false.
            foreach (var itr in list)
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
