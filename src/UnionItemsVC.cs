/*
 * Copies one union's base record into bindable properties for display. SetData stores the record
 * and then calls OnChange, which pushes each record field into its M4uProperty, looks up the
 * next-level experience in the union level table, and picks the owner's name from the member list.
 * Each public property forwards to its M4uProperty's Value, so writes through a property are what
 * the bound view sees.
 */
using UnityEngine;
using M4u;

public class UnionItemsVC : M4uContextMonoBehaviour
{
    /// <summary>
    /// OnChange reads only from rec, so it must not run before SetData has stored a record.
    /// </summary>
    class_Record_UnionBase_hx rec;

    M4uProperty<string> name = new M4uProperty<string>();
    public string Name
    {
        get { return name.Value; }
        set { name.Value = value; }
    }

    M4uProperty<string> owner = new M4uProperty<string>();
    public string Owner
    {
        get { return owner.Value; }
        set { owner.Value = value; }
    }

    M4uProperty<int> expNow = new M4uProperty<int>();
    public int ExpNow
    {
        get { return expNow.Value; }
        set { expNow.Value = value; }
    }

    M4uProperty<int> expNext = new M4uProperty<int>();
    public int ExpNext
    {
        get { return expNext.Value; }
        set { expNext.Value = value; }
    }

    M4uProperty<int> money = new M4uProperty<int>();
    public int Money
    {
        get { return money.Value; }
        set { money.Value = value; }
    }

    M4uProperty<long> power = new M4uProperty<long>();
    public long Power
    {
        get { return power.Value; }
        set { power.Value = value; }
    }

    M4uProperty<int> memberNow = new M4uProperty<int>();
    public int MemberNow
    {
        get { return memberNow.Value; }
        set { memberNow.Value = value; }
    }

    M4uProperty<int> maxMember = new M4uProperty<int>();
    public int MaxMember
    {
        get { return maxMember.Value; }
        set { maxMember.Value = value; }
    }

    M4uProperty<string> qq = new M4uProperty<string>();
    public string Qq
    {
        get { return qq.Value; }
        set { qq.Value = value; }
    }

    M4uProperty<string> wechat = new M4uProperty<string>();
    public string Wechat
    {
        get { return wechat.Value; }
        set { wechat.Value = value; }
    }

    M4uProperty<string> msg = new M4uProperty<string>();
    public string Msg
    {
        get { return msg.Value; }
        set { msg.Value = value; }
    }

    M4uProperty<string> notify = new M4uProperty<string>();
    public string Notify
    {
        get { return notify.Value; }
        set { notify.Value = value; }
    }

    M4uProperty<int> level = new M4uProperty<int>();
    public int Level
    {
        get { return level.Value; }
        set { level.Value = value; }
    }

    M4uProperty<int> id = new M4uProperty<int>();
    public int Id
    {
        get { return id.Value; }
        set { id.Value = value; }
    }

    /// <summary>
    /// Replaces the record and refreshes the properties at once. A later call with another record
    /// overwrites every value except ExpNext when the level lookup finds no row.
    /// </summary>
    public void SetData(class_Record_UnionBase_hx _rec)
    {
        rec = _rec;
        OnChange();
    }

    void OnChange()
    {
        Name = rec.name;
        // Owner is cleared first, so a record with no group 1 member shows an empty owner and not
        // the previous union's owner.
        Owner = string.Empty;
        ExpNow = rec.exp;
        // ExpNext is taken from the level table row for the union's current level. For example, a
        // level 3 record shows the exp of the row FindLevel returns for 3. If no row is found,
        // ExpNext keeps whatever it held before.
        class_Config_UnionLevelTable_hx.Entry entry = ConfigManager.Inst.config_UnionLevelTable.FindLevel(rec.level);
        if(entry != null)
        {
            ExpNext = entry.exp;
        }
        Money = rec.wealth;
        Power = rec.power;
        // The record's sn and up feed the current and maximum member counts.
        MemberNow = rec.sn;
        MaxMember = rec.up;
        Qq = rec.qq;
        Wechat = rec.wx;
        Msg = rec.xuanyan;
        Notify = rec.notify;
        Id = rec.id;
        Level = rec.level;
        // The loop does not stop at a match, so if several members have group 1, the last one in
        // palyerInfo becomes Owner.
        foreach (class_Record_UnionMember_hx member in rec.palyerInfo)
        {
            if(member.group == 1)
            {
                Owner = member.recordName;
            }
        }
    }

}
