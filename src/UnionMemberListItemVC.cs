/*
 * One row in the union member list. SetData lazily creates the row's UnionMemberDetailVM, hands it
 * the row's bust, fills it from the record and decides whether the change-group button shows. Both
 * buttons use the stored record's uid to open the change-group panel or another player's profile,
 * so they rely on SetData having run first.
 */
using XLua;
using M4u;
using UnityEngine;

[Hotfix(HotfixFlag.Stateless)]
public class UnionMemberListItemVC : M4uContextMonoBehaviour
{
    public BustVC bust;
    class_Record_UnionMember_Detail_hx data;

    bool inited = false;

    public UnionMemberDetailVM UnionMember
    {
        get;
        set;
    }

    M4uProperty<bool> showChangeGroup = new M4uProperty<bool>();
    public bool ShowChangeGroup
    {
        get
        {
            return showChangeGroup.Value;
        }
        set
        {
            showChangeGroup.Value = value;
        }
    }

    void TryInit()
    {
        if(!inited)
        {
            inited = true;
            UnionMember = new UnionMemberDetailVM();
            UnionMember.bust = bust;
        }
    }

    public void SetData(class_Record_UnionMember_Detail_hx _data, bool _changeGroup)
    {
        TryInit();
        data = _data;
        UnionMember.SetData(data);
        // The view model already holds this same bust, so the portrait is set here and again
        // inside UnionMember.SetData.
        bust.SetData(data.iconId, data.guanzhiLevel, string.Empty);
        ShowChangeGroup = CanChangeGroup(data, _changeGroup);
    }

    /// <summary>
    /// Returns true only when the caller allows it, the local player's LMMap group is 1 and the row
    /// is not the local player. For example, a group 1 player viewing their own row gets false.
    /// </summary>
    bool CanChangeGroup(class_Record_UnionMember_Detail_hx _data, bool _changeGroup)
    {
        if(_changeGroup)
        {
            if(RecordManager.rec.LMMap.group == 1)
            {
                if(_data.uid != RecordManager.rec.uid)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void OnClick_ChangeGroup()
    {
        ChangeGroupVC change = CommonObjects.Inst.union.Component.inUnion.changeGroup;
        change.gameObject.SetActive(true);
        change.SetData(data.uid);
    }

    public void OnClick_Head()
    {
        CommonObjects.Inst.otherPlayer.Component.SetData(data.uid, null);
        CommonObjects.Inst.otherPlayer.Inst.SetActive(true);
    }
}
