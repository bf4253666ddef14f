/*
 * Lists the pending marriage requests from the record's marryReq map as HandleApplyCardVC cards,
 * rebuilding the list whenever the window is enabled and after each successful reject.
 */
using M4u;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class HandleApplyVC : M4uContextMonoBehaviour
{
    public UIItemAlloter cardAlloter;

    private bool inited = false;
    private PlayerVM Player { get; set; }

    private void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Player = new PlayerVM();
        }
    }

    private void OnEnable()
    {
        TryInit();
        RefreshList();
    }

    public void RefreshList()
    {
        cardAlloter.ResetAllItems();
        var marryReq = RecordManager.rec.marryMap.marryReq;
        foreach (var pair in marryReq)
        {
            GameObject newCard = cardAlloter.MakeNewItem();
            HandleApplyCardVC cardVC = newCard.GetComponent<HandleApplyCardVC>();
            cardVC.SetData(pair.Key, pair.Value);
        }
    }

    public void OnClick_RejectAll()
    {
        // With no cards, a message is shown and no request is sent.
        if (cardAlloter.GetAvailableItems().Count == 0)
        {
            MessageVC.Show("没有可以拒绝的提亲请求");
            return;
        }
        // Each card sends its own reject request, so N cards mean N requests, and each success
        // refreshes the list again.
        foreach (var card in cardAlloter.GetAvailableItems())
        {
            card.GetComponent<HandleApplyCardVC>().OnClick_Reject();
        }
    }
}
