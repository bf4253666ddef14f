/*
 * Runs the event's main menu. It shows start and close dates, keeps an IsOpen flag in sync with
 * the record, and opens the sibling panels held by the current UI root. The dates are formatted
 * once on enable. IsOpen is refreshed on enable and on each record change while enabled, through a
 * handler that OnDisable removes.
 */
using M4u;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class XGSRMainVC : M4uContextMonoBehaviour
{
    private M4uProperty<string> startDate = new M4uProperty<string>();
    public string StartDate
    {
        get { return startDate.Value; }
        set { startDate.Value = value; }
    }

    private M4uProperty<string> closeDate = new M4uProperty<string>();
    public string CloseDate
    {
        get { return closeDate.Value; }
        set { closeDate.Value = value; }
    }

    private M4uProperty<bool> isOpen = new M4uProperty<bool>();
    public bool IsOpen
    {
        get { return isOpen.Value; }
        set { isOpen.Value = value; }
    }

    void OnEnable()
    {
        StartDate = CommonFunctions.MakeDateString(RecordManager.Inst.currentXGSREvent.xgsrEventTime.start_ts);
        CloseDate = CommonFunctions.MakeDateString(RecordManager.Inst.currentXGSREvent.xgsrEventTime.close_ts);
        Refresh();

        RecordManager.Inst.onRecordChange += Refresh;
    }

    private void OnDisable()
    {
        RecordManager.Inst.onRecordChange -= Refresh;
    }

    public void Refresh()
    {
        // When there is no current event, IsOpen keeps its previous value.
        if (RecordManager.Inst.currentXGSREvent != null)
        {
            IsOpen = RecordManager.Inst.currentXGSREvent.is_open;
        }
    }

    public void OnClick_Weapon()
    {
        CommonFunctions.Show(XGSRHelper.instance.currentXgsrUIRoot.weapon);
    }

    /// <summary>
    /// When the event is closed, a message is shown and the battle panel still opens.
    /// XGSRWeapon_ShopItemVC.OnClick_Use calls this to go to battle.
    /// </summary>
    public void OnClick_Battle()
    {
        if (!IsOpen)
        {
            MessageVC.Show("活动已经结束了");
        }

        CommonFunctions.Show(XGSRHelper.instance.currentXgsrUIRoot.battle);
    }

    public void OnClick_Exchange()
    {
        CommonFunctions.Show(XGSRHelper.instance.currentXgsrUIRoot.store);
    }

    public void OnClick_Rank()
    {
        CommonFunctions.Show(XGSRHelper.instance.currentXgsrUIRoot.rank);
    }
}
