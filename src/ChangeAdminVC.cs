using XLua;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hand-over panel of the management view: the other members of the player's alliance, each
/// with its ChangeAdminItemVC that makes that member the leader.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ChangeAdminVC : MonoBehaviour
{
    public UIItemAlloter alloter;

    /// <summary>
    /// Fetches the member details of the player's own alliance, then lists every member but the
    /// player.
    /// </summary>
    public void SendRequest()
    {
        UnionHandler.Extension_UnionId extension = new UnionHandler.Extension_UnionId();
        extension.unionId = RecordManager.rec.LMMap.id;
        UnionHandler handler = new UnionHandler(UnionHandler.Module.detailed, extension, delegate(bool success, object retBody)
        {
            if (success)
            {
                SetData((List<class_Record_UnionMember_Detail_hx>)retBody);
            }
        });
        handler.func_Send_hx();
    }

    void SetData(List<class_Record_UnionMember_Detail_hx> list)
    {
        alloter.ResetAllItems();
        foreach (var member in list)
        {
            if (member.uid == RecordManager.rec.uid)
            {
                continue;
            }
            alloter.MakeNewItemAndGetComponent<ChangeAdminItemVC>().SetData(member);
        }
    }
}
