/*
 * Defines the serializable player record types and the timers that advance them. The main record's
 * Update runs at most once per second of game time. On each such pass it clears daily charge data
 * when the simulated server date rolls over, and in the Home state it ticks the produce, shelter,
 * paternity and child-seat counters. If any of them reports a change, RecordManager refreshes the
 * record once. The produce and shelter counters count refresh periods since their base time and
 * add at most one use per call while below a cap. Hero talent and skill records check whether an
 * upgrade is affordable within a config level limit.
 */
using XLua;
using System;
using System.Collections.Generic;

using UnityEngine;
using System.Linq;

[Hotfix]
[Serializable]
public class Record_Plot
{
	// 本回合伤害
	public int integral;
	// 积累伤害
	public int score;
	public Dictionary<string,int> store = new Dictionary<string, int>();
	// 本回合存活局数
	public int bkt;
	// 长生效果
	public long hurt;
	// 自动挑战波数
	public int wave;
	// BOSS血量
	public long hp;
    //盘的存储
    public Dictionary<string, int> battleOut;
    //boss存储
    public Dictionary<string, int> bossOut;
}

[Hotfix]
[Serializable]
public class Record_WorldBoss
{
    public long hp;

    public long power;

    public void func_Set_hx()
    {
        // Hands this object itself to the plot component's gourdin, so later changes to either
        // side are shared.
        CommonObjects.Inst.plot.Component.gourdin.bossRec = this;
    }
}
    
[Hotfix]
[Serializable]
public class RecordMarry
{
	public Dictionary<string,class_Record_OthersChild_hx> marryReq = new Dictionary<string, class_Record_OthersChild_hx>();

	public Dictionary<string,class_Record_OthersChild_hx> marrySuc = new Dictionary<string, class_Record_OthersChild_hx>();
}

[Hotfix]
[Serializable]
public class RecordBattle
{
	public int chapter;

	public int stage;

	public int step;
	/// <summary>
    /// 本人
    /// </summary>
	public long power;
    /// <summary>
    /// 士兵
    /// </summary>
	public long soldiers;

	public int atk_read; /// < optional , 0 未出牌 ， 1已出牌

	/// 以下都国家战所需数据
    /// <summary>
    /// 血量
    /// </summary>
	public long boss_blood;

	public long last_time;

    public Dictionary<string, int> boss_heroMap;
}

[Hotfix]
[Serializable]
public class class_Record_Hero_hx
{
	public int talentSn;
	/// <summary>
	/// 武学经验
	/// </summary>
	public long bookExp;
    /// <summary>
    /// 学识经验
    /// </summary>
	public int skillExp;
	/// <summary>
	/// 武学成长
	/// </summary>
	public class_Record_HeroTalent_hx[] talentMap;
	/// <summary>
	///武力成长
	/// </summary>
	public int talentForce;
    /// <summary>
    /// 智力成长
    /// </summary>
    public int talentIntelligence;
    /// <summary>
    /// 政治成长
    /// </summary>
    public int talentPolitical;
    /// <summary>
    /// 魅力成长
    /// </summary>
    public int talentCharm;

    /// <summary>
    /// 名士技能
    /// </summary>
    public RecordHeroSkillMap skillMap;
	/// <summary>
    /// 人物光环
    /// </summary>
	public Dictionary<string,RecordHeroAura> auraMap;

	public int level;

	public int levelLimit;

    public long property;
    /// <summary>
    /// 武力
    /// </summary>
	public long force;
    /// <summary>
    /// 智力
    /// </summary>
    public long intelligence;
    /// <summary>
    /// 政治
    /// </summary>
    public long political;
    /// <summary>
    /// 魅力
    /// </summary>
    public long charm;

    public string Cloth;
	/// <summary>
	/// 升级消耗经验
	/// </summary>
	public int levelUpCost;

	public Dictionary<HeroPropertyType,RecordHeroProperty> propertyMAP;

    public long fightPower { 
        get
        {
            // For example, talentForce 3, level 10 and force 2000 give 5000·3·10 + 2000 = 152000.
            return 5000 * talentForce * level + force;
        }
    }

    public bool IsTalentUpgradeAvailable()
    {
        // Returns true as soon as any talent accepts the hero's bookExp; an empty talentMap gives
        // false.
        for (int i = 0; i < talentMap.Length; ++i)
        {
            if (talentMap[i].IsUpgradeAvailable(bookExp))
            {
                return true;
            }
        }

        return false;
    }

