// The limited event: its entry buttons on the home activity bar, the boss attack, the weapon shop and
// storage, the token store and the rank rewards, reached from the home screen as a player does.
using System.Linq;
using Xunit;

public class XGSRTests : LoggedTest
{
    /// <summary>Enters the game and presses the event's entry button (0: the running event, 1: the ended one).</summary>
    static XGSRRootVC Enter(int button, params (string file, string json)[] replies)
    {
        // The tuples are canned replies for the game's requests, named by file; with none given,
        // the default replies are used.
        TestGame.EnterGame(replies);
        // The 0.2 second wait lets the enter request and its reply finish before the root view is
        // read.
        TestGame.Run("click xgsrButtonAlloter/itemPrefab_" + button, "wait 0.2");
        // The root comes back even when entering failed, so callers check the game state rather
        // than a null.
        return XGSRHelper.instance.currentXgsrUIRoot;
    }

    static T Item<T>(UIItemAlloter alloter, int index) where T : UnityEngine.Component
    {
        // The index counts only the items the alloter currently has available, in their shown
        // order.
        return alloter.GetAvailableItems()[index].GetComponent<T>();
    }

    static (string, string) EnterRank(int prank, int urank)
    {
        // Replaces the rank part of the enter reply: both rankings are empty, and the player's
        // personal and union positions are set to the given numbers.
        return ("xgsr.json", "{\"enter\":{\"rank\":{\"pranking\":[],\"uranking\":[],\"my_prank\":[" + prank + ",10],\"my_urank\":[" + urank + ",10],\"union_name\":\"\"}}}");
    }

