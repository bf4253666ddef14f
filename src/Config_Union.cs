/*
 * Alliance tables: buildable items with a cost that is either an item or gold, alliance levels
 * looked up by level, and plain store rows. Only the build table has a parse step, which works out
 * the cost kind and amount from the raw cost string.
 */
using System;
using UnityEngine;
using XLua;

[Hotfix]
[Serializable]
public class class_Config_UnionBuildTable_hx
{
    public class_Entry_hx[] array;

    public void func_Parse_hx()
    {
        foreach (class_Entry_hx entry in array)
        {
            entry.Parse();
        }
    }

    // 根据id查找
    public class_Entry_hx Find(string _id)
    {
        foreach (class_Entry_hx entry in array)
        {
            if (entry.id == _id)
            {
                return entry;
            }
        }
        return null;
    }

    [Hotfix]
    [Serializable]
    public class class_Entry_hx
    {
        public string id;
        public string cost; // 可以是金币，可以是含有
        public int score;   // 联盟贡献
        public string name; // 建筑名称
        public string icon; // 建筑icon

        public CostType costType;
        public int costNum;

        /// <summary>
        /// The icon is loaded from the alliance build icon path on each read.
        /// </summary>
        public Sprite IconTexture
        {
            get { return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.unionBuildIconPath, icon)); }
        }

        public enum CostType
        {
            Gold = 0,
            Item = 1,
        }

        public void Parse()
        {
            // cost is first looked up as an item id; if an item is found, the cost is one of that
            // item. Otherwise, the string must be a whole number of gold, for example "500" gives
            // Gold 500, and non-numeric text throws.
            class_Config_ItemEntry_hx item = ConfigManager.Inst.FindItem(cost);
            if (item != null)
            {
                costType = CostType.Item;
                costNum = 1;
            }
            else
            {
                costType = CostType.Gold;
                costNum = System.Convert.ToInt32(cost);
            }
        }
    }
}

[Hotfix]
[Serializable]
public class class_Config_UnionLevelTable_hx
{
    public Entry[] array;

    /// <summary>
    /// Returns the first row with this level, or null.
    /// </summary>
    public Entry FindLevel(int _level)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].level == _level)
            {
                return array[i];
            }
        }
        return null;
    }

    [Hotfix]
    [Serializable]
    public class Entry
    {
        public int level;
        public int exp;
        public int people;
    }
}

[Hotfix]
[Serializable]
public class class_Config_UnionStoreTable_hx
{
    /// <summary>
    /// Plain store rows with no parse step or lookup.
    /// </summary>
    public class_Entry_hx[] array;

    [Hotfix]
    [Serializable]
    public class class_Entry_hx
    {
        // 编号
        public string id;
        // 商品名
        public string item;
        // 消耗贡献
        public int cost;

        // 开放等级
        public int level;
    }

}
