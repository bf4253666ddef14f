/*
 * Child pick rows keyed by ident_id, each with a marriage cost, an item string and a texture
 * number. The same tex number selects a male or a female sprite from two separate folders, and the
 * table offers a linear lookup by ident_id.
 */
using System;
using UnityEngine;

[System.Serializable]
[XLua.Hotfix]
public class class_Config_ChildPickTable_hx
{
    [System.Serializable]
    [XLua.Hotfix]
	public class Entry
	{
		public string ident_id;
		public string identity;
		public int marry_cost;
        public string marry_item;
        public int tex;

        /// <summary>
        /// Loads on each read and turns tex into text, so 12 becomes the file name "12" under the
        /// male folder; femaleTexture does the same under the female folder.
        /// </summary>
        public Sprite maleTexture
        {
            get
            {
                return ResourceManager.Inst.LoadSprite(
                    PathDef.MakePath(
                        PathDef.childAdultTexturePath_Male,
                        tex.ToString()));
            }
        }

        public Sprite femaleTexture
        {
            get
            {
                return ResourceManager.Inst.LoadSprite(
                    PathDef.MakePath(
                        PathDef.childAdultTexturePath_Female,
                        tex.ToString()));
            }
        }

        public void func_Parse_hx()
        {

        }
    }

	public Entry[] array;

    public void func_Parse_hx()
    {
        foreach(var e in array)
        {
            e.func_Parse_hx();
        }
    }

    /// <summary>
    /// Returns the first row whose ident_id equals idc, or null. The string comparison is ordinal,
    /// so case must match.
    /// </summary>
    public Entry FindEntryByIDC(string idc)
    {
        foreach(var e in array)
        {
            if(e.ident_id==idc)
            {
                return e;
            }
        }
        return null;
    }
}
