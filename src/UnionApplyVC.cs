/*
 * Shows the pending join applications of the player's own union, and lets the player reject them
 * all or switch the random-join setting. On enable it first draws the base record that
 * RecordManager already holds. It then requests a fresh record for the union id in
 * RecordManager.rec.LMMap; a successful reply replaces the shared record, fires
 * onUnionRecardChange and redraws. The reject-all and toggle handlers send their own requests and
 * change the shared record only after the server reports success.
 */
using System.Collections.Generic;
using M4u;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class UnionApplyVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;

    private M4uProperty<int> number = new M4uProperty<int>();
    public int Number { get { return number.Value; } set { number.Value = value; } }

    public Toggle randomJoinToggle;

    void OnEnable()
    {
        // Drawing the cached record first fills the list before the reply arrives; if no record is
        // cached yet, nothing is drawn until the reply.
        Refresh();
        SendRequest();

        // Mode 0 turns the toggle off and any other value turns it on. Setting isOn here can raise
        // OnValueChanged_RandomJoin, which then returns early because the value already matches
        // mode.
        if (RecordManager.Inst.unionBaseData != null)
            randomJoinToggle.isOn = RecordManager.Inst.unionBaseData.mode != 0;
    }

    void SendRequest()
    {
        var ext = new UnionHandler.Extension_UnionId();
        ext.unionId = RecordManager.rec.LMMap.id;

        var h = new UnionHandler(UnionHandler.Module._base, ext,
            (success, retBody) =>
            {
                if (success)
                {
                    RecordManager.Inst.unionBaseData = (class_Record_UnionBase_hx)retBody;
                    RecordManager.Inst.onUnionRecardChange();

                    Refresh();
                }
            });
        h.func_Send_hx();
    }

    public void Refresh()
    {
        var data = RecordManager.Inst.unionBaseData;
        if (data != null && data.apply != null)
        {
            SetData(data.apply);
        }
    }

    void SetData(Dictionary<string, class_Record_UnionBase_hx.class_ApplyEntry_hx> dict)
    {
        alloter.ResetAllItems();

        // Number is what OnClick_RejectAll checks, so it stays 0 until a record with an apply
        // dictionary has been drawn.
        Number = dict.Count;

        foreach (var map in dict)
        {
            var entry = map.Value;

            var item = alloter.MakeNewItem();
            var vc = item.GetComponent<UnionApplyItemVC>();
            vc.SetData(entry, map.Key);
        }
    }

    public void OnClick_RejectAll()
    {
        if (Number <= 0)
        {
            MessageVC.Show("暂时无玩家申请");
            return;
        }

        var h = new UnionHandler(UnionHandler.Module.onekey, null,
            (success, retBody) =>
            {
                if (success)
                {
                    // The local apply dictionary is cleared instead of fetched again, so the list
                    // empties as soon as the server confirms.
                    RecordManager.Inst.unionBaseData.apply.Clear();
                    Refresh();
                }
            });
        h.func_Send_hx();
    }

    public void OnValueChanged_RandomJoin(bool yes)
    {
        var sendExt = new UnionHandler.Extension_Show();
        sendExt.show = yes ? 1 : 0;

        // For example, checking the toggle gives show 1; if mode is already 1, no request is sent.
        if (sendExt.show == RecordManager.Inst.unionBaseData.mode)
            return;

        var h = new UnionHandler(UnionHandler.Module.off, sendExt,
            (success, retBody) =>
            {
                if (success)
                {
                    // mode changes only on success; after a failed reply the toggle keeps its new
                    // position while mode keeps the old value.
                    RecordManager.Inst.unionBaseData.mode = sendExt.show;
                }
            });
        h.func_Send_hx();
    }
}
