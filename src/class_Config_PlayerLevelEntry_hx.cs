using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One official rank (官职) of the player: its name, the exp needed to rise from it, the resource
/// cap and daily salary it gives, the heroes it unlocks and the robe the player's bust wears.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_PlayerLevelEntry_hx
{
    public int player_level;
    public string level_name;
    public int next_exp;
    public long getres_limit;
    public int salary;
    public string hero;     // ids of the heroes unlocked at this rank, comma separated
    public string cloth;

    //==========extend field=====
    public List<string> heroList;

    public Sprite clothTexture
    {
        get
        {
            return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.playerClothPath, cloth));
        }
    }

    /// <summary>
    /// An empty hero field gives an empty list.
    /// </summary>
    public void func_Parse_hx()
    {
        heroList = new List<string>();
        if (!string.IsNullOrEmpty(hero))
        {
            heroList.AddRange(hero.Split(','));
        }
    }
}
