/*
 * In-app purchase goods: each entry carries a price, display strings, an icon name, a numeric type
 * and a payment id. The table offers three linear lookups, by goods id, by payment id and by type.
 * Each lookup returns the first match or null.
 */
using System;
using UnityEngine;

[System.Serializable]
[XLua.Hotfix]
public class class_Config_IAPTable_hx
{
    /// <summary>
    /// The values match the int stored in Entry.type. FindByType compares against the cast value,
    /// so a row with type 2 matches MonthCard.
    /// </summary>
    public enum Type
    {
        Normal=1,
        MonthCard=2,
        YearCard=3,
        MiShu=4,
    }

    [System.Serializable]
    [XLua.Hotfix]
	public class Entry
	{
		public string id;
		public int count;
		public string goodsName;
		public int pay;
		public string icon;
		public string quantifier;
		public string goodsDesc;
        public int type;

        // 根据后台数据联系，需要添加首次购买获得的钻石数和连续购买获得的钻石数
        public int first;
        public int normal;

        public string payid;

        /// <summary>
        /// Loaded from PathDef.iapIconPath on every read.
        /// </summary>
        public Sprite iconTexture
        {
            get
            {
                return ResourceManager.Inst.LoadSprite(
                    PathDef.MakePath(
                        PathDef.iapIconPath,
                        icon));
            }
        }

        public void func_Parse_hx()
        {
        }
    }

	public Entry[] array;

    public Entry FindGoods(string goodsId)
    {
        foreach (var e in array)
        {
            if (e.id == goodsId)
            {
                return e;
            }
        }
        return null;
    }
    /// <summary>
    /// Compares the argument against payid, not id, and returns the first match or null.
    /// </summary>
    public Entry Findpayid(string goodsId)
    {
        foreach (var e in array)
        {
            if (e.payid == goodsId)
            {
                return e;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns only the first row of that type, so when several Normal rows exist, only the
    /// earliest one in the array is found.
    /// </summary>
    public Entry FindByType(Type _type)
    {
        foreach(var e in array)
        {
            if(e.type==(int)_type)
            {
                return e;
            }
        }
        return null;
    }

    public void func_Parse_hx()
    {
        foreach(var e in array)
        {
            e.func_Parse_hx();
        }
    }
}
