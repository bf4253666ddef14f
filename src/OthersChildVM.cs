/*
 * Bindable view model for a child held in a class_Record_OthersChild_hx record, such as a spouse
 * or a requesting child. SetData copies the name, father and property value into bindable
 * properties, looks up the identity name by the record's IDC and builds the portrait. The view
 * classes each create one and call SetData again whenever what they show changes.
 */
using System;
using M4u;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class OthersChildVM : M4uContext
{
    private bool inited = false;
    private class_Record_OthersChild_hx rec;
    public M4uProperty<string> name = new M4uProperty<string>();
    public M4u.M4uProperty<string> father = new M4u.M4uProperty<string>();
    public M4u.M4uProperty<string> idcName = new M4u.M4uProperty<string>();
    public M4u.M4uProperty<long> power = new M4u.M4uProperty<long>();
    public M4u.M4uProperty<Sprite> drawTexture = new M4u.M4uProperty<Sprite>();
    private long cancelMatchTime;

    public string Name
    {
        get
        {
            return name.Value;
        }
        set
        {
            name.Value = value;
        }
    }
    public string Father
    {
        get
        {
            return father.Value;
        }
        set
        {
            father.Value = value;
        }
    }
    public string IdcName
    {
        get
        {
            return idcName.Value;
        }
        set
        {
            idcName.Value = value;
        }
    }
    public long Power
    {
        get
        {
            return power.Value;
        }
        set
        {
            power.Value = value;
        }
    }
    public Sprite DrawTexture
    {
        get
        {
            return drawTexture.Value;
        }
        set
        {
            drawTexture.Value = value;
        }
    }

    /// <summary>
    /// Stored by SetData; empty when the record is a married child's spouse.
    /// </summary>
    private string key = string.Empty;

    private void TryInit()
    {
        if (!inited)
        {
            inited = true;
            cancelMatchTime = ConstantConfigManager.Inst.GetValue<long>("DF_MARRY_REFRENSH");
        }
    }

    public void SetData(string _key, class_Record_OthersChild_hx _rec)
    {
        TryInit();
        key = _key;
        rec = _rec;

        Name = rec.name;
        Father = rec.father;
        // The record's property value becomes Power, which MarryCelebrateVC adds to the child's
        // own Power.
        Power = rec.property;

        var outLook = ConfigManager.Inst.config_childPickTable.FindEntryByIDC(rec.idc);
        // Without a childPickTable entry, IdcName keeps its previous value.
        if (outLook != null)
        {
            IdcName = outLook.identity;
        }
        // The portrait is built as for a single child of the record's sex and IDC, whatever mode
        // the child is really in.
        DrawTexture = ChildVM.GetChildTexture(rec.chId, ChildMode.Single, rec.sexType, rec.idc);
    }
}
