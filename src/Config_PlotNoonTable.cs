/*
 * Wave rows, each with a long hp, a name and an icon from PathDef.plotMongoliaPath. The per-row
 * parse does nothing, and the table finds a row by wave number.
 */
using System;
using UnityEngine;

[System.Serializable]
[XLua.Hotfix]
public class class_Config_PlotNoonTable_hx
{
    [System.Serializable]
    [XLua.Hotfix]
	public class Entry
	{
		public int wave;
        public long hp;
        public string icon;
        public string name;

        /// <summary>
        /// Loads on each read; nothing is cached.
        /// </summary>
        public Sprite iconTexture
        {
            get
            {
                return ResourceManager.Inst.LoadSprite(
                    PathDef.MakePath(
                        PathDef.plotMongoliaPath,
                        icon));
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
    /// Returns the first row with that wave, or null when the wave is absent.
    /// </summary>
    public Entry FindWave(int wave)
    {
        foreach(var e in array)
        {
            if(e.wave==wave)
            {
                return e;
            }
        }
        return null;
    }
}
