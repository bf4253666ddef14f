/*
 * One gift package in the shop. SetData binds a mall entry, fills a reward grid and computes the
 * remaining purchases from the record. The buy click checks gold, VIP level and the limit, in that
 * order, before sending the buystore request. On success the request shows the rewards.
 */
using UnityEngine;
using LitJson;
using M4u;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class Shop_PackageItemVC : M4uContextMonoBehaviour
{
    public UIItemAlloter itemAlloter;
    public UIItemAlloter emptyAlloter;
    Config_MallList_hx.Entry data;
    public RewardRiser rewardRiser;

    bool inited = false;

    M4uProperty<int> price = new M4uProperty<int>();
    M4uProperty<int> vipLimit = new M4uProperty<int>();
    M4uProperty<int> limit = new M4uProperty<int>();
    M4uProperty<string> packageName = new M4uProperty<string>();
    M4uProperty<int> originLimit = new M4uProperty<int>();
    M4uProperty<bool> alreadyHave = new M4uProperty<bool>();
    

    #region UI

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

    public string PackageName
    {
        get { return packageName.Value; }
        set { packageName.Value = value; }
    }

    public int OriginLimit
    {
        get { return originLimit.Value; }
        set { originLimit.Value = value; }
    }

    public bool AlreadyHave
    {
        get { return alreadyHave.Value; }
        set { alreadyHave.Value = value; }
    }
    #endregion

    #region UI Event

    /// <summary>
    /// Only sets the flag; there is nothing else to create here.
    /// </summary>
    void TryInit()
    {
        if (!inited)
        {
            inited = true;
        }
    }

    public void SetData(Config_MallList_hx.Entry _data)
    {
        TryInit();
        data = _data;
        PackageName = data.mall_name;
        
        Price = data.gold;
        VipLimit = data.vip_limit;
        
        OriginLimit = data.num_limit;

        itemAlloter.ResetAllItems();
        // One ItemVC per reward in config order; each item must carry an ItemVC component.
        for (int i = 0; i < data.rewards.Count; i++)
        {
            GameObject item = itemAlloter.MakeNewItem();
            ItemVC itemVC = item.GetComponent<ItemVC>();
            itemVC.SetData(data.rewards[i]);
        }

        // Asks emptyAlloter for empty cells for itemAlloter, with 8 as the count argument.
        emptyAlloter.MakeEmptyCellForAnotherAlloter(itemAlloter, 8);
        Refresh();
    }

    /// <summary>
    /// Remaining purchases: num_limit minus the count the record holds under mall_id, floored at 0.
    /// Limit 3 with 2 bought gives 1, with 5 bought gives 0. An id the record does not contain
    /// counts as 0 bought.
    /// </summary>
    void Refresh()
    {
        int hasCount = 0;
        RecordManager.rec.activityMap.store.TryGetValue(data.mall_id, out hasCount);
        Limit = Mathf.Max(0, OriginLimit - hasCount);
    }
    public void OnClick_Buy()
    {
        // Short on gold, the player is offered the IAP screen; confirming switches the state.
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

    void DoBuy()
    {
        ActivityHandler activityHandler = new ActivityHandler(ActivityHandler.Module.buystore, 0, 0, string.Empty, 0, string.Empty, (success, ret) =>
        {
            if (success)
            {
                MessageVC.Show("购买成功");
                // Refresh reads the bought count from the record again, and the whole reward list
                // plays on the riser.
                Refresh();
                rewardRiser.ClearItems();
                rewardRiser.AddThings(data.rewards);
                rewardRiser.Rise();
            }
        }, data.mall_id);
        activityHandler.func_Send_hx();
    }
    #endregion
}
