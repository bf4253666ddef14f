using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XLua;

/// <summary>
/// 玩家属性——妻子
/// </summary>
[Hotfix]
[Serializable]
public class Record_Wife
{
	/// <summary>
	/// 0未解锁，1已解锁
	/// </summary>
	public int islock;

	/// <summary>
	/// 子嗣index
	/// 父亲：1
	/// 儿子：1、2
	/// 女儿：3
	/// </summary>
	public int chidrenSn;

	/// <summary>
	/// 魅力值
	/// </summary>
	public int attraction;

	/// <summary>
	/// 会客经验
	/// </summary>
	public int exp;

	/// <summary>
	/// 亲密度
	/// </summary>
	public int intimacy;

	/// <summary>
    /// 0未锁定，1锁定
	/// </summary>
	public int lockTp;

	/// <summary>
	/// 上次见面档位
	/// </summary>
	public int meet;

	/// <summary>
	/// 亲密度档位上限
	/// </summary>
	public int randUp;

	/// <summary>
	/// 缘分技能
	/// </summary>
	public Dictionary<string,RecordWifeSkill> skillMap;
}

/// <summary>
/// 玩家属性——妻子技能
/// </summary>
[Hotfix]
[Serializable]
public class RecordWifeSkill
{
	/// <summary>
	/// 技能等级
	/// </summary>
	public int level;

	/// <summary>
	/// 锁定 0解锁，1锁定
	/// </summary>
	public int islock;

	/// <summary>
	/// 下一等级
	/// </summary>
	public int up;
}

/// <summary>
/// 玩家属性——子嗣位置
/// </summary>
[Hotfix]
[Serializable]
public class RecordWifePaternityMap
{
	/// <summary>
	/// 有效时间
	/// </summary>
	public long time;

	/// <summary>
	/// 生子上限
	/// </summary>
	public int limit;

	/// <summary>
	/// 求子次数
	/// </summary>
	public int times;
    public long lastUpdateTime;
    /// <summary>
    /// Read once from DF_WIFE_REFRENSH. It must be nonzero or the division below throws. Being
    /// private, it is not filled from JSON.
    /// </summary>
    private long refreshDuration;
	private bool inited = false;
	private void TryInit()
	{
		if (!inited) 
		{
			inited = true;
            refreshDuration = ConstantConfigManager.Inst.GetValue<int>("DF_WIFE_REFRENSH");
		}
	}

    /// <summary>
    /// 求子状态每日更新
    /// </summary>
    /// <returns><c>true</c>, if update was updated, <c>false</c> otherwise.</returns>
	public bool Update()
	{
		// This local shadows the field, which is only read here.
		var time = this.time;
        bool updated = false;
        
        TryInit();

        long currCloud = NetConfigManager.Inst.SimServerTime;

        // Clamped at 0 so a lastUpdateTime before time does not give a negative count.
        int beginCount = Mathf.Max(0, (int)((lastUpdateTime - time) / refreshDuration));
        int finalCount = (int)((currCloud - time) / refreshDuration);

        if (finalCount > beginCount && times < limit)
        {
            times++;
            updated = true;
        }

        lastUpdateTime = currCloud;

        return updated;
	}
}

/// <summary>
/// 玩家属性——会客状态
/// </summary>
[Hotfix]
[Serializable]
public class RecordVisit
{
	/// <summary>
	/// 幸运值
	/// </summary>
	public int luck;

	/// <summary>
	/// 有效期
	/// </summary>
	public long time;

	/// <summary>
	/// 会客次数
	/// </summary>
	public int limit;

	/// <summary>
	/// 会客次数
	/// </summary>
	public int times;
}

/// <summary>
/// 玩家属性——Vip状态
/// </summary>
[Hotfix]
[Serializable]
public class RecordVip
{
	[Hotfix]
	public class VipWifeMap
	{
		/// <summary>
		/// 增加会客几率
		/// </summary>
		public int miracle_up;

		/// <summary>
		/// 减少会客几率
		/// </summary>
		public int miracle_less;

		/// <summary>
		/// 幸运几率有效期
		/// </summary>
		public long miracle_time;
	}
	public VipWifeMap wife;


	[Hotfix]
	public class VipVisitMap
	{
		/// <summary>
		/// 减少战力降低概率
		/// </summary>
		public int luck_less;

		/// <summary>
		/// 增加战力降低概率
		/// </summary>
		public int luck_up;

		/// <summary>
		/// 有效期
		/// </summary>
		public long luck_time;

	}
	public VipVisitMap meet;
}