    public bool IsSkillUpgradeAvailable()
    {
        // Both skills are tested against the same skillExp pool, and either one being upgradable
        // is enough.
        if (skillMap.debate.IsUpgradeAvailable(skillExp)
            || skillMap.learn.IsUpgradeAvailable(skillExp))
        {
            return true;
        }
        return false;
    }
}

[Hotfix]
[Serializable]
public class RecordHeroAura
{
	public int level;
	public float now;
	public float next;
	public int use;
	public int lockup;

	public int islock;
}


[Hotfix]
[Serializable]
public class RecordProduceMap
{
	/// <summary>
	/// up caps how many uses each produce counter can hold, and refresh is the period length they
	/// all share; RecordProduce.Update reads both.
	/// </summary>
	public int up;
	public int refresh;

	public RecordProduce business;
	public RecordProduce agriculture;
	public RecordProduce soldiers;

	public int dayTime;
    /// <summary>
    /// 一键民情
    /// </summary>
    public void OneKey()
    {
        // Each produce type is reset only when the first child of its manage-screen button is
        // active, so the on-screen state decides which counters are cleared.
        if (CommonObjects.Inst.manageVC.Component.bussinessButton.transform.GetChild(0).gameObject.activeSelf)
        {
            business.OneKey();
        }
        if (CommonObjects.Inst.manageVC.Component.agricultureButton.transform.GetChild(0).gameObject.activeSelf)
        {
            agriculture.OneKey();
        }
        if (CommonObjects.Inst.manageVC.Component.soldiersButton.transform.GetChild(0).gameObject.activeSelf)
        {
            soldiers.OneKey();
        }
    }

    public bool Update()
    {
        bool updated = false;
        // All three counters are updated on every call, with no short-circuit, so each one
        // advances its lastUpdateTime even when an earlier one already changed.
        if (business.Update())
        {
            updated = true;
        }
        if (agriculture.Update())
        {
            updated = true;
        }
        if (soldiers.Update())
        {
            updated = true;
        }
        return updated;
    }

    public void SetLastUpdateTime(long _t)
    {
        business.lastUpdateTime = _t;
        agriculture.lastUpdateTime = _t;
        soldiers.lastUpdateTime = _t;
    }
}

[Hotfix]
[Serializable]
public class RecordProduce
{
	public int sum;
	public int daySum;
	public int times;
	public long time;
    public long lastUpdateTime;

    public void OneKey()
    {
        // Clears the count and restarts the period at the current simulated server time, so the
        // next use arrives one refresh period later.
        times = 0;
        time = NetConfigManager.Inst.SimServerTime;
    }

    public bool Update()
    {
        lastUpdateTime = Math.Max(lastUpdateTime,RecordManager.rec.lastUpdateTime);//保证每次上次时间最新

        bool updated = false;

        long currCloud = NetConfigManager.Inst.SimServerTime;

        // The period length comes from the main record's produce map and is shared by business,
        // agriculture and soldiers.
        int refreshDuration = RecordManager.rec.produceMap.refresh;

        // Both counts are whole refresh periods since time, and the begin count is clamped at 0.
        // For example, time 0, refresh 600, last update 1100 and now 1300 give begin 1 and final
        // 2, so one use is added if times is below up. At most one use is added per call, however
        // many periods have passed.
        int beginCount = Mathf.Max (0,(int)((lastUpdateTime - time) / refreshDuration));
        int finalCount = (int)((currCloud - time) / refreshDuration);//已放置次数

        if (finalCount > beginCount && times < RecordManager.rec.produceMap.up) 
        {
            times++;
            updated = true;
        }

        // Saved even when nothing was added, so periods that pass while the counter is at its cap
        // are not counted later.
        lastUpdateTime = currCloud;

        return updated;
    }
}

[Hotfix]
[Serializable]
public class class_Record_HeroTalent_hx
{
	public string id;

	public int tp;

	public int score;

	public int quality;

	public int level;

    public int upgradeBookExp
    {
        get
        {
            // Needs 200 book experience per quality point; for example, quality 3 needs 600.
            return quality * 200;
        }
    }

    public float scrollUpgradeRate
    {
        get
        {
            // For example, quality 4 gives 0.25.
            return 1f / quality;
        }
    }

    public int nextScore
    {
        // For example, level 2 with quality 3 gives 9.
        get { return (level + 1) * quality; }
    }

