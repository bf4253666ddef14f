/*
 * Halo config rows and their table: each row names a halo, stores its kind as an int with a float
 * gain, and exposes its icon sprite and its kind as an enum.
 */
using System;
using UnityEngine;

[System.Serializable]
[XLua.Hotfix]
public class Config_HaloEntry
{
    public enum HaloType
    {
        Power,
        Force,
        Intelligence,
        Political,
        Charm,
    }
    public string halo_id;
    public string halo_name;
    public int halo_type;
    public float gain_value;
    public string halo_icon;
    public string popsID;

    public Sprite Icon
    {
        get
        {
            return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.haloIconPath, halo_icon));
        }
    }

    /// <summary>
    /// Plain cast of halo_type. Because the enum starts at zero, 0 is Power through 4 is Charm; any
    /// other int casts to an unnamed HaloType value without error.
    /// </summary>
    public HaloType type
    {
        get
        {
            return (HaloType)halo_type;
        }
    }
}

[System.Serializable]
[XLua.Hotfix]
public class class_Config_HaloTable_hx
{
    public Config_HaloEntry[] array;
}
