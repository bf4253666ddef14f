/*
 * Serializable union boss state: hp values, time, a battle mode enum, rank entries keyed by string
 * and a list of damage log entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_UnionBossMapEntry_hx
{
    public long hp;
    public long lave;
    public long time;
    public BossMode mode;
    public Dictionary<string, class_RankEntry_hx> rank;
    public List<class_LogEntry_hx> bossLog;

    public enum BossMode
    {
        /// <summary>
        /// Idle is 0, so a default-valued mode reads as Idle; Fighting and Over follow as 1 and 2.
        /// </summary>
        Idle = 0,
        Fighting,
        Over
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_RankEntry_hx
    {
        public int gx;
        public int kill;
        public string name;
        public long hurt;
    };

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_LogEntry_hx
    {
        public long time;
        public string name;
        public string hero;
        public long hurt;
    };
}
