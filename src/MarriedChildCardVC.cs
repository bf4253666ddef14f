/*
 * A list card for one of the player's married children, showing the child, the spouse from the
 * child's marryInfo record and the marriage date. MarryVC reads the public childId and sets
 * Selected, and a click makes this child the current one on the marry screen.
 */
using M4u;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class MarriedChildCardVC : M4uContextMonoBehaviour
{
    private bool inited = false;

    public ChildVM Child { get; set; }
    public OthersChildVM OChild { get; set; }

    public string childId;

    public M4uProperty<string> marryDate = new M4uProperty<string>();
    public string MarryDate
    {
        get
        {
            return marryDate.Value;
        }
        set
        {
            marryDate.Value = value;
        }
    }

    public M4uProperty<bool> selected = new M4uProperty<bool>();
    public bool Selected
    {
        get
        {
            return selected.Value;
        }
        set
        {
            selected.Value = value;
        }
    }

    private void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Child = new ChildVM();
            OChild = new OthersChildVM();
        }
    }

    /// <summary>
    /// Expects the child record to exist and carry marryInfo, since both are read without a check;
    /// the spouse view gets an empty key because no request is involved.
    /// </summary>
    public void SetData(string _childId)
    {
        TryInit();
        childId = _childId;
        Child.SetData(childId);
        var rc_child = RecordManager.Inst.func_FindChild_hx(childId);
        OChild.SetData(string.Empty, rc_child.marryInfo);
        // marryInfo.time is turned into display text by CommonFunctions.MakeDateString.
        MarryDate = CommonFunctions.MakeDateString(rc_child.marryInfo.time);
    }

    public void OnClick()
    {
        CommonObjects.Inst.marry.Component.SetCurrentChild(childId);
    }
}
