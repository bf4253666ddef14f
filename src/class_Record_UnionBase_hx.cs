/*
 * Holds one union's shared info: text fields, power, level and counters, store claims, pending
 * applications keyed by record name, and the member list. FindUser searches that member list by
 * uid. The collections start empty rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_UnionBase_hx
{
    // 军团情报
    public string qq, uid, chant, name, pw, xuanyan, notify;
    // 战斗力 等级  贡献
    public long refresh, power;
    public int level, wealth, sn, exp, mode, id, up;   // refresh:更新时间 
    public string wx;
    // 领取情况
    public Dictionary<string, int> store = new Dictionary<string, int>();
    // 申请列表 recordName
    public Dictionary<string, class_ApplyEntry_hx> apply = new Dictionary<string, class_ApplyEntry_hx>();

    // 玩家情报
    public List<class_Record_UnionMember_hx> palyerInfo = new List<class_Record_UnionMember_hx>();

    #region 查找指定玩家
    public class_Record_UnionMember_hx FindUser(string _uid)
    {
        // Linear scan that returns the first member whose uid equals _uid by ordinal string
        // comparison. It returns null when none matches, including when _uid is null and no member
        // has a null uid.
        for (int i = 0; i < palyerInfo.Count; i++)
        {
            if (palyerInfo[i].uid == _uid)
            {
                return palyerInfo[i];
            }
        }
        return null;
    }
    #endregion 

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_ApplyEntry_hx
    {
        public string recordName;    // 记录名
        public int guanzhiLevel;     // 等级
        public long power;          // 战力
    }
}
