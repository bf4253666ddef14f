using M4u;
using XLua;

/// <summary>
/// One seat in the children's list (and one single child in the marriage screen): the child, or an
/// empty seat when the id is empty. Pressing it makes the child current on the screen it is on.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ChildListItemVC : M4uContextMonoBehaviour
{
    public string childId = string.Empty;
    public ChildVM Child { get; set; }

    public M4uProperty<bool> isEmpty = new M4uProperty<bool>();
    public M4uProperty<bool> selected = new M4uProperty<bool>();

    public bool IsEmpty
    {
        get
        {
            return isEmpty.Value;
        }
        set
        {
            isEmpty.Value = value;
        }
    }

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

    public void SetData(string _childId)
    {
        if (Child == null)
        {
            Child = new ChildVM();
        }
        childId = _childId;
        IsEmpty = string.IsNullOrEmpty(childId);
        if (IsEmpty)
        {
            Selected = false;
        }
        Child.SetData(childId);
    }

    public void OnClick()
    {
        if (IsEmpty)
        {
            return;
        }
        var childVC = GetComponentInParent<ChildVC>();
        if (childVC != null)
        {
            childVC.SetCurrentChild(this);
        }
        else
        {
            CommonObjects.Inst.marry.Component.SetCurrentChild(childId);
        }
    }
}