    public bool isMaxLevel
    {
        get
        {
            // Talents and skills both read DF_MK_BOOK_LEVEL_UP as their level limit.
            int maxLevel = ConstantConfigManager.Inst.GetValue<int>("DF_MK_BOOK_LEVEL_UP");
            return level >= maxLevel;
        }
    }

    /// <summary>
    /// The max-level check comes first; after that, bookExp equal to upgradeBookExp is already
    /// enough.
    /// </summary>
    public bool IsUpgradeAvailable(long _heroBookExp)
    {
        if (isMaxLevel)
        {
            return false;
        }

        if (_heroBookExp < upgradeBookExp)
        {
            return false;
        }
        return true;
    }

}

[Hotfix]
[Serializable]
public class RecordHeroProperty
{
	/// <summary>
	/// 武学
	/// </summary>
	public int talent;
	public int wife;
	public int elixir;
	public int aura;
}

[Hotfix]
[Serializable]
public class RecordHeroSkillMap
{
    public RecordHeroSkill debate;
    public RecordHeroSkill learn;
}

[Hotfix]
[Serializable]
public class RecordHeroSkill
{
    public int level;
    public float now;
    public int use; // 基础学识经验消耗
    public float next;  // 当前等级能力

    public bool isMaxLevel
    {
        get
        {
            int maxLevel = ConstantConfigManager.Inst.GetValue<int>("DF_MK_BOOK_LEVEL_UP");
            return level >= maxLevel;
        }
    }

    /// <summary>
    /// Unlike talents, the cost is the stored use field rather than a quality-based amount;
    /// skillExp equal to use is enough.
    /// </summary>
    public bool IsUpgradeAvailable(int _heroSkillExp)
    {
        if (isMaxLevel)
        {
            return false;
        }

        if (_heroSkillExp < use)
        {
            return false;
        }
        return true;
    }
}

[Hotfix]
[Serializable]
public class class_Record_Master_hx
{
    /// <summary>
    /// 收留上限
    /// </summary>
    public int up;
	public int times;
	public long v1;
	public int v2;
	public long time;
	public int type;
    public long lastUpdateTime;

	/// <summary>
	/// The period length is read from DF_MASTER_RE_TIME on the first Update, not at construction,
	/// and is read only once per instance.
	/// </summary>
	private long refresh;
	private bool inited = false;
	private void TryInit()
	{
		if (!inited) 
		{
			inited = true;
			refresh =  ConstantConfigManager.Inst.GetValue<int>("DF_MASTER_RE_TIME");
		}
	}

    /// <summary>
    /// 更新日常刷新收留设施
    /// </summary>
    /// <returns><c>true</c>, if update was updated, <c>false</c> otherwise.</returns>
	public bool Update()
	{
        bool updated = false;

        TryInit();

        long currCloud = NetConfigManager.Inst.SimServerTime;

        // Same period counting as RecordProduce.Update, but with its own base time and cap, and
        // without the floor from the main record's lastUpdateTime.
        int beginCount = Mathf.Max(0, (int)((lastUpdateTime - time) / refresh));
        int finalCount = (int)((currCloud - time) / refresh);

        if (finalCount > beginCount && times < up)
        {
            times++;
            updated = true;
        }

        lastUpdateTime = currCloud;

        return updated;
	}
}

[Hotfix]
[Serializable]
public class RecordJailMap
{
	public List<string> List;
	public int hp;
	public int up;
	public int check;
	public int fame;
	public int fameUp;
}

[Hotfix]
[Serializable]
public class class_Record_CollegeSeat_hx
{
	public enum CollegeSeatStatus
	{
		Vacant,
		InProgress,
		Completed,
	}

	public string id;
	public int status;
	public long time;

	public CollegeSeatStatus seatStatus {
		get {
			// Casts the stored int straight to the enum: 0 is Vacant, 1 InProgress and 2
			// Completed; the setter writes the enum's int back.
			return (CollegeSeatStatus)status;
		}
		set {
			status = (int)value;
		}
	}
}

[Hotfix]
[Serializable]
public class class_Record_CollegeMap_hx
{
	public int seatSn;

	public List<class_Record_CollegeSeat_hx> seatMap = new List<class_Record_CollegeSeat_hx>();
}

/// <summary>
/// 玩家主档，包括玩家本人的属性和其它数据
/// </summary>
[Hotfix]
[Serializable]
public class class_PlayerRecord_Main_hx
{
    /// <summary>
    /// RecordProduce.Update uses this as a floor for each produce counter's own last update time.
    /// </summary>
    public long lastUpdateTime;

