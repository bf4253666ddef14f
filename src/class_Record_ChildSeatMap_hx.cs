/*
 * Tracks child seats and refreshes each seat's times counter as the simulated server time passes.
 * The map's Update calls every seat's Update and reports whether any of them changed. A seat's
 * Update takes the latest of its own lastUpdateTime, the player record's lastUpdateTime and the
 * seat map's lastUpdateTime. It then adds one to times when a new refresh-interval boundary has
 * been crossed since then, as long as times is below up. The interval length is a static value
 * read once from constant config and shared by all seats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_ChildSeatMap_hx
{
    public int up;
    public int sn;
    public Dictionary<string, class_Record_ChildSeat_hx> map;
    public long lastUpdateTime;

    //  更新体力值和刷新时间
    public bool Update()
    {
        // A null map returns false without touching any seat.
        if (map == null) return false;
        // 检查自己的席位情况-刷新全部的席位
        bool ret = false;
        // Every seat is updated even after one has returned true; the loop does not stop early.
        foreach (var itr in map)
        {
            if (itr.Value.Update()) ret = true;
        }
        return ret;
    }
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_Record_ChildSeat_hx
    {
        public int times;
        public int time;
        public int exp;

        public int up;
        public int level;
        public int levelLimit;

        public long lastUpdateTime;

        /// <summary>
        /// These statics are shared by all seats and loaded only on the first Update.
        /// refreshDuration must be nonzero, because the long divisions below throw
        /// DivideByZeroException on 0.
        /// </summary>
        private static bool inited = false;
        private static long refreshDuration = 0;
        public static void TryInit()
        {
            if (!inited)
            {
                inited = true;
                refreshDuration = ConstantConfigManager.Inst.GetValue<int>("DF_CHIDREN_REFRENSH");
            }
        }
        //  更新体力值和刷新时间
        public bool Update()
        {
            TryInit();
            bool ret = false;
            // Takes the largest of the three timestamps, so the starting point never moves back.
            lastUpdateTime = Math.Max(lastUpdateTime, Math.Max(RecordManager.rec.lastUpdateTime, RecordManager.rec.chidrenSeatMap.lastUpdateTime));
            long serverNow = NetConfigManager.Inst.SimServerTime;

            // Counts whole intervals since time. With time=0, refreshDuration=600,
            // lastUpdateTime=1100 and serverNow=1300, the counts are 1 and 2, so times rises by
            // one if it is below up. Only one is added per call, however many intervals have
            // passed.
            int mLastCount = Mathf.Max(0, (int)((lastUpdateTime - time) / refreshDuration));
            int mCurrentCount = (int)((serverNow - time) / refreshDuration);
            if (mCurrentCount > mLastCount && times < up)
            {
                // 倒数超过刷新间隔才刷新
                times += 1;
                ret = true;
            }

            // 每次查阅完畢後再記錄一次這個時間點。
            lastUpdateTime = serverNow;
            return ret;
        }
    }

}
