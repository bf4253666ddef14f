/*
 * Bound name and title text for one member row, set directly by UnionInfoVC.MakeMemberList.
 */
using M4u;
using XLua;

[Hotfix]
public class UnionInfo_MemberListItemVC : M4uContextMonoBehaviour
{
    private M4uProperty<string> name = new M4uProperty<string>();
    public string Name { get { return name.Value; } set { name.Value = value; } }

    private M4uProperty<string> title = new M4uProperty<string>();
    public string Title { get { return title.Value; } set { title.Value = value; } }
}