	// 账号信息
	public string uid;

	// 游戏ID
	public string recordId;

    //玩家名
    public string recordName;

	public int login_count;

    /// <summary>
    /// vip等级
    /// </summary>
    public int vipLevel;

    /// <summary>
    /// 官职等级
    /// </summary>
    public int guanzhiLevel;

    /// <summary>
    /// 头像
    /// </summary>
    public string iconId;

    /// <summary>
    /// 官职经验（包括皇帝的荣誉值）
    /// </summary>
    public long guanzhiExp;
    //货币

    /// <summary>
    /// 铜钱
    /// </summary>
	public long copper;
    /// <summary>
    /// 黄金
    /// </summary>
	public long gold;
    /// <summary>
    /// 粮食
    /// </summary>
	public long food;
    /// <summary>
    /// 兵力
    /// </summary>
	public long soldier;
    /// <summary>
    /// 战力
    /// </summary>
	public long power;
    /// <summary>
    /// 武力
    /// </summary>
	public long force;
    /// <summary>
    /// 智力
    /// </summary>
    public long intelligence;
    /// <summary>
    /// 治略
    /// </summary>
    public long political;
    /// <summary>
    /// 魅力
    /// </summary>
    public long charm;

	public string Dress;


	public string id;

    /// <summary>
    /// 衙门状态
    /// </summary>
	public RecordJailMap jailMap;

    /// <summary>
    /// 学堂状态
    /// </summary>
	public class_Record_CollegeMap_hx collegeMap;

    /// <summary>
    /// 妻子属性
    /// </summary>
	public Dictionary<string,Record_Wife> wifeMap;

    /// <summary>
    /// 求子属性
    /// </summary>
	public RecordWifePaternityMap wifePaternityMap;

    /// <summary>
    /// 会客属性
    /// </summary>
	public RecordVisit visitMap;

    /// <summary>
    /// vip
    /// </summary>
	public RecordVip VipMap; 

    /// <summary>
    /// 子嗣
    /// </summary>
	public Dictionary<string,class_Record_Child_hx> chidrenMap;

    /// <summary>
    /// 当前座位属性
    /// </summary>
	public class_Record_ChildSeatMap_hx chidrenSeatMap;

    /// <summary>
    /// 玩家idc
    /// </summary>
	public string playerIdc; 

    /// <summary>
    /// 衣服
    /// </summary>
	public string Clothes;

    /// <summary>
    /// 战斗系统属性
    /// </summary>
	public RecordBattle battleMap = new RecordBattle();

    /// <summary>
    /// 名士属性
    /// </summary>
	public Dictionary<string,class_Record_Hero_hx> heroMap = new Dictionary<string, class_Record_Hero_hx>();

    /// <summary>
    /// 民政系统属性
    /// </summary>
	public RecordProduceMap produceMap = new RecordProduceMap();

    /// <summary>
    /// 道具属性
    /// </summary>
	public Dictionary<string,int> propsMap = new Dictionary<string, int>();

    /// <summary>
    /// 收留系统属性
    /// </summary>
	public class_Record_Master_hx masterMap = new class_Record_Master_hx();

    /// <summary>
    /// 婚配系统属性
    /// </summary>
	public RecordMarry marryMap = new RecordMarry();

    /// <summary>
    /// 玩法属性：洛阳征途、镇压盘、世界BOSS
    /// </summary>
	public Record_Plot PlotMap = new Record_Plot();
    #region DOC_PrivilegesEffectArray
    /// <summary>
    /// 状元银币统计
    /// DOC_PrivilegesEffectArray_YAMEN_COUNT_GET,
    /// </summary>
    public class_Record_YamenMap_hx yamenMap = new class_Record_YamenMap_hx();
    /// <summary>
    /// 状元银币统计
    /// DOC_PrivilegesEffectArray_GVG_COUNT_GET,
    /// </summary>
    public class_Record_gvgYamenMap_hx gvgMap = new class_Record_gvgYamenMap_hx();
    #endregion
    /// <summary>
    /// 组队属性
    /// </summary>
	public Record_Union_hx LMMap = new Record_Union_hx();

    /// <summary>
    /// 课程系统
    /// </summary>
	public class_Record_TaskMap_hx taskMap = new class_Record_TaskMap_hx();

