/*
 * Fills the full ranking list for the person or union type passed to SetData. Rows come from the
 * cached rank data in RecordManager, and the player's own row is set below them. The player's row
 * uses the record name and uid for persons, and the union name and union map id for unions. Any
 * value other than Person takes the union path.
 */
using System;
using M4u;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class XGSRRankDetailVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;
    public RankEntryVC myInfo;

    private M4uProperty<XGSRRankRewardViewVC.EType> type = new M4uProperty<XGSRRankRewardViewVC.EType>();

    public XGSRRankRewardViewVC.EType Type
    {
        get { return type.Value; }
        set { type.Value = value; }
    }

    public void SetData(XGSRRankRewardViewVC.EType _type)
    {
        Type = _type;
        RankHandler.RetBody_Get.RankEntry[] target = Type == XGSRRankRewardViewVC.EType.Person
            ? RecordManager.Inst.currentXGSRRankData.pranking
            : RecordManager.Inst.currentXGSRRankData.uranking;
        alloter.ResetAllItems();
        for (int i = 0; i < target.Length; i++)
        {
            // An item without a RankEntryVC stays in the list but is left unfilled.
            GameObject obj = alloter.MakeNewItem();
            RankEntryVC rev = obj.GetComponent<RankEntryVC>();
            if (rev != null)
            {
                rev.SetData(target[i]);
            }
        }

        if (Type == XGSRRankRewardViewVC.EType.Person)
        {
            myInfo.SetData(RecordManager.Inst.currentXGSRRankData.my_prank[0], RecordManager.rec.recordName,
                RecordManager.rec.uid, RecordManager.Inst.currentXGSRRankData.my_prank[1]);
        }
        else
        {
            myInfo.SetData(RecordManager.Inst.currentXGSRRankData.my_urank[0],
                RecordManager.Inst.currentXGSRRankData.union_name, RecordManager.rec.LMMap.id.ToString(),
                RecordManager.Inst.currentXGSRRankData.my_urank[1]);
        }
    }
}
