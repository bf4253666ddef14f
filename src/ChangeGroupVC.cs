using XLua;
using M4u;
using UnityEngine;

/// <summary>
/// The panel the leader opens from a member's row: gives the member another group (rank in the
/// alliance) or kicks the member out. Higher groups ask for a total contribution
/// (ConfigManager.GetUnionGroupGXRequired).
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ChangeGroupVC : M4uContextMonoBehaviour
{
    class_Record_UnionMember_Detail_hx data;
    bool inited;

    public UnionMemberDetailVM UnionMember { get; set; }

    void TryInit()
    {
        if (!inited)
        {
            inited = true;
            UnionMember = new UnionMemberDetailVM();
        }
    }

    /// <summary>
    /// The member is looked up in the loaded member details of the player's own alliance.
    /// </summary>
    public void SetData(string _uid)
    {
        TryInit();
        data = RecordManager.Inst.func_FindUnionMemberDetailData_hx(_uid);
        UnionMember.SetData(data);
    }

    /// <summary>
    /// auth is the UnionGroup number the member gets; a member short of its contribution is refused
    /// without a request.
    /// </summary>
    public void OnClick_Group(int auth)
    {
        UnionGroup group = (UnionGroup)auth;
        int gx = ConfigManager.Inst.GetUnionGroupGXRequired(group);
        if (data.gxSn < gx)
        {
            MessageVC.Show(string.Format("贡献达到{0}才能成为{1}", gx, ConfigManager.Inst.GetUnionGroupName(group)));
            return;
        }
        UnionHandler.Extension_Group extension = new UnionHandler.Extension_Group();
        extension.user_id = data.uid;
        extension.auth = auth;
        UnionHandler handler = new UnionHandler(UnionHandler.Module.group, extension, delegate(bool success, object retBody)
        {
            if (success)
            {
                MessageVC.Show("任命成功");
                Close();
            }
        });
        handler.func_Send_hx();
    }

    public void OnClick_Kick()
    {
        ConfirmWindowVC.Show(string.Format("是否将{0}踢出联盟", data.recordName), (bool yes) =>
        {
            if (yes)
            {
                DoKick();
            }
        }, ConfirmWindowVC.Style.YesAndNo);
    }

    void DoKick()
    {
        UnionHandler.Extension_UserId extension = new UnionHandler.Extension_UserId();
        extension.user_id = data.uid;
        UnionHandler handler = new UnionHandler(UnionHandler.Module.kicked, extension, delegate(bool success, object retBody)
        {
            if (success)
            {
                MessageVC.Show("已踢出联盟");
                Close();
            }
        });
        handler.func_Send_hx();
    }

    /// <summary>
    /// Closes the panel and shows the member list as the reply left it.
    /// </summary>
    void Close()
    {
        gameObject.SetActive(false);
        CommonObjects.Inst.union.Component.inUnion.memberList.Refresh();
    }
}
