/*
 * Shows one incoming marriage request, keyed by its request key, with the requesting child's
 * details and the match price looked up by that child's IDC. SetData must run before either button
 * is used. Reject sends the refusal straight to the server and refreshes the request list on
 * success. Choose hands the key and record to the choose-child window, where the player picks
 * which of their children accepts.
 */
using M4u;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class HandleApplyCardVC : M4uContextMonoBehaviour
{
    private bool inited = false;
    private class_Record_OthersChild_hx rec;
    private string key = string.Empty;

    public OthersChildVM OChild { get; set; }
    public ItemVM Item { get; set; }
    public M4uProperty<int> goldPrice = new M4uProperty<int>();
    public int GoldPrice
    {
        get
        {
            return goldPrice.Value;
        }
        set
        {
            goldPrice.Value = value;
        }
    }

    private void TryInit()
    {
        if (!inited)
        {
            inited = true;
            OChild = new OthersChildVM();
            Item = new ItemVM();
        }
    }

    private void OnEnable()
    {
        TryInit();
    }

    public void SetData(string _key, class_Record_OthersChild_hx _rec)
    {
        TryInit();
        key = _key;
        rec = _rec;

        OChild.SetData(key, rec);
        var entry = ConfigManager.Inst.config_childPickTable.FindEntryByIDC(rec.idc);
        // With no childPickTable entry for the IDC, Item and GoldPrice keep their previous values
        // and only OChild is refreshed.
        if (entry == null)
        {
            return;
        }
        Item.SetData(entry.marry_item);
        GoldPrice = entry.marry_cost;
    }

    public void OnClick_Reject()
    {
        // A dealreq with no child id, 0 and this request's key; the reply body is not read.
        MarryHandler handler = new MarryHandler(MarryHandler.Module.dealreq, string.Empty, string.Empty, 0, key, string.Empty, delegate(bool success, object retBody)
        {
            if (success)
            {
                MessageVC.Show("已拒绝联姻请求");
                CommonObjects.Inst.marry.Component.handleApplyWindow.RefreshList();
            }
        });
        handler.func_Send_hx();
    }

    public void OnClick_Choose()
    {
        CommonObjects.Inst.marry.Component.chooseChildWindow.gameObject.SetActive(true);
        CommonObjects.Inst.marry.Component.chooseChildWindow.SetData(key, rec);
    }
}
