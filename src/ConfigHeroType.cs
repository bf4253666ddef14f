/*
 * Hero type rows pairing a numeric type with a display name and an icon name. The table is a plain
 * array of them.
 */
using System;
using UnityEngine;

[System.Serializable]
[XLua.Hotfix]
public class Config_HeroTypeEntry
{
	public int hero_type;
    public string type_name;
    public string type_icon;

    /// <summary>
    /// Loads on every read from PathDef.haloIconPath joined with type_icon.
    /// </summary>
    public Sprite Icon
    {
        get
        {
            return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.haloIconPath, type_icon));
        }
    }
}

[System.Serializable]
[XLua.Hotfix]
public class class_Config_HeroTypeTable_hx
{
	public Config_HeroTypeEntry[] array;
}
