/*
 * Shows another union's details. SetData stores the union id. OnEnable hides the content, fetches
 * the base record for that id into a UnionBaseVM that does not follow the player's own union,
 * shows the content, and only then fetches the member list. Each member gets a row with their name
 * and group title. The id must be set before the object is enabled, because the request uses
 * whatever id is stored at that moment.
 */
using System.Collections.Generic;
using M4u;
using UnityEngine;
using XLua;

[Hotfix]
public class UnionInfoVC : M4uContextMonoBehaviour
{
    public GameObject content;
    public UIItemAlloter alloter;

    /// <summary>
    /// This stays 0 until SetData is called.
    /// </summary>
    int unionId;
    bool inited;

    public UnionBaseVM Union { get; set; }

    void TryInit()
    {
        if (inited)
            return;

        inited = true;

        // Built with the default false, so it shows the record passed to SetData instead of
        // following the player's own union.
        Union = new UnionBaseVM();
    }


    public void SetData(int _unionId)
    {
        TryInit();

        unionId = _unionId;

    }

    void OnEnable()
    {
        TryInit();
        // The content stays hidden until the base reply arrives, so data from a previously viewed
        // union is not shown.
        content.SetActive(false);
        GetUnionBaseInfo();
    }

    void GetUnionBaseInfo()
    {
        var ext = new UnionHandler.Extension_UnionId();
        ext.unionId = unionId;
        var h = new UnionHandler(UnionHandler.Module._base, ext,
            (success, retBody) =>
            {
                if (success)
                {
                    var data = (class_Record_UnionBase_hx)retBody;
                    Union.SetData(data);
                    content.SetActive(true);

                    // The member request is sent only after the base request succeeds; if it
                    // fails, the member list is left as it was.
                    GetUnionMemberList();
                }
            });
        h.func_Send_hx();
    }

    void GetUnionMemberList()
    {
        var ext = new UnionHandler.Extension_UnionId();
        ext.unionId = unionId;

        var h = new UnionHandler(UnionHandler.Module.detailed, ext,
            (success, retBody) =>
            {
                if (success)
                {
                    var data = (List<class_Record_UnionMember_Detail_hx>)retBody;
                    MakeMemberList(data);
                }
            });
        h.func_Send_hx();
    }

    void MakeMemberList(List<class_Record_UnionMember_Detail_hx> list)
    {
        alloter.ResetAllItems();
        for (int i = 0; i < list.Count; i++)
        {
            var go = alloter.MakeNewItem();

            var vc = go.GetComponent<UnionInfo_MemberListItemVC>();

            vc.Name = list[i].recordName;
            vc.Title = ConfigManager.Inst.GetUnionGroupName((UnionGroup)list[i].group);
        }
    }
}
