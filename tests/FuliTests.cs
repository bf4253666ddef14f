// Welfare, the limited mall, recharge and payment: the welfare tabs, the mall and the recharge screen
// from their home buttons; purchases by each pay method, which the billing stand-ins answer "not paid"
// unless a test sets them paid; the QuickSDK bridge and its demo screen.
using System.Linq;
using quicksdk;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the welfare screen, the mall, the recharge screen and the QuickSDK bridge inside the
/// running game, and checks the record, the on-screen message and the request log after each step.
/// Each test enters the game, optionally with reply overrides given as (file, json) pairs. ToFuli
/// and ToIAP reach a screen through its home button, and the test then clicks or calls handlers,
/// waiting simulated seconds so replies and time-outs can land. IAPManager.Inst.eatMethod picks the
/// pay method. AppStore.Paid, QuickSDK.Paid and BT185SDKManager.PayAnswer decide whether a purchase
/// counts as paid, and Dispose resets all three before the base teardown so the next test starts
/// unpaid.
/// </summary>
public class FuliTests : LoggedTest
{
    /// <summary>
    /// Used as the reply to the charge checks in the credited tests; the tests read back its paySn
    /// of 30 and gold of 800, its monthcard entry turns the month card to owned, and its
    /// fistPayReward of 1 lights the first-pay dot.
    /// </summary>
    const string Credited = "{\"record\":{\"fistPayReward\":1,\"vipLevel\":3,\"chargeMap\":{\"Product\":{\"monthcard\":1},"
        + "\"ProductYear\":{\"gold\":0,\"time\":0},\"ProductMonth\":{\"gold\":100,\"time\":1900000000},\"ProductMiShu\":0,"
        + "\"paySn\":30,\"AcDayGet\":[],\"AcSumGet\":[]}},\"resource\":{\"gold\":800}}";
    // What the server grants for the paid gifts; the stand-in's own replies refuse both claims.
    const string Hero = "{\"level\":1,\"levelLimit\":50,\"skillMap\":{\"debate\":{},\"learn\":{}},\"auraMap\":{},\"talentMap\":[],"
        + "\"propertyMAP\":{\"force\":{},\"intelligence\":{},\"political\":{},\"charm\":{}}}";
    /// <summary>
    /// Hero is embedded twice: as the heroMap of the first-pay reward, next to seven dj001, and
    /// under vipReward keyed mk003, so either claim can unlock mk003.
    /// </summary>
    const string Gifts = "{\"fistChargeReward\":{\"property\":{\"power\":1300},\"unlock_hero\":\"mk003\",\"heroMap\":" + Hero
        + ",\"props\":{\"dj001\":7}},\"vipReward\":{\"unlock_hero\":{\"mk003\":" + Hero + "}}}";

    /// <summary>
    /// Without these resets, a test that set a paid answer would leave every later purchase paid.
    /// </summary>
    public override void Dispose()
    {
        AppStore.Paid = false;
        QuickSDK.Paid = false;
        BT185SDKManager.PayAnswer = BT185SDKManager.NotPaid;
        base.Dispose();
    }

    /// <summary>
    /// The replies go to EnterGame as overrides; the 0.2 s wait lets the screen open before its
    /// component is handed back, so callers can assert on it at once.
    /// </summary>
    static FuliVC ToFuli(params (string file, string json)[] replies)
    {
        TestGame.EnterGame(replies);
        TestGame.Run("click fuliButton", "wait 0.2");
        return CommonObjects.Inst.fuli.Component;
    }

    static IAPVC ToIAP(params (string file, string json)[] replies)
    {
        TestGame.EnterGame(replies);
        TestGame.Run("click iapButton", "wait 0.2");
        return CommonObjects.Inst.iap.Component;
    }

    /// <summary>
    /// Tests read this mask to tell whether a purchase is still waiting for an answer.
    /// </summary>
    static bool Loading() { return CommonObjects.Inst.iapLoading.Inst.activeSelf; }

