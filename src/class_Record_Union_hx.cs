/*
 * Holds the player's own union state: group, id, join info, store counts, build, daily
 * contribution, join or leave time and boss counts. IsInUnionCD measures the gap between the
 * simulated server time and that join or leave time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Record_Union_hx
{
    public int group;                   // 军团ID 非0表示在军团
    public int id;                      // 编号  接受邀请或加入军团
    public class_JoinInfo_hx joinInfo;  // 申请招募列表
    public Dictionary<string, int> store = new Dictionary<string, int>();

    public string build;                // 是否建造
    public int gx;                      // 每日可用军团贡献
    public long time;                   // 退出或加入军团的时间
    public Dictionary<string, int> BossMap = new Dictionary<string, int>();

    public bool IsInUnionCD()
    {
        long now = NetConfigManager.Inst.SimServerTime;
        long deltaCD = now - time;
        // True while the gap is under 86400 in SimServerTime units. With time=1000 and now=50000
        // the gap is 49000, so it returns true. A time later than now gives a negative gap, which
        // also returns true.
        return deltaCD < 86400L;
    }

    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_JoinInfo_hx
    {
        public string yes;                                  // 审核共识
        public List<int> req = new List<int>();             // 答复   1/0
    }
}
