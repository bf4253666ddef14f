/*
 * Root of the union screen, holding its sub-panels. Each enable outside login hides the union info
 * panel and sends an enter request. On success, RefreshView shows the in-union view (which then
 * requests its own data) or the no-union view, and hides the rank and password panels. If the
 * response carries an extension, its log also fills the log bar. On failure, the response code may
 * prompt a password reset or report that the union was disbanded.
 */
using XLua;
using UnityEngine;

[Hotfix(HotfixFlag.Stateless)]
public class UnionRootVC : MonoBehaviour
{
    public NoUnionViewVC noUnion;
    public InUnionMainVC inUnion;
    public UnionRankVC rank;
    public VerifyUnionPWVC verifyPW;
    public ChangeUnionPWVC changePW;
    public UnionInfoVC unionInfo;

    public void Refresh()
    {
        // With no record loaded, no request is sent.
        if(RecordManager.rec == null)
        {
            return;
        }
        UnionHandler handler = new UnionHandler(UnionHandler.Module.enter, null, delegate(bool success, object retBody)
        {
            if(success)
            {
                UnionHandler.RetBody_Enter retBody_Enter = (UnionHandler.RetBody_Enter)retBody;
                RefreshView();
				if (retBody_Enter.extension != null)
				{
					inUnion.logBar.SetData(retBody_Enter.extension.Log);
				}
            }
            else
            {
                // On failure the body is cast to RetBody_UnionMsg to read its code.
                UnionHandler.RetBody_UnionMsg msg = (UnionHandler.RetBody_UnionMsg)retBody;
                HandleCode(msg.code);
            }
        });
        handler.func_Send_hx();
    }

    void RefreshView()
    {
        if(RecordManager.rec == null)
        {
            return;
        }
        // An id of 0 means no union, the same value quit and dissolve set before calling Refresh.
        if(RecordManager.rec.LMMap != null && RecordManager.rec.LMMap.id != 0)
        {
            inUnion.gameObject.SetActive(true);
            noUnion.gameObject.SetActive(false);
            inUnion.SendRequest();
        }
        else
        {
            noUnion.gameObject.SetActive(true);
            inUnion.gameObject.SetActive(false);
        }
        rank.gameObject.SetActive(false);
        verifyPW.gameObject.SetActive(false);
        changePW.gameObject.SetActive(false);
    }

    void HandleCode(string _code)
    {
        // Enum.Parse throws for a code that names no SERVER_RET member. Parsed codes other than
        // the two handled below do nothing.
        SERVER_RET ret = (SERVER_RET)System.Enum.Parse(typeof(SERVER_RET), _code);
        if(ret == SERVER_RET.RET_UNION_CODE_ADMIN)
        {
            MessageVC.Show("你成为了盟主，请重设联盟密码");
            changePW.Show(true);
        }
        else if(ret == SERVER_RET.RET_UNION_CODE_DISBAND)
        {
            MessageVC.Show("你的联盟已经解散");
        }
    }

    void OnEnable()
    {
        if (GameStateManager.Inst.curGameStateType == GameStateEnum.Login)
        {
            return;
        }
        unionInfo.gameObject.SetActive(false);
        Refresh();
    }

}