    /// <summary>
    /// Index i counts only the alloter's available items, so 0 is the first one shown.
    /// </summary>
    static T Item<T>(UIItemAlloter alloter, int i) where T : Component
    {
        return alloter.GetAvailableItems()[i].GetComponent<T>();
    }

    [Fact]
    public void WelfareShowsTheMaskTheTabsAndTheirRedDotsAndSignsToday()
    {
        var fuli = ToFuli();
        Assert.Equal(GameStateEnum.Fuli, GameStateManager.Inst.curGameStateType);
        Assert.True(fuli.Mask.activeSelf);
        Assert.True(fuli.DailySignNotice);
        Assert.False(fuli.FirstPayNotice);
        Assert.True(fuli.dailySign.gameObject.activeSelf);
        // Eleven sign-in items: day 1 is ready to claim and day 2 is still in progress.
        var day1 = Item<DailySignItemVC>(fuli.dailySign.alloter, 0);
        Assert.Equal(11, fuli.dailySign.alloter.GetAvailableItems().Count);
        Assert.Equal(TaskStatus.Complete, day1.Status);
        Assert.Equal(TaskStatus.InProgress, Item<DailySignItemVC>(fuli.dailySign.alloter, 1).Status);

        // The claim must come back from the server, hence the wait; afterwards signDay is 1, gold
        // is 550, and the welfare dot goes out.
        day1.OnClick_GetReward();
        TestGame.Wait(0.2f);
        Assert.Equal("领取成功", TestGame.Message());
        Assert.Equal(1, RecordManager.rec.fuliMap.signDay.day);
        Assert.Equal(550, RecordManager.rec.gold);
        Assert.Equal(TaskStatus.RewardReceived, day1.Status);
        Assert.True(day1.ReceivedToday);
        Assert.False(fuli.DailySignNotice);

        // Each toggle swaps the page shown; the month card's first gold, daily gold and price are
        // read together as 300, 100 and 30.
        TestGame.Run("click Toggle_MonthCard");
        Assert.False(fuli.dailySign.gameObject.activeSelf);
        Assert.Equal(new[] { 300, 100, 30 }, new[] { fuli.monthCard.FirstGold, fuli.monthCard.DailyGold, fuli.monthCard.Price });
        Assert.False(fuli.monthCard.AlreadyHave);
        TestGame.Run("click Toggle_YearCard");
        Assert.Equal(98, fuli.yearCard.Price);
        TestGame.Run("click Toggle_Miracle");
        Assert.Equal("文昌签", Item<MiracleItemVC>(fuli.miracle.alloter, 2).Title);
        Assert.Equal(1, Item<MiracleItemVC>(fuli.miracle.alloter, 2).Times);
        // More than five tabs hide the group tab; its page still opens from its toggle's call.
        Assert.False(TestGame.Find("FuliVC/tgx").transform.Find("Toggle_QQGroup").gameObject.activeSelf);
        fuli.OnValueChanged_QQGroup(true);
        TestGame.Wait(0.1f);
        Assert.Equal("QQ群 100100100", fuli.qqGroup.Qq);

        // A raised guanzhiLevel changes what reopening shows: the mask is gone, the daily sign
        // page is the one opened, and the group page is closed again.
        RecordManager.rec.guanzhiLevel = 2;
        TestGame.Run("click FuliVC/backButton", "wait 0.2", "click fuliButton", "wait 0.2");
        Assert.False(fuli.Mask.activeSelf);
        Assert.True(fuli.dailySign.gameObject.activeSelf);
        Assert.False(fuli.qqGroup.gameObject.activeSelf);
    }

