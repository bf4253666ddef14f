// Banquets: the banquet hall from the city's button, creating, finding and
// joining a banquet, the store and the visitors' messages, through the "party" replies of the server
// stand-in.
using System.IO;
using System.Linq;
using GameServerStandIn;
using Xunit;

public class PartyTests : LoggedTest
{
    /// <summary>From the start: the city, then its banquet button.</summary>
    static PartyRootVC ToParty(params (string file, string json)[] replies)
    {
        TestGame.EnterGame(replies);
        TestGame.Run("click cityButton", "wait 0.2", "click partyButton", "wait 0.2");
        return CommonObjects.Inst.partyRoot.Component;
    }

    /// <summary>The stand-in's party replies with one text replaced.</summary>
    static (string, string) Replies(string from, string to)
    {
        // Reads the default party replies and swaps one exact text. The Contains check fails the
        // test when that text is absent, because Replace would otherwise hand back the file
        // unchanged and the test would quietly run on the defaults. For example, "\"joins\": 3"
        // becomes "\"joins\": 10".
        string json = File.ReadAllText(Path.Combine(GameServer.DefaultRepliesDir(), "party.json"));
        Assert.Contains(from, json);
        return ("party.json", json.Replace(from, to));
    }

    static bool Visible(UnityEngine.Component c) { return CommonFunctions.IsVisible(c.gameObject); }

    /// <summary>The bodies of the party requests of that module that were sent.</summary>
    string[] Sent(string module)
    {
        // Keeps log lines that start with "RawData" and carry "module":"<name>", so Sent("create")
        // lists every create body. An empty array means that request never left the client.
        return log.Where(l => l.StartsWith("RawData") && l.Contains("\"module\":\"" + module + "\"")).ToArray();
    }

