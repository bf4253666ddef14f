/*
 * Shows one union member as a candidate for taking over the union admin role. SetData binds the
 * member to a lazily created view model. The change button asks for the union password first, and
 * only a confirmed password leads to the changeAdmin request.
 */
using UnityEngine;
using M4u;
using XLua;

[Hotfix]
public class ChangeAdminItemVC : M4uContextMonoBehaviour
{
    public BustVC bust;
    class_Record_UnionMember_Detail_hx data;
    bool inited;

    #region UI
    public UnionMemberDetailVM UnionMember { get; set; }
    #endregion

    #region UI Event



    /// <summary>
    /// Creates the view model once and hands it the bust, so repeated SetData calls reuse one
    /// UnionMemberDetailVM.
    /// </summary>
    void TryInit()
    {
        if (!inited)
        {
            inited = true;
            UnionMember = new UnionMemberDetailVM();
            UnionMember.bust = bust;
        }
    }

    /// <summary>
    /// TryInit must run first because UnionMember is null until it does.
    /// </summary>
    public void SetData(class_Record_UnionMember_Detail_hx _data)
    {
        TryInit();
        data = _data;
        UnionMember.SetData(data);
    }

    public void OnClick_Change()
    {
        // The callback ignores a refusal; only yes sends the request, using the member uid held in
        // data when the callback runs.
        VerifyUnionPWVC.Inst.Show((yes, pw) =>
        {
            if (yes)
            {
                DoChange(data.uid, pw);
            }
        });
    }

    void DoChange(string _uid, string _pw)
    {
        UnionHandler.Extension_ChangeAdmin extension = new UnionHandler.Extension_ChangeAdmin();
        extension.user_id = _uid;
        extension.pw = _pw;
        UnionHandler unionHandler = new UnionHandler(UnionHandler.Module.changeAdmin, extension, (success, retBody) =>
        {
            if (success)
            {
                MessageVC.Show("转让成功");
                // Hides this item, then deactivates and reactivates the union panel so its Unity
                // disable and enable callbacks run again.
                gameObject.SetActive(false);
                CommonObjects.Inst.union.Component.gameObject.SetActive(false);
                CommonObjects.Inst.union.Component.gameObject.SetActive(true);
            }
        });
        unionHandler.func_Send_hx();
    }
    #endregion
}
