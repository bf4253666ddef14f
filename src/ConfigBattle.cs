/*
 * Battle rows, each an id with chapter, level, layer, atk and hp numbers. The table is a plain
 * array of them with no parsing or lookup.
 */
using System;
using UnityEngine;

[System.Serializable]
[XLua.Hotfix]
public class class_Config_BattleEntry_hx
{
    public int id;
    public int chapter;
    public int level;
    public int layer;
    public int atk;
    public int hp;
}

[System.Serializable]
[XLua.Hotfix]
public class class_Config_BattleTable_hx
{
    public class_Config_BattleEntry_hx[] array;
}
