/*
 * Event table data: each entry holds an event's id, numeric type, text, two option fields and a
 * background texture name. The table runs every entry's Parse in turn.
 */
using System;
using UnityEngine;

[Serializable]
[XLua.Hotfix]
public class class_Config_EventEntry_hx
{
    public string id;
    public int type;
    public string text;
    public string option_exp;
    public string option_item;
    public string texture;

    /// <summary>
    /// Builds the path from PathDef.eventBGPath and texture, then asks ResourceManager for the
    /// sprite on every read; nothing is cached here.
    /// </summary>
    public Sprite bgSprite
    {
        get
        {
            return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.eventBGPath,
                texture));
        }
    }

    /// <summary>
    /// Does nothing, but the table still calls it for each entry.
    /// </summary>
    public void Parse() { }
}

[Serializable]
[XLua.Hotfix]
public class class_Config_EventTable_hx
{
    public class_Config_EventEntry_hx[] array;

    public void func_Parse_hx()
    {
        foreach (var e in array) { e.Parse(); }
    }
}