    [Fact]
    public void AnEntryButtonPerEventEntersItAndTheMainPageShowsItsDatesAndWhetherItIsOpen()
    {
        TestGame.EnterGame();
        // Each entry button on the activity bar belongs to one event; two events are set up, both
        // with the same name.
        var buttons = TestGame.Get<ActivityBarVC>("HomeVC/activityBar").xgsrButtonAlloter.GetAvailableItems()
            .Select(b => b.GetComponent<XGSREventEntryButtonVC>()).ToList();
        Assert.Equal(new[] { "边关守城", "边关守城" }, buttons.Select(b => b.EventName));

        TestGame.Run("click xgsrButtonAlloter/itemPrefab_0", "wait 0.2");
        // The log records each outgoing request, so the entered event's key can be matched in its
        // text.
        Assert.Contains(log, l => l.Contains("\"module\":\"enter\"") && l.Contains("\"key\":\"xe001\""));
        Assert.Equal(GameStateEnum.XGSR, GameStateManager.Inst.curGameStateType);
        Assert.Equal("xe001", RecordManager.Inst.currentEventId);
        var root = XGSRHelper.instance.currentXgsrUIRoot;
        Assert.True(root.gameObject.activeSelf);
        Assert.Equal("2023年11月14日", root.main.StartDate);
        Assert.Equal("2033年05月18日", root.main.CloseDate);
        Assert.True(root.main.IsOpen);
        // On entry only the main page shows; the battle and weapon views stay hidden until their
        // buttons are pressed.
        Assert.False(root.battle.gameObject.activeSelf);
        Assert.False(CommonFunctions.IsVisible(root.weapon.gameObject));

        // Going back returns the game to the home state and hides the root, which lets the second
        // button be pressed.
        TestGame.Run("click XGSRRootVC/backButton", "wait 0.3");
        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);
        Assert.False(root.gameObject.activeSelf);
        TestGame.Run("click xgsrButtonAlloter/itemPrefab_1", "wait 0.2");
        // The second event reuses the same root object; only its data is swapped, so the root
        // captured earlier still holds.
        Assert.Same(root, XGSRHelper.instance.currentXgsrUIRoot);
        Assert.False(root.main.IsOpen);
        // The ended event closes on the same date the running one starts, and its main page
        // reports it as not open.
        Assert.Equal("2023年11月14日", root.main.CloseDate);
    }

    [Fact]
    public void AFailedEnterLeavesThePlayerAtHome()
    {
        // A reply that carries an error status must leave the game at home, with no current event
        // recorded.
        Enter(0, ("xgsr.json", "{\"enter\":{\"_status\":1010}}"));
        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);
        Assert.Null(RecordManager.Inst.currentEventId);
    }

    [Fact]
    public void TheBossIsAttackedWithMyWeaponAndTheReportHPAndRanksFollow()
    {
        var battle = Enter(0).battle;
        TestGame.Run("click battleButton");
        Assert.True(battle.gameObject.activeSelf);
        // The slider starts at 800000 out of a maximum of 1000000.
        Assert.Equal(800000f, battle.slider.Value);
        Assert.Equal(1000000f, battle.slider.maxValue);
        Assert.Equal("弓箭", battle.currentWeaponItem.Item.Name);
        Assert.Equal(52000, Item<RankEntryVC>(battle.pRankAlloter, 0).Score);

        // The log is cleared so that only the attack request is matched below.
        log.Clear();
        battle.OnClick_Attack();
        TestGame.Wait(0.2f);
        Assert.Contains(log, l => l.Contains("\"module\":\"attack\"") && l.Contains("\"key\":\"xe001\"") && l.Contains("\"index\":0"));
        // The attack button stays hidden while the attack animation plays, so it cannot be pressed
        // twice.
        Assert.False(CommonFunctions.IsVisible(battle.attackButton));
        // Ends the animation at once instead of waiting for it; the report and the attack button
        // appear only after this call.
        TestGame.Run("call battle XGSRBattleVC.AnimEnd");
        Assert.True(CommonFunctions.IsVisible(battle.report.gameObject));
        Assert.True(CommonFunctions.IsVisible(battle.attackButton));
        Assert.Equal(100, battle.report.Score);
        Assert.Equal("体力丹", battle.report.item.Item.Name);
        // The boss loses the attack's score: 800000 minus 100 leaves 799900.
        Assert.Equal(799900f, battle.slider.Value);
        Assert.Equal(1, battle.currentWeaponItem.Item.InventoryNumber);
        // The personal score grows by the same 100, from 52000 to 52100.
        Assert.Equal(52100, battle.myPRank.Score);
        Assert.Equal("青云盟", battle.myURank.Name);
        Assert.Equal(90100, Item<RankEntryVC>(battle.uRankAlloter, 0).Score);
        // The reward item's count in the record is checked after the attack.
        Assert.Equal(6, RecordManager.Inst.func_GetPropsNumber_hx("dj001"));
    }

    [Fact]
    public void AnAttackIsRefusedOnAnEndedEventOrWithoutWeapons()
    {
        var root = Enter(1);
        log.Clear();
        TestGame.Run("click battleButton");
        // Opening the battle on an ended event shows the message but still opens the view.
        Assert.Equal("活动已经结束了", TestGame.Message());
        Assert.True(root.battle.gameObject.activeSelf);
        // On the ended event, no attack request goes out.
        root.battle.OnClick_Attack();
        TestGame.Wait(0.2f);
        Assert.DoesNotContain(log, l => l.Contains("\"module\":\"attack\""));

        // Marking the ended event as open isolates the second refusal: the weapon slot is empty,
        // so the attack is still not sent and the button stays usable.
        RecordManager.Inst.xgsrEventList["xe002"].is_open = true;
        root.battle.OnClick_Attack();
        TestGame.Wait(0.2f);
        Assert.DoesNotContain(log, l => l.Contains("\"module\":\"attack\""));
        Assert.True(CommonFunctions.IsVisible(root.battle.attackButton));
        Assert.True(root.battle.currentWeaponItem.IsEmpty);
    }

    [Fact]
    public void WeaponsAreBoughtListedInTheStorageAndEquippedForTheBattle()
    {
        var root = Enter(0);
        TestGame.Run("click weaponButton");
        var shop = root.weapon.shopView.alloter.GetAvailableItems().Select(i => i.GetComponent<XGSRWeapon_ShopItemVC>()).ToList();
        // The four shop items cover both currencies, a sold-out item (stock 0) and one whose
        // resource type is none.
        Assert.Equal(new[] { ResourceType.copper, ResourceType.gold, ResourceType.gold, ResourceType.none }, shop.Select(s => s.ResType));
        Assert.Equal(new[] { 4, 3, 0, 1 }, shop.Select(s => s.Stock));
        var stored = Item<XGSRWeapon_ShopItemVC>(root.weapon.storageView.alloter, 0);
        Assert.Single(root.weapon.storageView.alloter.GetAvailableItems());
        Assert.Equal("弓箭", stored.Item.Name);
        // The stored bow's needed number, 2, is checked here.
        Assert.Equal(2, stored.NeedNumber);

        log.Clear();
        shop[0].OnClick_Buy();
        TestGame.Wait(0.2f);
        Assert.Contains(log, l => l.Contains("\"module\":\"buy_weapon\"") && l.Contains("\"index\":0"));
        Assert.Equal(19000, RecordManager.rec.copper);
        // One purchase drops the stock from 4 to 3.
        Assert.Equal(3, shop[0].Stock);
        Assert.Equal(3, shop[0].Item.InventoryNumber);

        // The index is set to 1 first so that using the stored bow visibly resets it to 0.
        RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex = 1;
        stored.OnClick_Use();
        Assert.Equal(0, RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex);
        // Using a weapon closes the weapon view and opens the battle with that weapon equipped.
        Assert.False(CommonFunctions.IsVisible(root.weapon.gameObject));
        Assert.True(root.battle.gameObject.activeSelf);
        Assert.Equal("弓箭", root.battle.currentWeaponItem.Item.Name);
        // Use on a shop item leaves the equipped index unchanged.
        shop[1].OnClick_Use();
        Assert.Equal(0, RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex);
    }

    [Fact]
    public void TheWeaponShopRefusesWithoutStockMoneyOrAnOpenEvent()
    {
        var root = Enter(0);
        TestGame.Run("click weaponButton");
        var shop = root.weapon.shopView.alloter.GetAvailableItems().Select(i => i.GetComponent<XGSRWeapon_ShopItemVC>()).ToList();
        log.Clear();
        shop[1].OnClick_Buy();
        // Each refused purchase shows its own message, and no request goes out.
        Assert.Equal("元宝不足", TestGame.Message());
        shop[2].OnClick_Buy();
        Assert.Equal("没货了，明天再来", TestGame.Message());
        // 500 copper is too little for the copper item. The item whose resource type is none also
        // reports the copper message.
        RecordManager.rec.copper = 500;
        shop[0].OnClick_Buy();
        Assert.Equal("铜钱不足", TestGame.Message());
        shop[3].OnClick_Buy();
        Assert.Equal("铜钱不足", TestGame.Message());
        // Closing the event is tested after the other refusals. Copper is then restored to 20000,
        // so the refusal at the next purchase can come only from the closed event.
        RecordManager.Inst.xgsrEventList["xe001"].is_open = false;
        shop[2].OnClick_Jump();
        Assert.Equal("活动已经结束了", TestGame.Message());
        RecordManager.rec.copper = 20000;
        shop[0].OnClick_Buy();
        Assert.Equal("活动已经结束了", TestGame.Message());
        TestGame.Wait(0.2f);
        // None of the refused clicks above sent a buy request.
        Assert.DoesNotContain(log, l => l.Contains("\"module\":\"buy_weapon\""));
    }

    [Fact]
    public void TheTokenStoreRedeemsTokensUntilTheTimesOrTokensRunOut()
    {
        var root = Enter(0);
        TestGame.Run("click exchangeButton");
        var store = root.store;
        Assert.Equal(120, store.Token);
        var item = Item<XGSRStore_ItemVC>(store.alloter, 0);
        Assert.Equal("体力丹", item.Item.Name);
        Assert.Equal(1, item.Times);

        log.Clear();
        item.OnClick_Buy();
        TestGame.Wait(0.2f);
        Assert.Contains(log, l => l.Contains("\"module\":\"redeem_token\"") && l.Contains("\"props_id\":\"dj001\""));
        Assert.Equal("购买成功", TestGame.Message());
        // Redeeming costs 50 tokens here: the balance goes from 120 to 70, and the item's times go
        // from 1 to 0.
        Assert.Equal(70, store.Token);
        // The item view is fetched again after the purchase rather than reused.
        item = Item<XGSRStore_ItemVC>(store.alloter, 0);
        Assert.Equal(0, item.Times);
        Assert.Equal(6, RecordManager.Inst.func_GetPropsNumber_hx("dj001"));

        log.Clear();
        item.OnClick_Buy();
        // With its times at 0, the first item is refused even though tokens remain.
        Assert.Equal("兑换次数已经用完", TestGame.Message());
        // The second item costs more than the 70 tokens left, so it is refused for lack of tokens.
        Item<XGSRStore_ItemVC>(store.alloter, 1).OnClick_Buy();
        Assert.Equal("积分不足", TestGame.Message());
        TestGame.Wait(0.2f);
        Assert.DoesNotContain(log, l => l.Contains("\"module\":\"redeem_token\""));
    }

    [Fact]
    public void TheRankRewardsShowTheTiersMyRankAndTheFullRanking()
    {
        var root = Enter(0);
        TestGame.Run("click rankButton");
        var personal = TestGame.Get<XGSRRankRewardViewVC>("rank/personal");
        // While the event is running, the personal reward cannot be claimed yet, even at rank 1.
        Assert.Equal(XGSRRankRewardStatus.TooEarly, personal.RewardStatus);
        Assert.Equal("1", personal.MyRank);
        Assert.Equal(10, personal.RewardRankNumber);
        // Only ranks up to 10 get rewards, split into two tiers.
        Assert.Equal(new[] { "第1名", "第2-10名" }, personal.alloter.GetAvailableItems().Select(i => i.GetComponent<XGSRRankRewardItemVC>().RankText));

        log.Clear();
        // Opening the full ranking sends its own request and fills the detail list from the reply.
        personal.OnClick_Ranking();
        TestGame.Wait(0.2f);
        Assert.Contains(log, l => l.Contains("\"module\":\"get_rank\""));
        Assert.True(personal.rankDetail.gameObject.activeSelf);
        Assert.Equal(new[] { "苏明远", "王子墨", "李大人" }, personal.rankDetail.alloter.GetAvailableItems().Select(i => i.GetComponent<RankEntryVC>().Name));
        Assert.Equal("1", personal.rankDetail.myInfo.Rank);

        // Switching to the second tab hides the personal view and shows the union view, which
        // rewards only the top 5.
        TestGame.Run("click rank/tab/tab1");
        var union = TestGame.Get<XGSRRankRewardViewVC>("rank/union");
        Assert.False(personal.gameObject.activeSelf);
        Assert.Equal(5, union.RewardRankNumber);
        // The first union tier lists two rewards.
        Assert.Equal(2, Item<XGSRRankRewardItemVC>(union.alloter, 0).alloter.GetAvailableItems().Count);
        union.OnClick_Ranking();
        TestGame.Wait(0.2f);
        Assert.Equal("金兰社", Item<RankEntryVC>(union.rankDetail.alloter, 2).Name);
        Assert.Equal("青云盟", union.rankDetail.myInfo.Name);
    }

    [Fact]
    public void AnEndedEventsRankRewardsAreClaimedOnceAndRefusedBelowTheRewardedRanks()
    {
        var root = Enter(1);
        TestGame.Run("click rankButton");
        var personal = TestGame.Get<XGSRRankRewardViewVC>("rank/personal");
        // On the ended event, rank 1 can claim the personal reward.
        Assert.Equal(XGSRRankRewardStatus.Enable, personal.RewardStatus);
        log.Clear();
        personal.OnClick_GetReward();
        TestGame.Wait(0.2f);
        Assert.Contains(log, l => l.Contains("\"module\":\"get_prank_reward\"") && l.Contains("\"key\":\"xe002\""));
        Assert.Equal("领取成功", TestGame.Message());
        Assert.Equal(1500, RecordManager.rec.gold);
        // After a claim the status becomes received, so the same reward cannot be requested again.
        Assert.Equal(XGSRRankRewardStatus.RewardReceived, personal.RewardStatus);

        TestGame.Run("click rank/tab/tab1");
        var union = TestGame.Get<XGSRRankRewardViewVC>("rank/union");
        Assert.Equal(XGSRRankRewardStatus.Enable, union.RewardStatus);
        union.OnClick_GetReward();
        TestGame.Wait(0.2f);
        Assert.Contains(log, l => l.Contains("\"module\":\"get_urank_reward\""));
        // The union claim is separate from the personal one; copper ends at 70000.
        Assert.Equal(70000, RecordManager.rec.copper);
        Assert.Equal(XGSRRankRewardStatus.RewardReceived, union.RewardStatus);

        // Entering again with an overridden rank: position 10 shows as 11, past the 10 rewarded
        // ranks, so the status is that the rank is too low.
        Enter(1, EnterRank(10, -1));
        TestGame.Run("click rankButton");
        personal = TestGame.Get<XGSRRankRewardViewVC>("rank/personal");
        Assert.Equal(XGSRRankRewardStatus.RankTooLow, personal.RewardStatus);
        Assert.Equal("11", personal.MyRank);
        TestGame.Run("click rank/tab/tab1");
        union = TestGame.Get<XGSRRankRewardViewVC>("rank/union");
        Assert.Equal(XGSRRankRewardStatus.RankTooLow, union.RewardStatus);
        // A union position of -1 is shown as 1000+ and is also refused.
        Assert.Equal("1000+", union.MyRank);
    }
}
