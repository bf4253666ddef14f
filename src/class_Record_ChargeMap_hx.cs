/*
 * Holds serializable payment, welfare and mail records. The charge map keeps per-product counts,
 * yearly and monthly subscriptions and cumulative top-up claim lists. The welfare map holds daily
 * sign-in state, the first-charge gift flag and VIP reward flags. The mail record stores rewards
 * as a string-to-count dictionary. Its func_Parse_hx turns that dictionary into ThingGroup items
 * in rewards.
 */
using System;
using System.Collections.Generic;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_ChargeMap_hx
{
    public Dictionary<string, int> Product;
    public class_SubscribeMap_hx ProductYear;
    public class_SubscribeMap_hx ProductMonth;
    public long ProductMiShu;
    public int fistPayGet;

    public int paySn;

    public int AcDaysn;
    public List<string> AcDayGet;

    public int AcSumsn;
    public List<string> AcSumGet;
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_SubscribeMap_hx
    {
        public long gold;
        public long time;
        /// <summary>
        /// Empty public parameterless constructor.
        /// </summary>
        public class_SubscribeMap_hx()
        {
        }
    }
}

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_FuliMap_hx
{
    //每日签到
    public class_SignDay_hx signDay;
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_SignDay_hx
    {//每日签到
        public long refresh;//签到时间
        public int day;//累计签到次数
        public int idx;//签到奖励配置id
    }
    /// <summary>
    /// An object created with new starts at -1, which the field comment reads as not yet claimed.
    /// </summary>
    public int fistPayReward = -1;//首冲礼包领取状态	-1未领取，>0已领取
    public List<int> vipReward;//vip奖励领取情况 【0,1,2】,以vip数组index为准，1已领取，-1禁止领取
}


[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_Mail_hx
{
    public Dictionary<string, long> reward;
    public string title;
    public string sendBy;
    public bool hasGetReward;
    public long send_time;
    public long expired_time;
    public string desc;
    public string id;
    public List<ThingGroup> rewards = new List<ThingGroup>();

    public void func_Parse_hx()
    {
        // The list is rebuilt from scratch, so repeated calls do not duplicate entries. For
        // example, reward {"a":5} yields one ThingGroup("a", 5). A null reward dictionary makes
        // the foreach throw.
        rewards = new List<ThingGroup>();
        foreach (var itr in reward)
        {
            rewards.Add(new ThingGroup(itr.Key, itr.Value));
        }
    }
}
