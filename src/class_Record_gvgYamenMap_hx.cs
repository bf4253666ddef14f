/*
 * Same shape as the yamen record but for the group mode. It has the mode, the initHero triple and
 * its three accessors, position lists, score, store counts and an optional battle with a hero map.
 * It also adds a GVG block with its own timing, result, score list and join flags. The initHero
 * properties return an empty string unless the array has exactly three elements. Each hero's title
 * is worked out from the level-limit config whenever it is read. The GVG class is declared without
 * the Serializable and Hotfix attributes that the other types here carry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_gvgYamenMap_hx
{
    public int mode;                            //模式
    public string[] initHero;                   //3个参数：hero + uid + name
    public List<string> outMap;                 //OUT的位置
    public List<string> dareMap;                //可挑战的位置
    public List<string> foreList;               //前期点
    public long score;                          //积分
    public int green;                           //荷包
    public class_Battle_hx battle = null;       // 战斗情报
    public long refresh;                        //随机刷新时间
    public long end;                            //结束时间
    public Dictionary<string, int> store;       //兑换次数
    public string isget;                        //今日积分奖励领取
    public long ranktime;                       //排行榜查看时间
    /// <summary>
    /// Null until set, like battle; readers must check it before using start, end or score.
    /// </summary>
    public GVG gvg = null;

    #region 属性
    public string initHero_HeroId
    {
        // Needs exactly three elements; for example, a null array or one with four elements
        // returns an empty string from all three accessors.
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
        // Direct cast of mode with no range check.
        get { return (YamenMode)mode; }
    }
    #endregion

    #region 战斗

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_Battle_hx
    {
        public int attack;  // 即將出征的武將位置
        public long time;   // 出征武將的時間
        public int skill;   // 技能
        public int successive;  //连续出兵次数

        public class_YamenHero_hx selfInfo;

        public int heroSn;  // 敌方出击武将位置 

        public long score;  // 当前的积分

        /// <summary>
        /// The collections start empty and the three identity strings start as empty strings.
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
        public float rate;  // 出戰機率
        public long power;
        public long less;   //士兵数

        public int levelLimit;
        public int title
        {
            get
            {
                // Looked up again on every read, so it always follows the current levelLimit.
                return ConfigManager.Inst.config_LevelLimitTable.CalcTitleId(levelLimit);
            }
        }
    }

    #endregion
}


/// <summary>
/// Holds the group battle's timing, win flag, the player's scores, and the get and join flags.
/// </summary>
public class GVG
{
    public long start;
    public long end;
    public long finish;
    public string id;
    public bool suc;        // GvG结果
    /// <summary>
    /// Starts as null unless it is filled in; nothing here creates the list.
    /// </summary>
    public List<int> score;     //记录自己的成绩
    public bool get;
    public bool join;

}
