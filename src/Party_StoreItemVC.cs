using M4u;
using XLua;

/// <summary>
/// One slot of the banquet store: the item, its price in banquet points and whether it is bought.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class Party_StoreItemVC : M4uContextMonoBehaviour
{
    public ItemVM Item { get; set; }

    private M4uProperty<int> cost = new M4uProperty<int>();
    public int Cost { get { return cost.Value; } set { cost.Value = value; } }

    private M4uProperty<bool> bought = new M4uProperty<bool>();
    public bool Bought { get { return bought.Value; } set { bought.Value = value; } }

    private int index;

    /// <summary>
    /// _index is the slot's place in PartyMap.store, which the buy request names.
    /// </summary>
    public void SetData(int _index, Record_PartyMap.class_StoreItem_hx _slot)
    {
        if (Item == null)
        {
            Item = new ItemVM();
        }
        index = _index;
        var cfg = ConfigManager.Inst.config_banquetStore.FindById(_slot.id);
        Item.SetData(new ThingGroup(cfg.item, cfg.number));
        Cost = cfg.cost;
        Bought = _slot.status == 1;
    }

    public void OnClick_Buy()
    {
        if (Bought)
        {
            MessageVC.Show("已经兑换过了");
        }
        else if (RecordManager.rec.PartyMap.integral < Cost)
        {
            MessageVC.Show("积分不足");
        }
        else
        {
            var extension = new PartyHandler.PostBody.Extension();
            extension.index = index;
            PartyHandler handler = new PartyHandler(PartyHandler.Module.buy, extension, (success, obj) =>
            {
                if (success)
                {
                    CommonObjects.Inst.partyRoot.Component.partyStore.Refresh();
                    MessageVC.Show("购买成功");
                }
            });
            handler.func_Send_hx();
        }
    }
}
