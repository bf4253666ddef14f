/*
 * Yamen tables: rank rewards, boosts, rewards and the plot store. The rank and reward tables parse
 * their strings into ranges, reward lists or an item id and count. The boost table's Parse does
 * nothing; its rows expose a typed view of their type and a cost icon chosen from cost_type. Every
 * lookup is a linear search that returns the first matching id, or null.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

///<summary> 衙门排名表 </summary>
[Hotfix]
[System.Serializable]
public class Config_Yamen
{
    public Entry[] array;

    public void func_Parse_hx()
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i].Parse();
        }
    }

    //通过id查找
    public Entry FindYamenId(string _id)
    {
        foreach (Entry entry in array)
        {
            if (entry.id == _id)
            {
                return entry;
            }
        }
        return null;
    }

    [Hotfix]
    [System.Serializable]
    public class Entry
    {
        public string id;           // 编号
        public string rank;         // 衙门排名
        public int startRank;       // 起始排名
        public int endRank;         // 结束排名
        [SerializeField] private string reward;    // 奖励物品
        public List<ThingGroup> rewards;

        public void Parse()
        {
            rewards = CommonFunctions.ParseRewards(reward, ",", ":");

            if (rank != null)
            {
                // This table splits rank on ':', whereas the yamen rank reward table splits on
                // ','. For example, "3:5" gives ranks 3 to 5, and "2" gives 2 to 2; a null rank
                // keeps the serialized values.
                string[] titleStrs = rank.Split(":".ToCharArray());
                if (titleStrs.Length == 1)
                {
                    startRank = System.Convert.ToInt32(titleStrs[0]);
                    endRank = startRank;
                }
                else
                {
                    startRank = System.Convert.ToInt32(titleStrs[0]);
                    endRank = System.Convert.ToInt32(titleStrs[1]);
                }
            }
        }
    }
}

/// <summary> 衙门加成表 </summary>
[Hotfix]
[System.Serializable]
public class class_Config_YamenBoostTable_hx
{
    public enum BoostType
    {
        HP = 1,
        Skill = 2,
        Attack = 3
    }

    public Entry[] array;

    //通过id查找
    public Entry Find(string _id)
    {
        foreach (Entry entry in array)
        {
            if (entry.id == _id)
            {
                return entry;
            }
        }
        return null;
    }

    public void func_Parse_hx()
    {
        foreach (Entry entry in array)
        {
            entry.Parse();
        }
    }

    [Hotfix]
    [System.Serializable]
    public class Entry
    {
        public string id = string.Empty;    // 编号
        public int level;                   // 加成等级
        public string text = string.Empty;  // 属性加成描述
        public int type;                    // 加成类型

        public Sprite iconTexture
        {
            get { return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.yamenBoostIconPath, type.ToString())); }
        }

        public int up;      // 士气上限
        public float rate;  // 属性提升百分比

        public BoostType boostType
        {
            // A direct cast, so a type outside 1 to 3 gives an enum value with no named member.
            get { return (BoostType)type; }
        }

        public int cost_type;
        public int cost;

        public Sprite costIconSprite
        {
            get
            {
                // cost_type 1 shows the "green" item icon and 2 shows the "gold" icon; any other
                // value gives null.
                if (cost_type == 1)
                {
                    return CommonFunctions.GetItemIcon("green");
                }
                else if (cost_type == 2)
                {
                    return CommonFunctions.GetItemIcon("gold");
                }
                return null;
            }
        }

        public void Parse()
        {
        }
    }
}

// 衙门奖励表
[Hotfix]
[System.Serializable]
public class class_Config_YamenRewardTable_hx
{
    public Entry[] array;

    public void func_Parse_hx()
    {
        foreach (Entry entry in array)
        {
            entry.Parse();
        }
    }

    // 根据id查找
    public Entry Find(string _id)
    {
        foreach (Entry entry in array)
        {
            if (entry.id == _id)
            {
                return entry;
            }
        }
        return null;
    }

    [Hotfix]
    [System.Serializable]
    public class Entry
    {
        public string id;
        public int reward;
        /// <summary>
        /// number and itemId are private without SerializeField, so Unity's serializer does not
        /// store them; they are only set by Parse.
        /// </summary>
        private int number;
        public string num = string.Empty;
        public string text = string.Empty;
        private string itemId = string.Empty;

        public void Parse()
        {
            // num "abc:3" sets itemId "abc" and number 3. Any other shape leaves itemId empty and
            // number 0, and a non-numeric count throws.
            string[] numStr = num.Split(":".ToCharArray());
            if (numStr.Length == 2)
            {
                itemId = numStr[0];
                number = System.Convert.ToInt32(numStr[1]);
            }
        }
    }
}

[Hotfix]
[System.Serializable]
public class class_Config_PlotStoreTable_hx
{
    /// <summary>
    /// Plot store rows hold an item id and its price, with no parse step or lookup.
    /// </summary>
    public Entry[] array;

    [Hotfix]
    [System.Serializable]
    public class Entry
    {
        //编号
        public string id;

        //商品Id
        public string item;

        //商品消耗货币
        public int cost;
    }
}
