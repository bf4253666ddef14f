/*
 * Per-level experience numbers for six skills. Parsing packs them into an array so that GetExp can
 * read them by skill number.
 */
using System;

[System.Serializable]
[XLua.Hotfix]
public class class_Config_WifeSkillLevelTable_hx
{
    [System.Serializable]
    [XLua.Hotfix]
	public class Entry
	{
		public int level;
		public int skill1;
		public int skill2;
		public int skill3;
        public int skill4;
        public int skill5;
        public int skill6;

        // ext
        public int[] exp;

        public void func_Parse_hx()
        {
            exp = new int[] { skill1, skill2, skill3, skill4, skill5, skill6 };
        }
	}

	public Entry[] array;

    public void func_Parse_hx()
    {
        for(int i=0;i<array.Length;i++)
        {
            array[i].func_Parse_hx();
        }
    }

    /// <summary>
    /// idx is 1-based, so GetExp(3, 2) returns skill2 of the level-3 row. Returns 0 when no row has
    /// that level. func_Parse_hx must run first, because exp is built there.
    /// </summary>
    public int GetExp(int level,int idx)
    {
        for(int i=0;i<array.Length;i++)
        {
            if (array[i].level == level)
                return array[i].exp[idx-1];
        }
        return 0;
    }
}
