/*
 * A store entry for one item that is bought with points from the plot record. SetData creates the
 * ItemVM on first use and loads the per-item purchase cap from config, then Refresh works out the
 * remaining exchanges and the current price from how often the record says the item was bought. A
 * buy click checks the remaining count first and the player's points second, and only then sends a
 * store request. On success the entry refreshes and plays a reward rise for one unit of the item.
 */
using M4u;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class PlotStoreItemVC : M4uContextMonoBehaviour {

    public ItemVM Item { get; set; }

    public RewardRiser rewardRiser;

    private bool inited = false;

    M4uProperty<int> cost = new M4uProperty<int>();
    public int Cost
    {
        get
        {
            return cost.Value;
        }
        set
        {
            cost.Value = value;
        }
    }
    M4uProperty<int> times = new M4uProperty<int>();
    public int Times
    {
        get
        {
            return times.Value;
        }
        set
        {
            times.Value = value;
        }
    }
    private int default_cost = 0;
    /// <summary>
    /// Static, so every entry shares it. It stays -1 until the first TryInit loads it from config.
    /// </summary>
    private static int max_buy_times = -1;

    void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Item = new ItemVM();
            max_buy_times = ConstantConfigManager.Inst.GetValue<int>("DF_PLOT_INTERGRAL_UP");
        }
    }
    public void SetData(string _itemId, int _cost)
    {
        TryInit();
        Item.SetData(_itemId);
        default_cost = _cost;
        Refresh();
    }
    public void OnClick_Buy()
    {
        if (Times <= 0) // 兑换次数不足
        {
            MessageVC.Show("兑换次数已经用完");
        }
        else if (RecordManager.rec.PlotMap.integral < Cost) // 积分不足
        {
            MessageVC.Show("积分不足");
        }
        else
        {
            DoBuy();
        }
    }
    void OnEnable()
    {
    }
    void Refresh()
    {
        int buyTimes = 0;//购买此物品的次数  以走字典 第一次没购买还没有下面对应哪个item的数据
        // When the record has no entry for this item, the out parameter leaves buyTimes at 0, so
        // Times equals the full cap.
        RecordManager.rec.PlotMap.store.TryGetValue(Item.itemId, out buyTimes);
        Times = max_buy_times - buyTimes;
        // The price grows 20% per purchase and the cast truncates. For example, a base of 100
        // bought twice gives 100 * 1.44 = 144, and bought three times gives 172.8, which becomes
        // 172.
        Cost = (int)(default_cost * UnityEngine.Mathf.Pow(1.2f, buyTimes));
    }
    void DoBuy()
    {
        // Only a successful reply does anything; a failed request leaves the entry as it was.
        PlotHandler handler = new PlotHandler(PlotHandler.Module.store, PlotHandler.Exc.battle, string.Empty, Item.itemId, 
            delegate(bool success, object retBody)
            {
                if (success)
                {
                    Refresh();
                    MessageVC.Show("购买成功");
                    // The riser is cleared first so that it shows only this purchase.
                    rewardRiser.ClearItems();
                    rewardRiser.AddThing(new ThingGroup(Item.itemId, 1)); // 添加物品
                    rewardRiser.Rise();
                }
            });
        handler.func_Send_hx();
    }
}
