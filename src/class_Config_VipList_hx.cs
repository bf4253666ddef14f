/*
 * Holds one row per VIP level, with its charge threshold and four reward fields that a parse pass
 * turns into a reward list. Lookups match on the lv field. The name lookup builds on the level
 * lookup and falls back to a fixed placeholder title.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// VIP配置列表
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_VipList_hx
{
    public class_Entry_hx[] array;

    /// <summary>
    /// 配置列表记录
    /// </summary>
    [System.Serializable]
    [XLua.Hotfix]
    public class class_Entry_hx
    {
        public string name; //VIP 名字
        public int lv; //vip等级
        public int cost; //需要的充值金额
        public int hl_up; //升级成长礼包升级的等级
        public int tl_up; //升级成长礼包升级的等级
        public int jl_up; //升级成长礼包升级的等级
        public int luck; //vip幸运值
        public int getchild; //vip私生子获取几率
        public int sign; //签到奖励
        public string menke; //门客名字，如果vip解锁门客则为门客名字 
        public string wife; //妻子名字，如果vip解锁妻子则为妻子名字           
        public string reward1; //reward1
        public string reward2; //reward2
        public string reward3; //reward3
        public string reward4; //reward4
        public List<ThingGroup> rewards;

        public Sprite icon
        {
            get
            {
                // The sprite name comes from the level, so lv 3 loads "vip3" under the VIP icon
                // path; the sprite is loaded again on each read.
                return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.vipIconPath, string.Format("vip{0}", lv)));
            }
        }

        public void func_Parse_hx()
        {
            rewards = CommonFunctions.ParseRewards(this, "reward");
        }
    }

    public void func_Parse_hx()
    {
        for(int i=0;i<array.Length;i++)
        {
            array[i].func_Parse_hx();
        }
    }

    /// <summary>
    /// 查找vip等级表里指定的记录
    /// </summary>
    /// <param name="_lv">vip等级</param>
    /// <returns></returns>
    public class_Entry_hx Find(int _lv)
    {
        for (int i = 0; i < array.Length; i++)
        {
            // Returns the first row whose lv equals the argument, or null; rows need not be in any
            // order.
            if (array[i].lv == _lv)
            {
                return array[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 根据Vip等级 获取称号
    /// </summary>
    /// <param name="_level"></param>
    /// <returns></returns>
    public string GetNameByLevel(int _level)
    {
        // An unknown level returns the fixed string "神秘数据" instead of null, so callers get a
        // fallback title for levels missing from the table.
        class_Entry_hx _config = Find(_level);
        if(_config != null)
        {
            return _config.name;
        }
        else
        {
            return "神秘数据";
        }
    }
}
