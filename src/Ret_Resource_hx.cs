/*
 * Holds resource and property values from replies and copies them into
 * RecordManager.Inst.playerRecord, either as totals or, for resources, as amounts to add.
 */
using System;
[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Ret_Resource
{
    public long copper;
    public long food;
    public long soldier;
    public long gold;
    public long guanzhiExp;
    
    /// <summary>
    /// Overwrites the five fields with the reply's totals.
    /// </summary>
    public void Set()
    {
        var r = RecordManager.Inst.playerRecord;
        r.copper = copper;
        r.food = food;
        r.soldier = soldier;
        r.gold = gold;
        r.guanzhiExp = guanzhiExp;
    }
    /// <summary>
    /// Treats the values as deltas after playing the add-resource sound; copper 100 adds 100 to the
    /// current copper.
    /// </summary>
    public void SetAsAdd()
    {
        UISoundHelper.Inst.PlayAddResAC();
        var r = RecordManager.Inst.playerRecord;
        r.copper += copper;
        r.food += food;
        r.soldier += soldier;
        r.gold += gold;
        r.guanzhiExp += guanzhiExp;
    }
}
[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Ret_Property
{
    public long power;
    public long force;
    public long intelligence;
    public long political;
    public long charm;
    /// <summary>
    /// Overwrites the five attribute fields; a field missing from the reply arrives as 0.
    /// </summary>
    public void Set()
    {
        var r = RecordManager.Inst.playerRecord;
        r.power = power;
        r.force = force;
        r.intelligence = intelligence;
        r.political = political;
        r.charm = charm;
    }
}