    [Fact]
    public void TheHallFetchesItsBanquetsShowsThemAndTheEndReportOnce()
    {
        var root = ToParty();
        Assert.Equal(GameStateEnum.Party, GameStateManager.Inst.curGameStateType);
        // Opening the hall sends exactly one request to the party address. Its body carries the
        // enter module.
        Assert.Single(log, l => l.StartsWith("Send to") && l.EndsWith("/party/"));
        Assert.Contains("\"module\":\"enter\"", Sent("enter").Last());
        var main = root.main;
        // The default enter reply shows 1 of 5 daily joins used. The join test later sees this
        // count reach 2.
        Assert.Equal(5, main.MaxTimes);
        Assert.Equal(1, main.Times);
        Assert.True(main.ShowMyParty);
        var nodes = main.GetComponentsInChildren<PartyMain_PartyNodeVC>(true);
        // Only active nodes are compared, because the node list can also hold inactive copies. Of
        // the first two nodes, the first is small and the second big.
        Assert.Equal(new[] { "李四", "王五" }, nodes.Where(n => n.gameObject.activeSelf).Select(n => n.RoleName));
        Assert.Equal(new[] { false, true }, nodes.Take(2).Select(n => n.IsBig));

        Assert.True(Visible(root.partyReport));
        Assert.Equal("家宴", root.partyReport.PartyName);
        Assert.Equal(2, root.partyReport.Foes);
        Assert.Equal(2, root.partyReport.alloter.GetAvailableItems().Count);
        // Hiding the end report and then switching the root off and on checks that reactivating
        // the hall does not show the same report a second time.
        CommonFunctions.Hide(root.partyReport);
        root.gameObject.SetActive(false);
        root.gameObject.SetActive(true);
        Assert.False(Visible(root.partyReport));

        // Entering one's own banquet hides the main view. It fills inParty from the reply with its
        // host and one guest row.
        main.OnClick_IntoParty();
        Assert.False(Visible(main));
        Assert.Equal("苏明远", root.inParty.HostName);
        Assert.Equal(1, root.inParty.alloter.GetAvailableItems().Count);

        TestGame.Run("click backButton", "wait 0.2");
        Assert.Equal(GameStateEnum.City, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void ABanquetIsCreatedWhenGoldAndMaterialsAreEnoughAndOpensWithTheSuccessPopup()
    {
        var root = ToParty();
        // Opens the create view through the command runner. Each banquet size is read from its
        // card's PartySize.
        TestGame.Run("call main PartyMainVC.OnClick_CreateParty");
        var cards = root.createParty.GetComponentsInChildren<CreatePartyCardVC>();
        var family = cards.Single(c => c.PartySize == EPartySize.Family);
        var official = cards.Single(c => c.PartySize == EPartySize.Goverment);
        Assert.Equal(100, family.GoldPrice);
        Assert.Equal(1000, official.GoldPrice);
        Assert.False(official.ShowPublicToggle);

        // The government card costs 1000 gold, more than the 500 the player starts with (as the
        // player info test shows). The client asks through a confirm popup and sends no create
        // request.
        official.OnClick_Create();
        Assert.Equal("元宝不足，是否前往充值", CommonObjects.Inst.confirm.Component.Text);
        Assert.Empty(Sent("create"));

        // The family card's public toggle is clicked before creating. The create body then carries
        // "show":0 alongside "up":10.
        TestGame.Run("click familyCard/publicToggle");
        family.OnClick_Create();
        TestGame.Wait(0.2f);
        Assert.Contains("\"up\":10,\"show\":0", Sent("create").Single());
        // Gold drops by the family price: 500 − 100 = 400. The hall switches from main to the new
        // banquet, which has no guests yet, and the success popup names it.
        Assert.Equal(400, RecordManager.rec.gold);
        Assert.False(Visible(root.main));
        Assert.True(Visible(root.inParty));
        Assert.Equal("苏明远", root.inParty.HostName);
        Assert.Equal(0, root.inParty.MemberNow);
        Assert.True(Visible(root.createSuccess));
        Assert.Equal("家宴", root.createSuccess.PartyName);

        // A second family create is refused with a message and sends no request, although 400 gold
        // would still cover the price. So Assert.Single still finds only the first create.
        family.OnClick_Create();
        Assert.Equal("材料不足", TestGame.Message());
        Assert.Single(Sent("create"));
    }

    [Fact]
    public void ABanquetFoundByItsHostsIdIsJoinedWithTheChosenGift()
    {
        var root = ToParty();
        var search = root.searchParty;
        // An empty id is refused on the client with a message. No search request is sent.
        TestGame.Run("call main PartyMainVC.OnClick_IDJoin", "call searchParty SearchPartyVC.OnClick_Search");
        Assert.Equal("玩家ID不能为空", TestGame.Message());
        Assert.Empty(Sent("search"));

        TestGame.Run("set searchParty/uidInput InputField.text 10002", "call searchParty SearchPartyVC.OnClick_Search", "wait 0.2");
        // The typed id is sent as a string user_id. The result content then shows the host and 3
        // current guests.
        Assert.Contains("\"user_id\":\"10002\"", Sent("search").Single());
        Assert.True(search.content.activeSelf);
        Assert.Equal("李四", search.HostName);
        Assert.Equal(3, search.MemberNow);

        TestGame.Run("call searchParty SearchPartyVC.OnClick_Go");
        var inParty = root.inParty;
        Assert.True(Visible(inParty));
        Assert.False(Visible(root.main));
        // Go hides main and opens the found banquet, listing its two guest rows in reply order.
        Assert.Equal(new[] { "王五", "赵六" }, inParty.alloter.GetAvailableItems().Select(i => i.GetComponent<RankEntryVC>().Name));

        inParty.OnClick_Join();
        // Join opens the gift picker. Its two cards cost 1 of an item or 50 gold.
        var gifts = root.partyGift.alloter.GetAvailableItems().Select(i => i.GetComponent<PartyGiftCardVC>()).ToList();
        Assert.Equal(new[] { "兵书残页", "元宝" }, gifts.Select(g => g.CostName));
        Assert.Equal(new[] { 1, 50 }, gifts.Select(g => g.CostNum));
        // Choosing the first gift sends a join request with the gift key lw001 and the host's id,
        // then closes the picker.
        gifts[0].OnClick();
        TestGame.Wait(0.2f);
        Assert.False(Visible(root.partyGift));
        var join = Sent("join").Single();
        Assert.Contains("\"key\":\"lw001\"", join);
        Assert.Contains("\"user_id\":\"10002\"", join);
        // The guest count rises from 3 to 4 and the rows from 2 to 3. The reward adds 10 points to
        // 100, giving 110. Daily joins go from 1 to 2, and the chosen gift item dj048 ends at 1.
        Assert.Equal(4, inParty.MemberNow);
        Assert.Equal(3, inParty.alloter.GetAvailableItems().Count);
        Assert.True(root.joinReward.gameObject.activeSelf);
        Assert.Equal(10, root.joinReward.Add);
        Assert.Equal(110, root.joinReward.Integral);
        Assert.Equal(2, RecordManager.rec.PartyMap.times);
        Assert.Equal(1, RecordManager.Inst.func_GetPropsNumber_hx("dj048"));
    }

    [Fact]
    public void ANodeOpensItsBanquetAfreshAndAFullEndedOrMissingBanquetIsNotEntered()
    {
        // The joins count in the replies is raised to 10. Clicking a node sends a fresh search for
        // that node's host id (10003) and opens inParty with 10 guests.
        var root = ToParty(Replies("\"joins\": 3, \"score\": 60, \"time\": \"$now\",\n", "\"joins\": 10, \"score\": 60, \"time\": \"$now\",\n"));
        TestGame.Run("call partyNode1 PartyMain_PartyNodeVC.OnClick", "wait 0.2");
        Assert.Contains("\"user_id\":\"10003\"", Sent("search").Single());
        Assert.True(Visible(root.inParty));
        Assert.Equal(10, root.inParty.MemberNow);

        var search = root.searchParty;
        CommonFunctions.Hide(root.inParty);
        // With the same raised count, Go on host 10002's banquet logs the full-banquet message and
        // leaves inParty hidden.
        TestGame.Run("call main PartyMainVC.OnClick_IDJoin", "set searchParty/uidInput InputField.text 10002",
            "call searchParty SearchPartyVC.OnClick_Search", "wait 0.2", "call searchParty SearchPartyVC.OnClick_Go");
        Assert.Contains("人数已满, 无法加入", log);
        Assert.False(Visible(root.inParty));

        // Here the time field is replaced. Go logs the ended message instead of entering. The root
        // is read again through CommonObjects because this ToPlot call's result is not kept.
        ToParty(Replies("\"joins\": 3, \"score\": 60, \"time\": \"$now\",\n", "\"joins\": 3, \"score\": 60, \"time\": 1700000000,\n"));
        TestGame.Run("call main PartyMainVC.OnClick_IDJoin", "set searchParty/uidInput InputField.text 10002",
            "call searchParty SearchPartyVC.OnClick_Search", "wait 0.2", "call searchParty SearchPartyVC.OnClick_Go");
        Assert.Contains("已经结束", log);
        Assert.False(Visible(CommonObjects.Inst.partyRoot.Component.inParty));

        // A search reply carrying _status 1001 leaves the result content hidden. Go then opens
        // nothing.
        root = ToParty(Replies("\"search\": {", "\"search\": { \"_status\": 1001,"));
        TestGame.Run("call main PartyMainVC.OnClick_IDJoin", "set searchParty/uidInput InputField.text 10002",
            "call searchParty SearchPartyVC.OnClick_Search", "wait 0.2", "call searchParty SearchPartyVC.OnClick_Go");
        Assert.False(root.searchParty.content.activeSelf);
        Assert.False(Visible(root.inParty));
    }

    [Fact]
    public void TheStoreSellsForPointsOnceASlotAndRefreshesAndTheMessagesListTheVisitors()
    {
        var root = ToParty();
        // The store opens with the 100 points from the default replies.
        TestGame.Run("call main PartyMainVC.OnClick_Store");
        var store = root.partyStore;
        Assert.Equal(100, store.Integral);
        // Slot 1 costs more than 100 points. It is refused with a message and sends no buy
        // request.
        TestGame.Run("call partyStore/alloter/itemPrefab_1 Party_StoreItemVC.OnClick_Buy");
        Assert.Equal("积分不足", TestGame.Message());
        TestGame.Run("call partyStore/alloter/itemPrefab_0 Party_StoreItemVC.OnClick_Buy", "wait 0.2");
        // Slot 0 sends index 0 and costs 50 points: 100 − 50 = 50. The bought item dj060 ends at
        // 6.
        Assert.Contains("\"index\":0", Sent("buy").Single());
        Assert.Equal("购买成功", TestGame.Message());
        Assert.Equal(50, store.Integral);
        Assert.Equal(6, RecordManager.Inst.func_GetPropsNumber_hx("dj060"));
        var slot = store.alloter.GetAvailableItems()[0].GetComponent<Party_StoreItemVC>();
        // The slot keeps its bought mark, and a second click is refused on the client. So only one
        // buy request is ever sent.
        Assert.True(slot.Bought);
        Assert.Equal("光环令", slot.Item.Name);
        slot.OnClick_Buy();
        Assert.Equal("已经兑换过了", TestGame.Message());
        Assert.Single(Sent("buy"));

        // Refreshing costs gold: 500 → 480, that is 20. The slots get new prices 200 and 50, and
        // the same slot object loses its bought mark.
        store.OnClick_Refresh();
        TestGame.Wait(0.2f);
        Assert.Equal(480, RecordManager.rec.gold);
        Assert.Equal(new[] { 200, 50 }, store.alloter.GetAvailableItems().Select(i => i.GetComponent<Party_StoreItemVC>().Cost));
        Assert.False(slot.Bought);

        TestGame.Run("call main PartyMainVC.OnClick_Msg");
        // The messages view lists the visitors in reply order, with scores 30 and 10.
        var visitors = root.partyMsg.alloter.GetAvailableItems().Select(i => i.GetComponent<RankEntryVC>()).ToList();
        Assert.Equal(new[] { "李四", "王五" }, visitors.Select(v => v.Name));
        Assert.Equal(new long[] { 30, 10 }, visitors.Select(v => v.Score));
    }
}
