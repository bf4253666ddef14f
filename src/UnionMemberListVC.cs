/*
 * Lists the members of the local player's union. SendRequest asks for detailed data on the union
 * id stored in LMMap. On success, Refresh rebuilds the rows from RecordManager's member detail
 * list rather than from the response body. Quitting asks for confirmation through the shared
 * confirm window, then sends an exit request.
 */
using XLua;
using System.Collections.Generic;
using M4u;
using UnityEngine;

[Hotfix(HotfixFlag.Stateless)]
public class UnionMemberListVC : M4uContextMonoBehaviour
{
	public UIItemAlloter alloter;

    void OnEnable()
    {
    }

    public void SendRequest()
    {
        UnionHandler.Extension_UnionId extension = new UnionHandler.Extension_UnionId();
        extension.unionId = RecordManager.rec.LMMap.id;
        UnionHandler handler = new UnionHandler(UnionHandler.Module.detailed, extension, delegate(bool success, object retBody)
        {
            if (success)
            {
                Refresh();
            }
        });
        handler.func_Send_hx();
    }

    public void Refresh()
    {
        SetData(RecordManager.Inst.unionMemberDetailData);
    }

    void SetData(List<class_Record_UnionMember_Detail_hx> data)
    {
        alloter.ResetAllItems();
        for (int i = 0; i < data.Count; ++i)
        {
            GameObject go = alloter.MakeNewItem();
            UnionMemberListItemVC entry = go.GetComponent<UnionMemberListItemVC>();
            if(entry != null)
            {
                // Every row is passed true, so the final decision falls to each row's group and
                // uid check.
                entry.SetData(data[i], true);
            }
        }
    }

    public void OnClick_Quit()
    {
        CommonObjects.Inst.confirm.Component.SetData("是否退出联盟\n退出联盟将会扣除50%个人贡献", (bool yes) =>
        {
            if(yes)
            {
                DoQuit();
            }
        },
        ConfirmWindowVC.Style.YesAndNo);
        // The callback is registered first, and the shared window is then made visible in a
        // separate step.
        CommonObjects.Inst.confirm.Inst.SetActive(true);
    }

	void DoQuit()
	{
		UnionHandler handler = new UnionHandler(UnionHandler.Module.exit, null, delegate(bool success, object retBody)
		{
			if (success)
			{
				MessageVC.Show("已经退出联盟");
				// Clearing the id before Refresh makes the root view switch to the no-union state.
				RecordManager.rec.LMMap.id = 0;
				CommonObjects.Inst.union.Component.Refresh();
			}
		});
		handler.func_Send_hx();
	}
}
