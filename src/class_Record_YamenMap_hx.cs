/*
 * Serializable yamen state: mode, an initHero triple, position lists, score, store counts, refresh
 * and end times, plus an optional battle. The initHero properties pull the hero id, enemy uid and
 * enemy name out of that triple. yamenMode casts mode to an enum. The nested battle type holds
 * attack order, skill, streak, a hero map and random out positions. Each hero's title is worked
 * out from the level-limit config whenever it is read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_YamenMap_hx
{
    public int mode;                            //模式
    public string[] initHero;                   //3个参数：hero + uid + name
    public List<string> outMap;                 //OUT的位置
    public List<string> dareMap;                //可挑战的位置
    public List<string> foreList;               //前期点
    public long score;                          //积分
    public int green;                           //荷包
    /// <summary>
    /// Starts as null; code reading battle must handle the case where it has not been set.
    /// </summary>
    public class_Battle_hx battle = null;       // 战斗情报
    public long refresh;                        //随机刷新时间
    public long end;                            //结束时间
    public Dictionary<string, int> store;       //兑换次数
    public string isget;                        //今日积分奖励领取
    public long ranktime;                       //排行榜查看时间

    #region 属性
    public string initHero_HeroId
    {
        // All three accessors need exactly three elements and otherwise return an empty string.
        // ["h1","u2","n3"] gives "h1", "u2" and "n3", while a two-element array gives an empty
        // string from each.
        get { return initHero == null || initHero.Length != 3 ? string.Empty : initHero[0]; }
    }

    public string initHero_enemyUID
    {
        get { return initHero == null || initHero.Length != 3 ? string.Empty : initHero[1]; }
    }

    public string initHero_enemyName
    {
        get { return initHero == null || initHero.Length != 3 ? string.Empty : initHero[2]; }
    }
    #endregion

    #region 状态 mode
    public YamenMode yamenMode
    {
        // Plain cast, so a mode with no named YamenMode member still casts without an error.
        get { return (YamenMode)mode; }
    }
    #endregion

    #region 战斗

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_Battle_hx
    {
        public int attack;  // 即将出征的武将位置
        public long time;   // 出征武将的时间
        public int skill;   // 技能
        public int successive;  //连续出兵次数

        public class_YamenHero_hx selfInfo;

        public int heroSn;  // 敌方出击武将位置 

        public long score;  // 当前的积分

        /// <summary>
        /// heroMap and outRand start empty, and uid, heroid and name start as empty strings, so a
        /// new battle has no null members there.
        /// </summary>
        public Dictionary<string, class_YamenHero_hx> heroMap = new Dictionary<string, class_YamenHero_hx>();
        public List<string> outRand = new List<string>();  // 随机的 外镇

        // HASH的 NPC HERO 
        public string uid = string.Empty;           // 玩家的 userId 
        public string heroid = string.Empty;        // 武将的 卡牌ID
        public string name = string.Empty;          // 玩家的 名字
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_YamenHero_hx
    {
        public int baoji;    // 暴击率
        public long hp;      // 生命值
        public float rate;  // 出兵机率
        public long power;
        public long less;   //士兵数

        public int levelLimit;
        public int title
        {
            // Computed from config on every read rather than stored; a change to levelLimit is
            // reflected at once.
            get { return ConfigManager.Inst.config_LevelLimitTable.CalcTitleId(levelLimit); }
        }
    }

    #endregion
}
