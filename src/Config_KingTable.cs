/*
 * Rows for king records, each with a cloth name and a king flag. Parsing loads and stores each
 * row's cloth sprite, then adds every row flagged as a king to RecordManager's KingList in array
 * order. Lookups search by id or by cloth name.
 */
using System;
using UnityEngine;

[System.Serializable]
[XLua.Hotfix]
public class class_Config_KingTable_hx
{
    [System.Serializable]
    [XLua.Hotfix]
	public class class_Entry_hx
	{
		public string id;
		public string name;
		public string cloth;
        public string item;
		public int king;
        
        /// <summary>
        /// Null until func_Parse_hx loads it; unlike the getters in the other tables, the sprite is
        /// loaded once and kept.
        /// </summary>
        public Sprite clothTexture;

        public bool isKing
        {
            get
            {
                // Only king == 1 counts as a king.
                return king == 1;
            }
        }

        public void func_Parse_hx()
        {
            clothTexture = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.kingClothPath, cloth));
        }
    }

	public class_Entry_hx[] array;

    /// <summary>
    /// Sprites are loaded for all rows before any king row is added, so the entries placed in
    /// KingList already carry their clothTexture.
    /// </summary>
    public void func_Parse_hx()
    {
        foreach(var e in array)
        {
            e.func_Parse_hx();
        }

        // 添加所有帝王记录
        foreach(var e in array)
        {
            if(e.isKing)
            {
                RecordManager.Inst.KingList.Add(e);
            }
        }
    }

    public class_Entry_hx FindEntry(string id)
    {
        foreach(var e in array)
        {
            if(e.id==id)
            {
                return e;
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on cloth, the sprite name, rather than on id; returns the first match or null.
    /// </summary>
    public class_Entry_hx FindEntryByClothId(string _id)
    {
        foreach(var e in array)
        {
            if(e.cloth==_id)
            {
                return e;
            }
        }
        return null;
    }

}
