/*
 * Travel building rows whose single bg name serves as both a background and an icon, loaded from
 * two different folders. The per-row parse is empty, and the table has a lookup by building id.
 */
using System;
using UnityEngine;

[System.Serializable]
[XLua.Hotfix]
public class class_Config_TravelBuildingTable_hx
{
    [System.Serializable]
    [XLua.Hotfix]
	public class Entry
	{
        public string id;
        public string name;
        public string bg;

        /// <summary>
        /// Loads on every read from PathDef.travelBuildingBGPath joined with bg.
        /// </summary>
        public Sprite bgTexture
        {
            get
            {
                return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.travelBuildingBGPath, bg));
            }
        }

        /// <summary>
        /// Uses bg, not a separate icon field, under PathDef.travelBuildingIconPath.
        /// </summary>
        public Sprite iconTexture
        {
            get
            {
                return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.travelBuildingIconPath, bg));
            }
        }

        public void func_Parse_hx()
        {
        }
    }

    public Entry[] array;

    public void func_Parse_hx()
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i].func_Parse_hx();
        }
    }

    /// <summary>
    /// Returns the first row with a matching id, or null.
    /// </summary>
    public Entry FindBuilding(string buildingId)
    {
        foreach(var e in array)
        {
            if(e.id==buildingId)
            {
                return e;
            }
        }
        return null;
    }
}
