using XLua;
using M4u;
using UnityEngine;

/// <summary>
/// One join request in UnionApplyVC: the applicant, and accept or reject (dealApply). The reply
/// holds the requests still waiting, which the list then shows.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class UnionApplyItemVC : M4uContextMonoBehaviour
{
    string uid;

    M4uProperty<string> name = new M4uProperty<string>();
    public string Name
    {
        get { return name.Value; }
        set { name.Value = value; }
    }

    M4uProperty<string> level = new M4uProperty<string>();
    public string Level
    {
        get { return level.Value; }
        set { level.Value = value; }
    }

    M4uProperty<long> power = new M4uProperty<long>();
    public long Power
    {
        get { return power.Value; }
        set { power.Value = value; }
    }

    /// <summary>
    /// _uid is the applicant's id, the key of the request in the apply list.
    /// </summary>
    public void SetData(class_Record_UnionBase_hx.class_ApplyEntry_hx _entry, string _uid)
    {
        uid = _uid;
        Name = _entry.recordName;
        class_Config_PlayerLevelEntry_hx levelEntry = ConfigManager.Inst.FindPlayerLevel(_entry.guanzhiLevel);
        Level = levelEntry != null ? levelEntry.level_name : string.Empty;
        Power = _entry.power;
    }

    public void OnClick_Accept()
    {
        DoDeal(1);
    }

    public void OnClick_Reject()
    {
        DoDeal(-1);
    }

    /// <summary>
    /// exc_mode is 1 to accept and -1 to reject.
    /// </summary>
    void DoDeal(int _excMode)
    {
        UnionHandler.Extension_DealApply extension = new UnionHandler.Extension_DealApply();
        extension.user_id = uid;
        extension.exc_mode = _excMode;
        UnionHandler handler = new UnionHandler(UnionHandler.Module.dealApply, extension, delegate(bool success, object retBody)
        {
            if (success)
            {
                CommonObjects.Inst.union.Component.inUnion.apply.Refresh();
            }
        });
        handler.func_Send_hx();
    }
}
