/*
 * Shows one weapon as either a shop offer or a bag entry. SetData resolves the weapon config, its
 * price and currency, and its damage. OnChange recomputes the stock left from the purchase counts.
 * Buying posts to the server and refreshes the battle panel's weapon. Jump buttons send the player
 * to the shop or charge screens, and Use equips the weapon and opens battle.
 */
using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class XGSRWeapon_ShopItemVC : ItemVC
{
    private class_Config_XGSR_Weapons_hx.class_Entry_hx cfg;
    public RewardRiser rewardRiser;

    private M4uProperty<int> price = new M4uProperty<int>();

    public int Price
    {
        get { return price.Value; }
        set { price.Value = value; }
    }

    private M4uProperty<int> damage = new M4uProperty<int>();

    public int Damage
    {
        get { return damage.Value; }
        set { damage.Value = value; }
    }

    private M4uProperty<int> stock = new M4uProperty<int>();

    public int Stock
    {
        get { return stock.Value; }
        set { stock.Value = value; }
    }

    private M4uProperty<ResourceType> resType = new M4uProperty<ResourceType>();
    public ResourceType ResType
    {
        get { return resType.Value; }
        set { resType.Value = value; }
    }

    private M4uProperty<Sprite> resIcon = new M4uProperty<Sprite>();

    public Sprite ResIcon
    {
        get { return resIcon.Value; }
        set { resIcon.Value = value; }
    }

    public override void SetData(string _itemId, int _needNumber = 0)
    {
        base.SetData(_itemId, _needNumber);
        cfg = ConfigManager.Inst.config_xgsr_weapons.FindWeapon(_itemId);
        // Gold takes priority over cooper. A weapon with neither gets ResourceType.none and Price
        // -1, and OnClick_Buy then does nothing.
        if (cfg.gold > 0)
        {
            ResType = ResourceType.gold;
            ResIcon = CommonFunctions.GetItemIcon(ResType.ToString());
            Price = cfg.gold;
        }
        else if (cfg.cooper > 0)
        {
            ResType = ResourceType.copper;
            ResIcon = CommonFunctions.GetItemIcon(ResType.ToString());
            Price = cfg.cooper;
        }
        else
        {
            ResType = ResourceType.none;
            ResIcon = null;
            Price = -1;
        }

        Damage = cfg.damage;
        OnChange();
    }

    public override void OnChange()
    {
        base.OnChange();
        // cfg is null until SetData has run once, so an earlier OnChange skips the stock update.
        if (cfg != null)
        {
            // Stock is the limit minus times bought for this weapon's index; limit 5 with 2 bought
            // gives 3.
            Stock = cfg.limit - RecordManager.Inst.currentXGSRPersonalData.weapon_buy_times[cfg.index];
        }
    }

    public void OnClick_Buy()
    {
        // The first failing check shows its message and stops the purchase.
        if (!RecordManager.Inst.currentXGSREvent.is_open)
        {
            MessageVC.Show("活动已经结束了");
        }
        else if (Stock <= 0)
        {
            MessageVC.Show("没货了，明天再来");
        }
        else if (ResType == ResourceType.copper && RecordManager.rec.copper < Price)
        {
            MessageVC.Show($"{TextRes.Get("ResName_Copper")}不足");
        }
        else if (ResType == ResourceType.gold && RecordManager.rec.gold < Price)
        {
            MessageVC.Show($"{TextRes.Get("ResName_Gold")}不足");
        }
        else if (ResType == ResourceType.none)
        {
            return;
        }
        else
        {
            DoBuy();
        }
    }

    void DoBuy()
    {
        XGSRHandler.PostBody.Extension body = new XGSRHandler.PostBody.Extension();
        body.key = RecordManager.Inst.currentXGSREvent.event_id;
        body.index = cfg.index;
        XGSRHandler handler = new XGSRHandler(XGSRHandler.Module.buy_weapon, body, (arg1, arg2) =>
        {
            if (arg1)
            {
                // Adds to the riser without clearing it first, so earlier items still queued there
                // rise too.
                rewardRiser.AddThing(new ThingGroup(Item.itemId, 1L));
                rewardRiser.Rise();
                XGSRHelper.instance.currentXgsrUIRoot.battle.RefreshWeapon();
            }
        });
        handler.func_Send_hx();
    }

    public void OnClick_Jump()
    {
        if (!RecordManager.Inst.currentXGSREvent.is_open)
        {
            MessageVC.Show("活动已经结束了");
        }
        else if (cfg.jump_to_shop != 0)
        {
            targetState = GameStateEnum.Shop;
            TryJump();
        }
        else if (cfg.jump_to_charge != 0)
        {
            targetState = GameStateEnum.ChargeReward;
            TryJump();
        }
    }

    /// <summary>
    /// Kept in a field because OnRequestDone needs it after an asynchronous state request.
    /// </summary>
    private GameStateEnum targetState;

    void TryJump()
    {
        if (targetState != GameStateEnum.GSInvalid)
        {
            GameState gs = GameStateManager.Inst.func_FindState_hx(targetState);
            // A nonzero value under UNLOCK_ALL_MODULES_KEY in local save skips the unlock check.
            bool hackStart = !(LocalSaveManager.Inst.GetInt(LocalSaveManager.UNLOCK_ALL_MODULES_KEY, 0) == 0);
            if (!hackStart && !gs.IsUnlocked())
            {
                MessageVC.Show($"解锁条件：{gs.UnlockTip()}");
            }
            else
            {
                // States that need a request switch only when OnRequestDone gets true.
                if (gs.needRequest)
                {
                    gs.onRequestDone = OnRequestDone;
                    gs.SendRequest();
                }
                else
                {
                    GameStateManager.Inst.ToState(targetState);
                }
            }
        }
    }

    private void OnRequestDone(bool enable)
    {
        if (enable)
        {
            GameStateManager.Inst.ToState(targetState);
        }
    }

    public void OnClick_Use()
    {
        // Only a weapon the player owns can be equipped. The index is stored before RefreshWeapon
        // so the battle panel reads the new choice.
        if (Item.InventoryNumber > 0)
        {
            RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex = cfg.index;
            XGSRHelper.instance.currentXgsrUIRoot.battle.RefreshWeapon();
            CommonFunctions.Hide(XGSRHelper.instance.currentXgsrUIRoot.weapon);
            XGSRHelper.instance.currentXgsrUIRoot.main.OnClick_Battle();
        }
    }
}
