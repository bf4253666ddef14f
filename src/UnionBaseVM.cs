/*
 * Holds one union's display fields for data binding, copied from a class_Record_UnionBase_hx.
 * Constructed with true, it follows the player's own union: it subscribes to
 * RecordManager.onUnionRecardChange, re-reads RecordManager.Inst.unionBaseData on each change and
 * ignores SetData. Constructed with false, it shows only the record passed to SetData. In both
 * cases OnChange copies the record into the bound properties and takes the owner name from the
 * member list.
 */
using M4u;
using XLua;

[Hotfix]
public class UnionBaseVM : M4uContextMonoBehaviour
{

    /// <summary>
    /// Chooses the record source: the shared own-union record when true, or the record given to
    /// SetData when false.
    /// </summary>
    bool isMyUnion;

    class_Record_UnionBase_hx rec;

    private M4uProperty<string> name = new M4uProperty<string>();
    public string Name { get { return name.Value; } set { name.Value = value; } }

    private M4uProperty<string> owner = new M4uProperty<string>();
    public string Owner { get { return owner.Value; } set { owner.Value = value; } }

    private M4uProperty<int> expNow = new M4uProperty<int>();
    public int ExpNow { get { return expNow.Value; } set { expNow.Value = value; } }

    private M4uProperty<int> expNext = new M4uProperty<int>();
    public int ExpNext { get { return expNext.Value; } set { expNext.Value = value; } }

    private M4uProperty<int> money = new M4uProperty<int>();
    public int Money { get { return money.Value; } set { money.Value = value; } }

    private M4uProperty<long> power = new M4uProperty<long>();
    public long Power { get { return power.Value; } set { power.Value = value; } }

    private M4uProperty<int> memberNow = new M4uProperty<int>();
    public int MemberNow { get { return memberNow.Value; } set { memberNow.Value = value; } }

    private M4uProperty<int> maxMember = new M4uProperty<int>();
    public int MaxMember { get { return maxMember.Value; } set { maxMember.Value = value; } }

    private M4uProperty<string> qq = new M4uProperty<string>();
    public string Qq { get { return qq.Value; } set { qq.Value = value; } }

    private M4uProperty<string> wechat = new M4uProperty<string>();
    public string Wechat { get { return wechat.Value; } set { wechat.Value = value; } }

    private M4uProperty<string> msg = new M4uProperty<string>();
    public string Msg { get { return msg.Value; } set { msg.Value = value; } }

    private M4uProperty<string> notify = new M4uProperty<string>();
    public string Notify { get { return notify.Value; } set { notify.Value = value; } }

    private M4uProperty<int> level = new M4uProperty<int>();
    public int Level { get { return level.Value; } set { level.Value = value; } }

    private M4uProperty<int> id = new M4uProperty<int>();
    public int Id { get { return id.Value; } set { id.Value = value; } }

    public UnionBaseVM(bool _isMyUnion = false)
    {
        isMyUnion = _isMyUnion;

        if (isMyUnion)
        {
            RecordManager.Inst.onUnionRecardChange += OnChange;
            // This fills the properties at once if the shared record is already loaded; otherwise
            // OnChange returns and the properties wait for the change event.
            OnChange();
        }
    }

    public void SetData(class_Record_UnionBase_hx _rec)
    {
        // Own-union instances ignore this call, so an outside record cannot replace the shared one
        // they follow.
        if (isMyUnion)
            return;

        rec = _rec;
        OnChange();
    }

    void OnChange()
    {
        if (isMyUnion)
        {
            // Before the first fetch the shared record is null, and every property keeps its
            // previous value.
            if (RecordManager.Inst.unionBaseData == null)
                return;

            rec = RecordManager.Inst.unionBaseData;
        }


        Name = rec.name;
        // Owner is cleared first, so it stays empty when no member is in the admin group.
        Owner = string.Empty;
        ExpNow = rec.exp;

        var up = ConfigManager.Inst.config_UnionLevelTable.FindLevel(rec.level);
        // ExpNext changes only when the level table has this level; otherwise it keeps the value
        // from an earlier record.
        if (up != null)
        {
            ExpNext = up.exp;
        }

        Money = rec.wealth;
        Power = rec.power;
        MemberNow = rec.sn;
        MaxMember = rec.up;
        Qq = rec.qq;
        Wechat = rec.wx;
        Msg = rec.xuanyan;
        Notify = rec.notify;
        Id = rec.id;
        Level = rec.level;

        // Each admin member overwrites Owner, so if several members are admins, the last one in
        // list order is shown.
        foreach (var info in rec.palyerInfo)
        {
            if (info.group == (int)UnionGroup.admin)
            {
                Owner = info.recordName;
            }
        }
    }
}