    [Fact]
    public void WithoutAChargeTheFirstPayAndVipGiftsAreNotReadyAndTheirClaimsAreRefused()
    {
        var fuli = ToFuli();
        // The default record lists only VIP1, with no red dot.
        var vips = fuli.vipNavButtonAlloter.GetAvailableItems().Select(i => i.GetComponent<FuliVIPNavButtonVC>()).ToList();
        Assert.Equal(new[] { "VIP1" }, vips.Select(v => v.VipName));
        Assert.False(vips[0].RewardNotice);
        TestGame.Run("click Toggle_FirstPay");
        Assert.Equal(TaskStatus.InProgress, fuli.roleBonus.Status);
        Assert.Equal("柳三变", fuli.roleBonus.Hero.Name);
        // A claim with no charge behind it is refused with error 1010, so fistPayReward stays -1
        // and the gift stays in progress.
        fuli.roleBonus.OnClick_GetReward();
        TestGame.Wait(0.2f);
        Assert.Equal("未知错误(1010)", TestGame.Message());
        Assert.Equal(-1, RecordManager.rec.fuliMap.fistPayReward);
        Assert.Equal(TaskStatus.InProgress, fuli.roleBonus.Status);

        // Picking VIP1 points roleBonus at that gift. Its claim sends a vipReward request with up
        // 1, which is refused the same way, so vipReward stays empty and mk003 stays locked.
        TestGame.Run("click vipNavButtonAlloter/itemPrefab_0");
        Assert.Equal(TaskStatus.InProgress, fuli.roleBonus.Status);
        fuli.roleBonus.OnClick_GetReward();
        TestGame.Wait(0.2f);
        Assert.Contains("\"module\":\"vipReward\",\"extension\":{\"up\":1", string.Join("\n", log));
        Assert.Equal("未知错误(1010)", TestGame.Message());
        Assert.Empty(RecordManager.rec.fuliMap.vipReward);
        Assert.False(RecordManager.rec.heroMap.ContainsKey("mk003"));
    }

    [Fact]
    public void ACreditedChargeAndItsVipLevelMakeTheGiftsClaimable()
    {
        // Each pair replaces text in the record reply, giving vipLevel 3, an unclaimed first-pay
        // reward of 1 and paySn 1000; Gifts supplies what the claims grant.
        var fuli = ToFuli(TestGame.Record(("\"vipLevel\": 0", "\"vipLevel\": 3"), ("\"fistPayReward\": -1", "\"fistPayReward\": 1"),
            ("\"paySn\": 0", "\"paySn\": 1000")), ("fuli.json", Gifts));
        var vips = fuli.vipNavButtonAlloter.GetAvailableItems().Select(i => i.GetComponent<FuliVIPNavButtonVC>()).ToList();
        Assert.Equal(new[] { "VIP1", "VIP2" }, vips.Select(v => v.VipName));
        // VIP 3 reached VIP1's gift; VIP2's wife is unlocked already.
        Assert.Equal(new[] { true, false }, vips.Select(v => v.RewardNotice));
        // Selecting VIP1 switches roleBonus to the VIP pay style, and the gift is complete because
        // vipLevel 3 reaches it.
        TestGame.Run("click vipNavButtonAlloter/itemPrefab_0");
        Assert.Equal(RoleBonusVC.PayStyleEnum.VIP, fuli.roleBonus.PayStyle);
        Assert.Equal(TaskStatus.Complete, fuli.roleBonus.Status);
        fuli.roleBonus.OnClick_GetReward();
        TestGame.Wait(0.2f);
        Assert.Contains(1, RecordManager.rec.fuliMap.vipReward);
        Assert.True(RecordManager.rec.heroMap.ContainsKey("mk003"));
        Assert.Equal(TaskStatus.RewardReceived, fuli.roleBonus.Status);
        Assert.False(vips[0].RewardNotice);

        // The first-pay claim moves fistPayReward from 1 to 0 and credits the seven dj001 from
        // Gifts.
        Assert.True(fuli.FirstPayNotice);
        TestGame.Run("click Toggle_FirstPay");
        Assert.Equal(TaskStatus.Complete, fuli.roleBonus.Status);
        fuli.roleBonus.OnClick_GetReward();
        TestGame.Wait(0.2f);
        Assert.Equal(0, RecordManager.rec.fuliMap.fistPayReward);
        Assert.Equal(7, RecordManager.Inst.func_GetPropsNumber_hx("dj001"));
        Assert.Equal(TaskStatus.RewardReceived, fuli.roleBonus.Status);
        Assert.False(fuli.FirstPayNotice);
    }

