using UnityEngine;
using LitJson;
using M4u;
using UnityEngine.UI;
using XLua;

/// <summary>
/// One single-item shop entry. SetData shows the first reward of a mall entry and works out how
/// many purchases are left, and the buy click checks gold, VIP level and the limit in that order
/// before sending the buystore request. A successful buy plays one of the item on the riser.
/// </summary>
[Hotfix]
public class Shop_SingleItemVC : M4uContextMonoBehaviour
{
    Config_MallList_hx.Entry data;
    public RewardRiser rewardRiser;

    bool inited = false;

    M4uProperty<int> price = new M4uProperty<int>();
    M4uProperty<int> vipLimit = new M4uProperty<int>();
    M4uProperty<int> limit = new M4uProperty<int>();
    M4uProperty<int> originLimit = new M4uProperty<int>();

    #region UI

    public ItemVM Item { get; set; }


    public int Price
    {
        get { return price.Value; }
        set { price.Value = value; }
    }

    public int VipLimit
    {
        get { return vipLimit.Value; }
        set { vipLimit.Value = value; }
    }

    public int Limit
    {
        get { return limit.Value; }
        set { limit.Value = value; }
    }

    public int OriginLimit
    {
        get { return originLimit.Value; }
        set { originLimit.Value = value; }
    }
    #endregion

    #region UI Event

    /// <summary>
    /// Creates the ItemVM once; SetData depends on it existing.
    /// </summary>
    void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Item = new ItemVM();
        }
    }

    public void SetData(Config_MallList_hx.Entry _data)
    {
        TryInit();
        data = _data;
        // Only rewards[0] is shown, so each entry needs at least one reward.
        Item.SetData(data.rewards[0]);
        Price = data.gold;
        VipLimit = data.vip_limit;
        OriginLimit = data.num_limit;
        Refresh();
    }

    /// <summary>
    /// Remaining purchases are num_limit minus the record's bought count for mall_id, never below
    /// 0: limit 5 with 2 bought leaves 3.
    /// </summary>
    void Refresh()
    {
        int hasCount = 0;
        RecordManager.rec.activityMap.store.TryGetValue(data.mall_id, out hasCount);
        Limit = Mathf.Max(0, OriginLimit - hasCount);
    }

    public void OnClick_Buy()
    {
        if (RecordManager.rec.gold < Price)
        {
            ConfirmWindowVC.Show(string.Format("{0}不足，是否前往充值", CommonFunctions.GetResName(ResourceType.gold)), (yes) =>
            {
                if (yes)
                {
                    GameStateManager.Inst.ToState(GameStateEnum.IAP);
                }
            }, ConfirmWindowVC.Style.Yes);
        }
        else if (RecordManager.rec.vipLevel < data.vip_limit)
        {
            MessageVC.Show("VIP等级不足");
        }
        else if (OriginLimit > 0 && Limit <= 0)
        {
            MessageVC.Show("限额次数已经用完");
        }
        else
        {
            DoBuy();
        }
    }

    public void OnClick_Detail()
    {
        // The detail panel is activated before it gets the item id and count 1.
        CommonObjects.Inst.itemDetail.Component.gameObject.SetActive(true);
        CommonObjects.Inst.itemDetail.Component.SetData(Item.itemId, 1);
    }

    void DoBuy()
    {
        ActivityHandler activityHandler = new ActivityHandler(ActivityHandler.Module.buystore, 0, 0, string.Empty, 0, string.Empty, (success, ret) =>
        {
            if (success)
            {
                MessageVC.Show("购买成功");
                Refresh();
                rewardRiser.ClearItems();
                // The riser shows one of the item, taken from Item.itemId.
                rewardRiser.AddThing(new ThingGroup(Item.itemId, 1));
                rewardRiser.Rise();
            }
        }, data.mall_id);
        activityHandler.func_Send_hx();
    }
    #endregion
}
