/*
 * Level limit tiers stored as an array. Parsing numbers each row by its position, flags the last
 * row as highest and records that row's level as finalMaxLevel. Lookups then find a row either by
 * exact level match or by that positional id.
 */
using System;
using UnityEngine;

[System.Serializable]
[XLua.Hotfix]
public class Config_LevelLimitEntry
{
	public int id;
	public int level;
    public string item1;
    public string item2;
    public string item3;
    public int bookexp;
    public string name;
    public bool isHighest;
    public string icon;

    public Sprite iconSprite
    {
        get
        {
            return ResourceManager.Inst.LoadSprite(
                PathDef.MakePath(
                    PathDef.heroLevelLimitIconPath,
                    icon)
                );
        }
    }

}

[System.Serializable]
[XLua.Hotfix]
public class class_Config_LevelLimitTable_hx
{
	public Config_LevelLimitEntry[] array;
    public int finalMaxLevel;


    /// <summary>
    /// Overwrites any loaded id and isHighest values. With three rows, the ids become 0, 1 and 2,
    /// only the third row is highest, and finalMaxLevel takes its level. An empty array leaves
    /// finalMaxLevel unchanged.
    /// </summary>
    public void func_Parse_hx()
    {
        for(int i=0;i<array.Length;i++)
        {
            array[i].id = i;
            array[i].isHighest = (i == array.Length - 1);
            if(i==array.Length-1)
            {
                finalMaxLevel = array[i].level;
            }
        }
    }

    public string CalcTitleName(int levelLimit)
    {
        // Resolves the row index through CalcTitleId and reads that row's name.
        int index = CalcTitleId(levelLimit);
        return array[index].name;
    }

    /// <summary>
    /// Returns the index of the first row whose level equals levelLimit, or array.Length when no
    /// row matches.
    /// </summary>
    public int CalcTitleId(int levelLimit)
    {
        for(int i=0;i<array.Length;i++)
        {
            if(levelLimit==array[i].level)
            {
                return i;
            }
        }
        return array.Length;
    }

    /// <summary>
    /// Linear search by exact level; returns null when no row matches.
    /// </summary>
    public Config_LevelLimitEntry func_FindWithLevelLimit_hx(int _levelLimit)
    {
        for(int i=0;i<array.Length;i++)
        {
            if(_levelLimit==array[i].level)
            {
                return array[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Indexes the array directly, which lines up with the ids func_Parse_hx assigns; an id at or
    /// past the end gives null.
    /// </summary>
    public Config_LevelLimitEntry func_FindWithId_hx(int _id)
    {
        if(_id<array.Length)
        {
            return array[_id];
        }
        return null;
    }
}
