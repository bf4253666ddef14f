/*
 * Shows one of the player's own children as a card in the choose-child window and turns a click
 * into a marriage deal for a pending request. SetData must run first, because it stores the child
 * id and request key that OnClick_Match and DoMatch read later. The click opens the shared
 * match-item window, whose callback reports gold or item payment, and DoMatch sends that choice to
 * the server.
 */
using M4u;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class ChooseChildCardVC : M4uContextMonoBehaviour
{
    private bool inited = false;
    private string childId = string.Empty;
    private string key = string.Empty;

    public ChildVM Child { get; set; }

    private void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Child = new ChildVM();
        }
    }

    private void OnEnable()
    {
        TryInit();
    }

    public void SetData(string _childId, string _key)
    {
        TryInit();
        childId = _childId;
        key = _key;

        Child.SetData(childId);
    }

    public void OnClick_Match()
    {
        CommonObjects.Inst.marry.Component.chooseMatchItemWindow.gameObject.SetActive(true);
        // The child's MarryItem and MarryGold become the item and gold price offered; the callback
        // runs only after the player confirms one option there.
        CommonObjects.Inst.marry.Component.chooseMatchItemWindow.SetData(Child.MarryItem, Child.MarryGold, delegate(bool useGold)
        {
            DoMatch(useGold);
        });
    }
    private void DoMatch(bool useGold)
    {
        // Sends a dealreq with this child, the request key and "gold" or "props"; the 1 passed
        // here differs from the 0 that HandleApplyCardVC.OnClick_Reject sends for the same module.
        MarryHandler handler = new MarryHandler(MarryHandler.Module.dealreq, childId, string.Empty, 1, key, (useGold ? "gold" : "props"), delegate(bool success, object retBody)
        {
            if (success)
            {
                MarryHandler.RetBody_dealsuc body = (MarryHandler.RetBody_dealsuc)retBody;
                // On success every marry sub-window is closed before the celebrate window opens,
                // so the choose and payment windows do not stay behind it.
                CommonObjects.Inst.marry.Component.CleanWindows();
                CommonObjects.Inst.marry.Component.celebrateWindow.SetData(new MarryCelebrateVC.CelebrateInfo(childId, body.add.props));
                CommonObjects.Inst.marry.Component.celebrateWindow.gameObject.SetActive(true);
            }
        });
        handler.func_Send_hx();
    }
}