    [Fact]
    public void TheMallSellsWithinGoldVipAndLimitsAndClosesAPackagePastItsEnd()
    {
        // The mall has no helper, so the test opens it here and fetches its single-item view by
        // name.
        TestGame.EnterGame();
        TestGame.Run("click shopButton", "wait 0.2");
        var shop = CommonObjects.Inst.shop.Component;
        var single = TestGame.Get<Shop_SingleViewVC>("singleView");
        Assert.Equal(GameStateEnum.Shop, GameStateManager.Inst.curGameStateType);
        // The first item costs 20 with a limit of 5. One purchase sends mallId m001, drops the
        // limit to 4 and leaves 480 gold.
        var tili = Item<Shop_SingleItemVC>(single.alloter, 0);
        Assert.Equal(new[] { 20, 5 }, new[] { tili.Price, tili.Limit });
        tili.OnClick_Buy();
        TestGame.Wait(0.2f);
        Assert.Equal("购买成功", TestGame.Message());
        Assert.Contains("\"mallId\":\"m001\"", string.Join("\n", log));
        Assert.Equal(4, tili.Limit);
        Assert.Equal(480, RecordManager.rec.gold);
        // With m001's store count forced to 5 and the view refreshed, the next buy is refused;
        // there is no wait before the message check, so the refusal comes from the client.
        RecordManager.rec.activityMap.store["m001"] = 5;
        single.Refresh();
        Item<Shop_SingleItemVC>(single.alloter, 0).OnClick_Buy();
        Assert.Equal("限额次数已经用完", TestGame.Message());
        // The second item is refused because the VIP level is too low, again without waiting for
        // the server.
        Item<Shop_SingleItemVC>(single.alloter, 1).OnClick_Buy();
        Assert.Equal("VIP等级不足", TestGame.Message());

        TestGame.Run("click ShopVC/tab/tab1");
        var packages = TestGame.Get<Shop_PackageViewVC>("packageView");
        Assert.True(packages.Open);
        var package = Item<Shop_PackageItemVC>(packages.alloter, 0);
        Assert.Equal("超值礼包", package.PackageName);
        Assert.Equal(2, package.itemAlloter.GetAvailableItems().Count);
        package.OnClick_Buy();
        Assert.Equal("元宝不足，是否前往充值", CommonObjects.Inst.confirm.Component.Text);
        // Moving hd001's end to one second before simulated server time closes the package view on
        // refresh; the still-open confirm then leads to the recharge screen.
        RecordManager.Inst.activityRunLog.list["hd001"].end = NetConfigManager.Inst.SimServerTime - 1;
        packages.Refresh();
        Assert.False(packages.Open);
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        TestGame.Wait(0.1f);
        Assert.Equal(GameStateEnum.IAP, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void TheHeroScreenOffersOpenTheMallAndTheAddOnCard()
    {
        TestGame.EnterGame();
        // mk001's auto-upgrade toggle is tapped without the add-on; the confirm's yes opens
        // welfare on its MiShu page instead of daily sign.
        TestGame.Run("click heroesButton", "wait 0.2", "call HeroCard_mk001 HeroCardVC.OnClick", "click shengToggle");
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        TestGame.Wait(0.1f);
        Assert.Equal(GameStateEnum.Fuli, GameStateManager.Inst.curGameStateType);
        var fuli = CommonObjects.Inst.fuli.Component;
        Assert.True(fuli.MiShu.gameObject.activeSelf);
        Assert.False(fuli.dailySign.gameObject.activeSelf);

        TestGame.Run("click FuliVC/backButton", "wait 0.2", "click heroesButton", "wait 0.2", "call HeroCard_mk001 HeroCardVC.OnClick");
        // With copper at 0 and the record refreshed, a level-up asks to buy in the mall, and yes
        // opens the shop.
        RecordManager.rec.copper = 0;
        RecordManager.Inst.func_UpdateRecord_hx();
        CommonObjects.Inst.heroes.Component.heroDetail.OnClick_Upgrade();
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        TestGame.Wait(0.1f);
        Assert.Equal(GameStateEnum.Shop, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void RechargeListsTheGoodsAndVipProgressAndEachPayMethodEndsUnpaid()
    {
        // Five goods are listed, the first being the 60-gold first-pay offer. At VIP 0, with no
        // charge, progress is 0 of 60, and 60 more reaches VIP 1.
        var iap = ToIAP();
        Assert.Equal(GameStateEnum.IAP, GameStateManager.Inst.curGameStateType);
        var card = Item<GoodsCardVC>(iap.alloter, 0);
        Assert.Equal(5, iap.alloter.GetAvailableItems().Count);
        Assert.Equal("60元宝", card.Name);
        Assert.True(card.IsFirstPay);
        Assert.Equal(new[] { 0, 60, 1, 60 }, new[] { iap.Progress, iap.Target, iap.NextVipLevel, iap.NeedCharge });

        // The default path logs an App store purchase; unpaid, it shows the failure message and
        // clears the mask.
        card.OnClick();
        Assert.Contains("App store purchase gold60: not paid", log);
        Assert.Equal("支付失败", TestGame.Message());
        Assert.False(Loading());

        IAPManager.Inst.eatMethod = IAPManager.EatMethod.BT185;
        card.OnClick();
        Assert.Contains("BT185 pay gold60: not paid", log);
        Assert.False(Loading());

        // This method opens a local bananapay page and keeps the mask up. func_UrlOver_hx reports
        // the page closed, which sends order bn0001, and that order comes back unpaid.
        IAPManager.Inst.eatMethod = IAPManager.EatMethod.Banana;
        string opened = TestGame.Run("call IAPVC/alloter/itemPrefab_0 GoodsCardVC.OnClick", "wait 0.1");
        Assert.Matches(@"\[OpenURL\] http://127\.0\.0\.1:\d+/bananapay/", opened);
        Assert.True(Loading());
        BananaMgr.instance.func_UrlOver_hx();
        TestGame.Wait(0.1f);
        Assert.Contains("\"order\":\"bn0001\"", string.Join("\n", log));
        Assert.Equal("支付失败", TestGame.Message());

        // The bridge is made ready with the home data; its failure leaves the mask to the screen's time-out.
        IAPManager.Inst.eatMethod = IAPManager.EatMethod.QuickSDK;
        // The screen is reopened from home after switching methods, so the bridge gets the home
        // data described above.
        TestGame.Run("click IAPVC/backButton", "wait 0.2", "click iapButton", "wait 0.2");
        card = Item<GoodsCardVC>(iap.alloter, 0);
        card.OnClick();
        Assert.Contains("QuickSDK pay gold60: not paid", log);
        Assert.True(Loading());
        // 15.2 s outlasts the screen's time-out: the mask clears, the network message shows, and
        // gold stays at 500.
        TestGame.Wait(15.2f);
        Assert.False(Loading());
        Assert.Equal("网络波动", TestGame.Message());
        Assert.Equal(500, RecordManager.rec.gold);
    }

    [Fact]
    public void ACreditedStorePurchaseVerifiesItsReceiptThenTheChargeUpdatesTheRecord()
    {
        // A paid store purchase is verified twice: iOSpayCheck accepts the receipt, then payCheck
        // returns Credited.
        AppStore.Paid = true;
        var fuli = ToFuli(("iOSpayCheck.json", "{\"\":{}}"), ("payCheck.json", "{\"\":" + Credited + "}"));
        TestGame.Run("click Toggle_MonthCard");
        // The request carries product monthcard, price 30 and an orderNo that begins with store.
        // Credited then sets paySn 30 and gold 800, marks the card owned and lights the first-pay
        // dot.
        fuli.monthCard.OnClick_Buy();
        TestGame.Wait(0.2f);
        string sent = string.Join("\n", log);
        Assert.Contains("\"Product_Id\":\"monthcard\"", sent);
        Assert.Contains("\"Product_Price\":30", sent);
        Assert.Contains("\"orderNo\":\"store", sent);
        Assert.Equal("您有一笔充值到账", TestGame.Message());
        Assert.True(fuli.monthCard.AlreadyHave);
        Assert.Equal(30, RecordManager.rec.chargeMap.paySn);
        Assert.Equal(800, RecordManager.rec.gold);
        Assert.True(fuli.FirstPayNotice);
        Assert.False(Loading());
        Assert.False(IAPManager.Inst.isCXpay);
    }

    [Fact]
    public void ARefusedReceiptAndAnOrderNeverCreditedEndAsFailures()
    {
        AppStore.Paid = true;
        var fuli = ToFuli();
        // Without an iOSpayCheck override the receipt is refused, so the purchase fails before any
        // payCheck request.
        fuli.monthCard.OnClick_Buy();
        TestGame.Wait(0.2f);
        Assert.Equal("支付失败", TestGame.Message());
        Assert.DoesNotContain(log, l => l.EndsWith("/payCheck/"));

        // Here the receipt is accepted but payCheck never credits. By 7 s the retry state is on
        // and payCheck has been sent at least three times; by 15.2 s the wait ends with the
        // network message and nothing is credited.
        fuli = ToFuli(("iOSpayCheck.json", "{\"\":{}}"));
        fuli.monthCard.OnClick_Buy();
        TestGame.Wait(7f);
        Assert.True(IAPManager.Inst.isCXpay);
        Assert.True(log.Count(l => l.EndsWith("/payCheck/")) >= 3);
        TestGame.Wait(8.2f);
        Assert.Equal("网络波动", TestGame.Message());
        Assert.False(fuli.monthCard.AlreadyHave);
        Assert.Equal(0, RecordManager.rec.chargeMap.paySn);
        Assert.False(Loading());
    }

    [Fact]
    public void SdkAndWebPagePaymentsAreCreditedOnlyByTheServer()
    {
        // BT185 reports paid, but the default LYpay reply does not credit, so the client still
        // fails and paySn stays 0.
        BT185SDKManager.PayAnswer = IAPManager.Paid;
        var iap = ToIAP();
        IAPManager.Inst.eatMethod = IAPManager.EatMethod.BT185;
        Item<GoodsCardVC>(iap.alloter, 0).OnClick();
        TestGame.Wait(0.1f);
        Assert.Contains(log, l => l.EndsWith("/LYpay/"));
        Assert.Equal("支付失败", TestGame.Message());
        Assert.Equal(0, RecordManager.rec.chargeMap.paySn);

        // With LYpay answering Credited, the third goods card is credited; progress becomes 30,
        // 1970 is still needed, and that card loses its first-pay mark.
        iap = ToIAP(("LYpay.json", "{\"\":" + Credited + "}"), ("checkbanana.json", "{\"\":{}}"), ("payCheck.json", "{\"\":" + Credited + "}"));
        IAPManager.Inst.eatMethod = IAPManager.EatMethod.BT185;
        Item<GoodsCardVC>(iap.alloter, 2).OnClick();
        TestGame.Wait(0.1f);
        Assert.Equal("您有一笔充值到账", TestGame.Message());
        Assert.Equal(30, iap.Progress);
        Assert.Equal(1970, iap.NeedCharge);
        Assert.False(Item<GoodsCardVC>(iap.alloter, 2).IsFirstPay);

        RecordManager.rec.chargeMap.paySn = 0;
        // For Banana, crediting comes from payCheck after the page closes; the test expects order
        // bn0001, a ChargeSuccess event and the credited message.
        IAPManager.Inst.eatMethod = IAPManager.EatMethod.Banana;
        Item<GoodsCardVC>(iap.alloter, 0).OnClick();
        TestGame.Wait(0.1f);
        BananaMgr.instance.func_UrlOver_hx();
        TestGame.Wait(0.2f);
        Assert.Contains("\"orderNo\":\"bn0001\"", string.Join("\n", log));
        Assert.Contains("TalkingData event ChargeSuccess", log);
        Assert.Equal("您有一笔充值到账", TestGame.Message());
        Assert.False(Loading());
    }

    [Fact]
    public void TheQuickSdkBridgeSignsInAndOutReportsTheRoleAndPays()
    {
        // The sign-in path is used because the bridge starts while a server is chosen; the 3 s
        // wait lets it report onInitSuccess.
        TestGame.SignIn(("LYpay.json", "{\"\":" + Credited + "}"));
        IAPManager.Inst.eatMethod = IAPManager.EatMethod.QuickSDK;
        var choose = TestGame.Get<Login_ChooseServerVC>("chooseServer");
        choose.SetCurrentServer(1);
        choose.OnClick_ChooseServer();
        TestGame.Wait(3);
        var quick = QuickMsg.Inst;
        Assert.Contains("onInitSuccess", log);
        // Entering the game and then updating the role reports the guest account to the bridge.
        quick.onEnterGame();
        quick.onUpdateRoleInfo();
        Assert.Contains("QuickSDK updateRole guest", log);

        QuickSDK.Paid = true;
        // With QuickSDK paid, buying the first goods logs the bridge's extras string and a
        // ChargeRequest event, and the LYpay reply credits paySn 30.
        TestGame.Run("click iapButton", "wait 0.2", "call IAPVC/alloter/itemPrefab_0 GoodsCardVC.OnClick", "wait 0.1");
        Assert.Contains(log, l => l.StartsWith("Quick,extrasParams:#guest#1#127.0.0.1:") && l.EndsWith("#gold60#1"));
        Assert.Contains("TalkingData event ChargeRequest", log);
        Assert.Equal("您有一笔充值到账", TestGame.Message());
        Assert.Equal(30, RecordManager.rec.chargeMap.paySn);

        // Logout returns to Login and hides the bridge toolbar; the next login signs in as the
        // guest account and shows the server picker.
        quick.onLogout();
        TestGame.Wait(0.1f);
        Assert.Equal(GameStateEnum.Login, GameStateManager.Inst.curGameStateType);
        Assert.Contains("QuickSDK toolbar hidden", log);
        quick.onLogin();
        TestGame.Wait(0.1f);
        Assert.Contains("LoginHandler====>TP:QC====>acguest", log);
        Assert.True(TestGame.Find("chooseServer").activeSelf);
        // The log is cleared so the next check can only match the switched account's login.
        log.Clear();
        quick.onSwitchAccountSuccess(new UserInfo { uid = "bob" });
        TestGame.Wait(0.1f);
        Assert.Contains("LoginHandler====>TP:QC====>acbob", log);
        Assert.Equal("bob", LocalSaveManager.Inst.accountName);

        // Exit asks for confirmation first, and only yes sets the player loop's quit flag.
        quick.onExit();
        Assert.Equal("是否要退出游戏", CommonObjects.Inst.confirm.Component.Text);
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        Assert.True(Host.PlayerLoop.Quit);
    }

    [Fact]
    public void TheSdkDemoScreenHandsEachButtonToMsgCenter()
    {
        // Only Boot is used here: the demo screen comes from the view prefab in Resources, not
        // from the game's screens.
        TestGame.Boot();
        Object.Instantiate(Resources.Load("view"));
        TestGame.Wait(0.1f);
        foreach (var b in new[] { "btnInit", "btnLogin", "btnCreateRole", "btnPayFixed", "btnChangeAccount", "btnExit" })
        {
            TestGame.Run("click " + b);
        }
        // Substring(10) strips the 10-character "MsgCenter " prefix. Pay lines are left out of the
        // ordered list and checked on their own, since the fixed pay ends unpaid.
        Assert.Equal(new[] { "init", "login", "createRole chuxin", "changeAccount", "exit" },
            log.Where(l => l.StartsWith("MsgCenter ") && !l.StartsWith("MsgCenter pay")).Select(l => l.Substring(10)));
        Assert.Contains(log, l => l.StartsWith("MsgCenter pay ") && l.EndsWith(": not paid"));
    }
}
