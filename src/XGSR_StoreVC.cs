/*
 * Runs the token exchange store. XGSRStoreVC rebuilds one XGSRStore_ItemVC per entry in the
 * template's exchange group and shows the token balance. It does this on enable and on every
 * record change while enabled. Each item computes its remaining exchanges from the per-item buy
 * log and checks the limit and the token cost before posting a redeem request.
 */
using System.Collections.Generic;
using M4u;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class XGSRStore_ItemVC : ItemVC
{
    public RewardRiser rewardRiser;

    private class_Config_XGSR_TokenExchange_hx.class_Entry_hx cfg;

    private M4uProperty<int> cost = new M4uProperty<int>();
    public int Cost
    {
        get { return cost.Value; }
        set { cost.Value = value; }
    }

    /// <summary>
    /// This property is never read or written in this class.
    /// </summary>
    int storeId { get; set; }

    private M4uProperty<int> times = new M4uProperty<int>();
    public int Times
    {
        get { return times.Value; }
        set { times.Value = value; }
    }

    private int maxTimes;

    public void SetData(class_Config_XGSR_TokenExchange_hx.class_Entry_hx _cfg)
    {
        cfg = _cfg;
        // A null config leaves the base item and Cost unchanged.
        if (cfg != null)
        {
            base.SetData(cfg.item_id, 1);
            Cost = cfg.price;
            Refresh();
        }
    }

    /// <summary>
    /// base.OnEnable runs first, then the remaining count is recomputed.
    /// </summary>
    protected new void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    void Refresh()
    {
        int log = 0;
        if (cfg != null)
        {
            // An item missing from the log counts as 0 purchases, so Times equals the full limit.
            // With limit 3 and log 1, Times is 2.
            RecordManager.Inst.currentXGSRPersonalData.token_buy_times.TryGetValue(cfg.item_id, out log);
            Times = cfg.limit - log;
        }
    }

    public void OnClick_Buy()
    {
        // The remaining count is checked before the token balance.
        if (Times <= 0)
        {
            MessageVC.Show("兑换次数已经用完");
        }
        else if (RecordManager.Inst.currentXGSRPersonalData.token < Cost)
        {
            MessageVC.Show("积分不足");
        }
        else
        {
            DoBuy();
        }
    }

    void DoBuy()
    {
        XGSRHandler.PostBody.Extension body = new XGSRHandler.PostBody.Extension();
        body.key = RecordManager.Inst.currentEventId;
        body.props_id = cfg.item_id;
        XGSRHandler handler = new XGSRHandler(XGSRHandler.Module.redeem_token, body, (arg1, arg2) =>
        {
            if (arg1)
            {
                MessageVC.Show("购买成功");
                rewardRiser.ClearItems();
                rewardRiser.AddThing(new ThingGroup(cfg.item_id, 1L));
                rewardRiser.Rise();
            }
        });
        handler.func_Send_hx();
    }
}

[Hotfix(HotfixFlag.Stateless)]
public class XGSRStoreVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;

    private M4uProperty<long> token = new M4uProperty<long>();

    public long Token
    {
        get { return token.Value; }
        set { token.Value = value; }
    }

    void OnEnable()
    {
        RecordManager.Inst.onRecordChange += Refresh;
        Refresh();
    }

    private void OnDisable()
    {
        RecordManager.Inst.onRecordChange -= Refresh;
    }

    /// <summary>
    /// SetItems runs before the balance is updated, and it rebuilds every item on each record
    /// change.
    /// </summary>
    void Refresh()
    {
        SetItems();
        Token = RecordManager.Inst.currentXGSRPersonalData.token;
    }

    void SetItems()
    {
        // With no record loaded, the method returns before ResetAllItems and keeps the old list. A
        // missing template config instead returns after the list is cleared.
        if (RecordManager.rec == null)
            return;
        alloter.ResetAllItems();
        class_Config_XGSR_Main_hx.class_Entry_hx cfg = RecordManager.Inst.currentXGSREvent.GetEventTemplateConfig();
        if (cfg == null)
        {
            return;
        }

        List<class_Config_XGSR_TokenExchange_hx.class_Entry_hx> items =
            ConfigManager.Inst.config_xgsr_token_exchange.FindByGroup(cfg.token_exchange_group);
        for (int i = 0; i < items.Count; i++)
        {
            XGSRStore_ItemVC itemVc = alloter.MakeNewItemAndGetComponent<XGSRStore_ItemVC>();
            itemVc.SetData(items[i]);
        }
    }
}
