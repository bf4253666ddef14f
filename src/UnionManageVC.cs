/*
 * Handles the union management buttons. Info, Apply and ChangeAdmin open panels held by the
 * in-union view, and ChangeAdmin also sends that panel's request. Dissolving runs three steps in
 * order: a yes/no confirmation, a password prompt, then a delete request carrying the password. A
 * "no" at either of the first two steps ends the chain without any request.
 */
using XLua;
using UnityEngine;
using M4u;

[Hotfix(HotfixFlag.Stateless)]
public class UnionManageVC : MonoBehaviour
{
    public void OnClick_Info()
    {
        CommonObjects.Inst.union.Component.inUnion.modUnionInfo.gameObject.SetActive(true);

    }

    public void OnClick_Apply()
    {
        CommonObjects.Inst.union.Component.inUnion.apply.gameObject.SetActive(true);
    }

    public void OnClick_ChangeAdmin()
    {
        CommonObjects.Inst.union.Component.inUnion.changeAdmin.gameObject.SetActive(true);
        CommonObjects.Inst.union.Component.inUnion.changeAdmin.SendRequest();
    }

    public void OnClick_Dissolve()
    {
        ConfirmWindowVC.Show("是否解散联盟\n解散联盟将会扣除50%个人贡献", (bool yes) =>
        {
            if(yes)
            {
                CheckDissolvePassword();
            }
        }, 
        ConfirmWindowVC.Style.YesAndNo);
    }

    void CheckDissolvePassword()
    {
        VerifyUnionPWVC.Inst.Show((bool yes, string pw) =>
        {
            if(yes)
            {
                DoDissolve(pw);
            }
        });
    }

    void DoDissolve(string _pw)
    {
        UnionHandler.Extension_PW extension = new UnionHandler.Extension_PW();
        extension.pw = _pw;
        // On success the local union id is set to 0 before Refresh, so the root view reloads into
        // the no-union state. On failure nothing is changed here.
        UnionHandler handler = new UnionHandler(UnionHandler.Module.delete, extension, delegate(bool success, object retBody)
        {
            if (success)
            {
                MessageVC.Show("联盟已经解散");
                RecordManager.rec.LMMap.id = 0;
                CommonObjects.Inst.union.Component.Refresh();
            }
        });
        handler.func_Send_hx();
    }
}