    /// <summary>
    /// 活动系统属性
    /// </summary>
	public class_Record_Activitymap_hx activityMap=new class_Record_Activitymap_hx();

    /// <summary>
    /// 充值属性
    /// </summary>
	public class_Record_ChargeMap_hx chargeMap=new class_Record_ChargeMap_hx();

    /// <summary>
    /// 福利系统
    /// </summary>
	public class_Record_FuliMap_hx fuliMap=new class_Record_FuliMap_hx();

    /// <summary>
    /// 西关送瑞异闻奇谈特有数据
    /// </summary>
    public Dictionary<string, List<string>> clothesMap = new Dictionary<string, List<string>>();

    /// <summary>
    /// 西关送瑞异闻奇谈特有数据
    /// </summary>
    public Dictionary<string, class_Record_XgsrPersonalData_hx> XgsrPersonalData = new Dictionary<string, class_Record_XgsrPersonalData_hx>();

    /// <summary>
    /// 拔河活动
    /// 记录玩家在打比赛时改变的人数
    /// 以及本人是否在线
    /// </summary>
    public Record_PartyMap PartyMap = new Record_PartyMap();

	/// <summary>
	/// Hold the Time.time and the server time of the last full pass; both start at 0.
	/// </summary>
	private float _updateTime;
	private long _updateTimeStamp;
	public void Update()
	{
		float time = Time.time;
		// Calls less than one second after the last full pass return at once; for example, calls
		// 0.4 s and 0.9 s after a pass do nothing.
		if (time - _updateTime < 1.0f) {
			return;
		}

		long cprTimeStamp = NetConfigManager.Inst.SimServerTime;
		// The day check runs before the stamp is saved, so it compares the previous pass with now;
		// on the first pass the stored stamp is 0 and no new day is reported.
		if (CheckNewDay (_updateTimeStamp, cprTimeStamp)) {
			UpdateNewDay ();
		}

		_updateTime = time;
		_updateTimeStamp = cprTimeStamp;

		bool updated = false;

		// Timers tick only in the Home game state, and each one is called even after another has
		// reported a change.
		if (GameStateManager.Inst.curGameStateType == GameStateEnum.Home) {
			if (produceMap.Update ()) {
				updated = true;
			}
			if (masterMap.Update ()) {
				updated = true;
			}
			if (wifePaternityMap.Update ()) {
				updated = true;
			}
			if (chidrenSeatMap.Update ()) {
				updated = true;
			}
		}

		// One record refresh covers any number of changed timers.
		if (updated) {
			RecordManager.Inst.func_UpdateRecord_hx ();
		}
	}

	bool CheckNewDay(long oldTS,long newTS)
	{
		if (oldTS == 0L) {
			return false;
		}

		DateTime oldDate = CommonFunctions.GetTime (oldTS);
		DateTime newDate = CommonFunctions.GetTime (newTS);

		// Only calendar dates are compared, so 23:59 to 00:01 counts as a new day, while a later
		// time on the same date does not.
		if (newDate.Date > oldDate.Date) {
			return true;
		}

		return false;
	}

	public void UpdateNewDay()
	{
		// Clears the daily charge counters and refreshes at once, apart from the timer refresh in
		// Update.
		chargeMap.AcDaysn = 0;
		chargeMap.AcDayGet.Clear ();
		RecordManager.Inst.func_UpdateRecord_hx ();
	}
}

public enum SexType
{
    Unkown,
    Male,
    Female
}
/// <summary>
/// 孩子的资料，包括自己和他人
/// </summary>
[Hotfix]
[Serializable]
public class class_Record_OthersChild_hx
{
    /// <summary>
    /// 名字
    /// </summary>
    public string name;

    /// <summary>
    /// 唯一ID
    /// </summary>
    public string recordId;

    /// <summary>
    /// 父亲
    /// </summary>
    public string father;

    /// <summary>
    /// 性别
    /// </summary>
    public int sex;

    /// <summary>
    /// 过期时间
    /// </summary>
    public long time;

	public SexType sexType
	{
		get
		{
			// Casts sex directly: 0 is Unkown, 1 Male and 2 Female.
			return (SexType)sex;
		}
	}

    /// <summary>
    /// 属性
    /// </summary>
    public long property;

	// 身份证
	public string idc;

	// 孩子ID
	public string chId;

	// 记录名（仅对婚配请求和对象有效）
	public string recordName;
}
