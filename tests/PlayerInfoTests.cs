// Player info and promotion, other players, inventory, leaderboards, mail and palace: each screen is
// opened from the start through its mode button, the server stand-in answering.
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerInfoTests : LoggedTest
{
    /// <summary>From the start, the screen that the button opens (the city's buttons from the city).</summary>
    static T Open<T>(string button, System.Func<CommonObjects, ObjectLoader<T>> screen, params (string file, string json)[] replies) where T : Component
    {
        // Enters with the given replies laid over the defaults and clicks the button. The rank and
        // palace buttons sit on the city screen, so the city is opened first for those two. The
        // screen delegate picks which loader to read, so one helper serves every screen type.
        TestGame.EnterGame(replies);
        if (button == "rankButton" || button == "palaceButton") TestGame.Run("click cityButton", "wait 0.2");
        TestGame.Run("click " + button, "wait 0.2");
        return screen(CommonObjects.Inst).Component;
    }

    /// <summary>
    /// True when any "Send to" log line ends with that address, at any time in the test.
    /// </summary>
    bool Sent(string sub) { return log.Any(l => l.StartsWith("Send to ") && l.EndsWith("/" + sub + "/")); }
    /// <summary>The body of the last request sent to that address.</summary>
    string Body(string sub)
    {
        // The body is taken from the log line right after the last matching "Send to" line, so it
        // relies on each body being logged directly after its address. With no such request it
        // returns an empty string, which makes the Contains checks fail instead of throw.
        int i = log.FindLastIndex(l => l.StartsWith("Send to ") && l.EndsWith("/" + sub + "/"));
        return i < 0 ? string.Empty : log[i + 1];
    }

    static T Cell<T>(UIItemAlloter alloter, int i) where T : Component
    {
        // Reads the i-th active item of the alloter. An index past the active items throws.
        return alloter.GetAvailableItems()[i].GetComponent<T>();
    }

    /// <summary>The name of the inventory's cell that holds the item.</summary>
    static string CellOf(string itemId)
    {
        // Finds the first inventory cell whose itemId matches and returns its GameObject name,
        // which the "click" and "call" commands take as a path. First throws when no cell holds
        // the item.
        return CommonObjects.Inst.inventory.Component.itemList.GetComponentsInChildren<ItemVC>().First(c => c.itemId == itemId).name;
    }

    [Fact]
    public void PlayerInfoShowsTheRecordThePromotionNoticeAndTheRule()
    {
        var info = Open("playerInfoButton", o => o.playerInfo);
        Assert.Equal(GameStateEnum.PlayerInfo, GameStateManager.Inst.curGameStateType);
        // The default record gives the lowest title, VIP 0, 500 gold, 300 force and 100 exp needed
        // for the next title.
        Assert.Equal("从九品", info.Player.GuanzhiString);
        Assert.Equal(0, info.Player.VipLevel);
        Assert.Equal(500, info.Player.Gold);
        Assert.Equal(300, info.Player.Force);
        Assert.Equal(100, info.Player.NextExp);
        // No promotion notice shows while the exp is below those 100, and the first title is not
        // the top one.
        Assert.False(info.PromotionNotice);
        Assert.False(info.IsMaxTitle);

        TestGame.Run("call ruleInfo PlayerInfoRuleVC.On_Click");
        // The rule button fills the rule view's text.
        Assert.Equal("官职越高，每日俸禄越多", TestGame.Get<PlayerInfoRuleVC>("ruleInfo").RuleText);

        // Exp is set to exactly 100, the NextExp value, and the screen is reopened. The notice
        // turns on, so reaching the required exp is enough, and the record is read again when the
        // screen opens.
        RecordManager.rec.guanzhiExp = 100;
        TestGame.Run("click backButton", "wait 0.2", "click playerInfoButton", "wait 0.2");
        Assert.True(info.PromotionNotice);
    }

    [Fact]
    public void PromotionRaisesTheTitleWithEnoughExpAndIsRefusedWithout()
    {
        Open("playerInfoButton", o => o.playerInfo);
        var promotion = TestGame.Get<PromotionVC>("promotion");
        // The current and next bonus texts are multi-line lists, each line ending in "\n". The
        // next title's name is read alongside them.
        Assert.StartsWith("1. 银两累积上限提升至100000\n", promotion.CurrentLvBonus);
        Assert.EndsWith("5. 每日膜拜200元宝\n", promotion.NextLvBonus);
        Assert.Equal("正九品", promotion.NextLvName);

        // With the starting exp the promotion is refused on the client with a message. No
        // promotion request is sent.
        promotion.OnClick_Promotion();
        Assert.Equal("政绩不足", TestGame.Message());
        Assert.False(Sent("promotion"));

        // Exp is raised to 120, and func_UpdateRecord_hx is called so the open view reads the new
        // record and enables the button.
        RecordManager.rec.guanzhiExp = 120;
        RecordManager.Inst.func_UpdateRecord_hx();
        Assert.True(promotion.IsLevelUpEnable);
        promotion.OnClick_Promotion();
        TestGame.Wait(0.2f);
        // After the reply the title level is 2 and the exp 50. The celebration shows, the next
        // title moves up one, and the button is off again.
        Assert.Equal(2, RecordManager.rec.guanzhiLevel);
        Assert.Equal(50, RecordManager.rec.guanzhiExp);
        Assert.Equal("成功!", TestGame.Message());
        Assert.True(promotion.celebrate.activeSelf);
        Assert.Equal("从八品", promotion.NextLvName);
        Assert.False(promotion.IsLevelUpEnable);
    }

    [Fact]
    public void AFailedPromotionLeavesTheTitleAndTheTopTitleRepeatsItsBonus()
    {
        // The promotion reply carries _status 1001 under the empty key. The request is still sent,
        // but the level stays at 1 and no celebration shows.
        Open("playerInfoButton", o => o.playerInfo, ("promotion.json", "{\"\":{\"_status\":1001}}"));
        var promotion = TestGame.Get<PromotionVC>("promotion");
        RecordManager.rec.guanzhiExp = 120;
        RecordManager.Inst.func_UpdateRecord_hx();
        promotion.OnClick_Promotion();
        TestGame.Wait(0.2f);
        Assert.True(Sent("promotion"));
        Assert.Equal(1, RecordManager.rec.guanzhiLevel);
        Assert.False(promotion.celebrate.activeSelf);

        // At the table's top level IsMaxTitle is set and the next bonus repeats the current one.
        RecordManager.rec.guanzhiLevel = ConfigManager.Inst.config_PlayerLevelTable.maxPlayerLevel;
        RecordManager.Inst.func_UpdateRecord_hx();
        Assert.True(promotion.IsMaxTitle);
        Assert.Equal(promotion.CurrentLvBonus, promotion.NextLvBonus);
    }

    [Fact]
    public void AnotherPlayersProfileComesFromItsServer()
    {
        var rank = Open("rankButton", o => o.rank);
        // The local rank tab is opened first so its rows exist. Clicking the first row sends
        // player_base_info with that row's user_id u1001 and fills the profile with name, title,
        // union and server.
        rank.OnClick_Local();
        TestGame.Wait(0.2f);
        var row = Cell<RankEntryVC>(rank.localRank.alloters[0], 0);
        row.OnClick();
        TestGame.Wait(0.2f);
        var other = CommonObjects.Inst.otherPlayer.Component;
        Assert.Contains("\"user_id\":\"u1001\"", Body("player_base_info"));
        Assert.True(other.contentRoot.activeSelf);
        Assert.Equal("王子墨", other.PlayerName);
        Assert.Equal("正九品", other.GuanzhiLevelName);
        Assert.Equal("天下首富", other.Title);
        Assert.Equal("青云盟", other.Union);
        Assert.Equal("一区 青云", other.ServerName);

        // A row of another server's player in the yamen rank.
        other.gameObject.SetActive(false);
        // The profile is switched off before the yamen rank is opened, so the second fill is seen
        // on a fresh view. The third yamen row belongs to server 2, so the request goes to
        // worldrole with serverid 2. Its union and title show fixed texts.
        TestGame.Run("click backButton", "wait 0.2", "click yamenButton", "wait 0.2",
            "call YamenVC/main YamenMainVC.OnClick_Rank", "wait 0.2",
            "call YamenVC/rank/alloter/itemPrefab_2 RankEntryVC.OnClick_name", "wait 0.2");
        Assert.True(Sent("worldrole"));
        Assert.Contains("\"serverid\":2", Body("worldrole"));
        Assert.Equal("李慕白", other.PlayerName);
        Assert.Equal("二区 紫霄", other.ServerName);
        Assert.Equal("暂缺", other.Union);
        Assert.Equal("无称号", other.Title);
    }

    [Fact]
    public void AFailedProfileReplyKeepsTheProfileHidden()
    {
        // The profile reply carries _status 1001. SetData is called before the view is activated;
        // the request is still sent, and contentRoot stays hidden.
        TestGame.EnterGame(("player_base_info.json", "{\"\":{\"_status\":1001}}"));
        var other = CommonObjects.Inst.otherPlayer;
        other.Component.SetData("u1001");
        other.Inst.SetActive(true);
        TestGame.Wait(0.2f);
        Assert.True(Sent("player_base_info"));
        Assert.False(other.Component.contentRoot.activeSelf);
    }

    [Fact]
    public void InventoryUsesARandomHeroItemMergesAndShowsTheSkins()
    {
        var inventory = Open("inventoryButton", o => o.inventory);
        Assert.Equal(GameStateEnum.Inventory, GameStateManager.Inst.curGameStateType);
        // The dj101 cell is located by id, because cell order is not fixed by the test.
        string cell = CellOf("dj101");
        Assert.Equal("名师手札", TestGame.Get<ItemVC>(cell).Item.Name);
        // Max selects all 3 held items, and Yes sends num 3. The count then drops to 0.
        TestGame.Run("click " + cell, "call UseItemMultipleVC UseItemMultipleVC.OnClick_Max",
            "call UseItemMultipleVC UseItemMultipleVC.OnClick_Yes", "wait 0.2");
        Assert.Contains("\"props_id\":\"dj101\",\"num\":3", Body("propsuse"));
        // The reward panel lists two attribute gains, 5 and 3, in reply order.
        var reward = inventory.multiRoleReward;
        Assert.True(reward.gameObject.activeSelf);
        Assert.Equal("共使用3个名师手札", reward.SubTitle);
        var cards = reward.alloter.GetAvailableItems().Select(c => c.GetComponent<MultiRoleReward_CardVC>()).ToList();
        Assert.Equal(new[] { "武力", "智力" }, cards.Select(c => c.PropName));
        Assert.Equal(new[] { 5, 3 }, cards.Select(c => c.PropRewardNumber));
        Assert.Equal(0, RecordManager.rec.propsMap["dj101"]);

        // The first merge card needs 3 of its material. Merging sends a propsuse request with num
        // 1 and isMaterial true, and one reward item shows.
        TestGame.Run("click tab/merges", "call merge/alloter/itemPrefab_0 Inventory_MergeCardVC.OnClick_Merge");
        Assert.Equal("体力丹", inventory.mergeDetail.material.Item.Name);
        Assert.Equal(3, inventory.mergeDetail.material.NeedNumber);
        inventory.mergeDetail.OnClick_Merge();
        TestGame.Wait(0.2f);
        Assert.Contains("\"props_id\":\"dj071\",\"num\":1", Body("propsuse"));
        Assert.Contains("\"isMaterial\":true", Body("propsuse"));
        Assert.Single(inventory.mergeDetail.rewardRiser.itemAlloter.GetAvailableItems());

        // The log is cleared so Sent sees only the second merge. That card lacks materials and is
        // refused on the client.
        log.Clear();
        TestGame.Run("call merge/alloter/itemPrefab_1 Inventory_MergeCardVC.OnClick_Merge");
        inventory.mergeDetail.OnClick_Merge();
        Assert.Equal("材料不足", TestGame.Message());
        Assert.False(Sent("propsuse"));

        // On the skins tab the first skin is coloured and the second greyed.
        TestGame.Run("click tab/skins");
        Assert.Equal(new[] { false, true }, inventory.skinAlloter.GetAvailableItems().Select(c => c.GetComponent<Inventory_SkinItemVC>().IsGray));
    }

    [Fact]
    public void ARandomWifeItemShowsTheWivesItRaised()
    {
        // The propsuse reply adds 2 intimacy to one wife, hy001.
        var inventory = Open("inventoryButton", o => o.inventory,
            ("propsuse.json", "{\"\":{\"add\":{\"hy001\":{\"intimacy\":2}}}}"));
        // One dj102 is put into the record, and the inventory is reopened so its list is rebuilt
        // with a cell for that item.
        RecordManager.rec.propsMap["dj102"] = 1;
        TestGame.Run("click backButton", "wait 0.2", "click inventoryButton", "wait 0.2");
        TestGame.Run("call " + CellOf("dj102") + " ItemVC.OnClick", "call UseItemMultipleVC UseItemMultipleVC.OnClick_Yes", "wait 0.2");
        var card = Cell<MultiRoleReward_CardVC>(inventory.multiRoleReward.alloter, 0);
        Assert.Equal("共使用1个胭脂水粉", inventory.multiRoleReward.SubTitle);
        Assert.Equal("亲密度", card.PropName);
        Assert.Equal(2, card.PropRewardNumber);
        // The card reports the intimacy gain of 2 and shows the wife background.
        Assert.True(card.bgWife.activeSelf);
    }

    [Fact]
    public void TheHeadChangeItemOpensTheHeadPickerAndTheCurrentHeadLeavesWithoutUsingIt()
    {
        Open("inventoryButton", o => o.inventory);
        string cell = CellOf("dj201");
        // Clicking the head item switches the game state to CreatePlayer in the ChangeIcon style.
        TestGame.Run("click " + cell, "wait 0.2");
        Assert.Equal(GameStateEnum.CreatePlayer, GameStateManager.Inst.curGameStateType);
        var picker = CommonObjects.Inst.createPlayer.Component;
        Assert.Equal(CreatePlayerVC.EStyle.ChangeIcon, picker.Style);
        // OK with the unchanged head returns to Inventory without a propsuse request, so the item
        // is not used.
        TestGame.Run("call CreatePlayerVC CreatePlayerVC.OnClick_OK", "wait 0.2");
        Assert.Equal(GameStateEnum.Inventory, GameStateManager.Inst.curGameStateType);
        Assert.False(Sent("propsuse"));

        // After picking head_7 on tab1, OK sends propsuse for dj201, stores head_7 as iconId and
        // returns to Inventory.
        TestGame.Run("click " + cell, "wait 0.2", "click buttonTab/tab1", "click head_7",
            "call CreatePlayerVC CreatePlayerVC.OnClick_OK", "wait 0.2");
        Assert.Contains("\"props_id\":\"dj201\"", Body("propsuse"));
        Assert.Equal("head_7", RecordManager.rec.iconId);
        Assert.Equal("使用成功", TestGame.Message());
        Assert.Equal(GameStateEnum.Inventory, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void RanksListEachTabAndTheTributeIsPaidOnce()
    {
        var rank = Open("rankButton", o => o.rank);
        // The local rank view stays hidden until its button is clicked. The click then requests
        // the power rank with exc get.
        Assert.False(rank.localRank.gameObject.activeSelf);
        rank.OnClick_Local();
        TestGame.Wait(0.2f);
        Assert.Contains("\"module\":\"power\",\"exc\":\"get\"", Body("rank"));
        var local = rank.localRank;
        var rows = local.alloters[0].GetAvailableItems().Select(r => r.GetComponent<RankEntryVC>()).ToList();
        Assert.Equal(new[] { "王子墨", "林青" }, rows.Select(r => r.Name));
        // Ranks are shown as strings. The player's own row sits third, below the two listed rows.
        Assert.Equal(new[] { "1", "2" }, rows.Select(r => r.Rank));
        Assert.Equal("天下首富", rows[0].Idc);
        Assert.Equal("苏明远", local.myInfo[0].Name);
        Assert.Equal("3", local.myInfo[0].Rank);
        Assert.True(local.MobaiEnable);

        // The tribute sends exc reward and turns itself off. It opens the tribute panel with the
        // top player and 100 gold, leaves 650 gold in the record and shows the notice. Two reward
        // items rise.
        local.OnClick_MoBai();
        TestGame.Wait(0.2f);
        Assert.Contains("\"exc\":\"reward\"", Body("rank"));
        Assert.False(local.MobaiEnable);
        Assert.True(rank.mobai.gameObject.activeSelf);
        Assert.Equal("王子墨", rank.mobai.Name);
        Assert.Equal(100, rank.mobai.GoldNumber);
        Assert.Equal(650, RecordManager.rec.gold);
        Assert.Equal("福星签", CommonObjects.Inst.miracleNotice.Component.MiracleName);
        Assert.Equal(2, rank.mobai.riser.items.Count);

        // The stage tab requests the stage module and fills the second alloter. The player's own
        // rank shows as "1000+".
        TestGame.Run("click localRank/tab/stage", "wait 0.2");
        Assert.Contains("\"module\":\"stage\"", Body("rank"));
        Assert.Equal("林青", Cell<RankEntryVC>(local.alloters[1], 0).Name);
        Assert.Equal("1000+", local.myInfo[1].Rank);
    }

    [Fact]
    public void TributeIsNotOfferedOnceDoneToday()
    {
        var rank = Open("rankButton", o => o.rank,
            ("rank.json", "{\"power\":{\"rank\":[],\"extension\":{\"rank\":0,\"score\":1},\"msg\":1}}"));
        rank.OnClick_Local();
        TestGame.Wait(0.2f);
        Assert.False(rank.localRank.MobaiEnable);
        Assert.Empty(rank.localRank.alloters[0].GetAvailableItems());
    }

    [Fact]
    public void MailListsUnclaimedAndNewestFirstRefusesExpiredMailAndTakesARewardOnce()
    {
        TestGame.EnterGame();
        TestGame.Run("click cityButton", "wait 0.2");
        // Opening the city sends a mail refresh for userinfo, and the city then flags new mail.
        Assert.Contains("\"module\":\"refresh\",\"extension\":{\"key\":\"userinfo\"}", Body("mail"));
        var city = CommonObjects.Inst.cityUI.Component;
        Assert.True(city.NewMail);
        city.OnClick_Mail();
        var mailbox = CommonObjects.Inst.mailbox.Component;
        // Three mails, two of them unread. Titles are compared in list order.
        Assert.Equal(3, mailbox.MailNum);
        Assert.Equal(2, mailbox.NewMailNum);
        Assert.Equal(new[] { "维护补偿", "开服礼包", "系统公告" },
            mailbox.alloter.GetAvailableItems().Select(m => m.GetComponent<MailListItemVC>().MailTitle));

        // The log is cleared so the next Sent check sees only what follows. The first mail is
        // expired, so its claim is refused with a message and no mail request.
        log.Clear();
        Cell<MailListItemVC>(mailbox.alloter, 0).OnClick();
        mailbox.detail.OnClick_GetReward();
        Assert.Equal("邮件已过期", TestGame.Message());
        Assert.False(Sent("mail"));

        Cell<MailListItemVC>(mailbox.alloter, 1).OnClick();
        var detail = mailbox.detail;
        Assert.Equal("开服礼包", detail.MailTitle);
        Assert.True(detail.RewardEnable);
        // Claiming m1 sends getReward with its key. Gold becomes 600 and exp 150, two reward items
        // show, and the button turns off.
        detail.OnClick_GetReward();
        TestGame.Wait(0.2f);
        Assert.Contains("\"module\":\"getReward\",\"extension\":{\"key\":\"m1\"}", Body("mail"));
        Assert.Equal(600, RecordManager.rec.gold);
        Assert.Equal(150, RecordManager.rec.guanzhiExp);
        Assert.Equal(2, detail.rewardRiser.itemAlloter.GetAvailableItems().Count);
        Assert.False(detail.RewardEnable);
        Assert.True(detail.RewardReceived);

        // Closing the detail updates the list: the unread count drops to 1 and the claimed mail
        // moves to the last row.
        detail.OnClick_Close();
        Assert.Equal(1, mailbox.NewMailNum);
        Assert.Equal("开服礼包", Cell<MailListItemVC>(mailbox.alloter, 2).MailTitle);
    }

    [Fact]
    public void PalaceShowsEachKingItsDetailAndPaysTheSalary()
    {
        var palace = Open("palaceButton", o => o.palace);
        Assert.Equal(GameStateEnum.Palace, GameStateManager.Inst.curGameStateType);
        // Opening the palace sends the list request. The nav holds the two king titles in reply
        // order.
        Assert.Contains("\"module\":\"list\"", Body("palace"));
        Assert.Equal(new[] { "天下首富", "武林盟主" },
            palace.navAlloter.GetAvailableItems().Select(n => n.GetComponent<PalaceNavItemVC>().KingTitle));
        Assert.Equal("天下首富", palace.KingTitle);
        Assert.Equal("王子墨", palace.PlayerName);
        Assert.Equal("天下财富，尽归我手。", palace.KingSpeak);
        Assert.True(palace.speakNode.activeSelf);
        // The first king's salary of 100 can be claimed.
        Assert.True(palace.SalaryAvailable);
        Assert.Equal(100, palace.Salary);

        // The king detail shows VIP, title and power, and its close button hides it.
        palace.OnClick_King();
        Assert.True(palace.kingDetail.gameObject.activeSelf);
        Assert.Equal("VIP1", palace.kingDetail.Vip);
        Assert.Equal("正九品", palace.kingDetail.GuanzhiName);
        Assert.Equal(9000, palace.kingDetail.Power);
        TestGame.Run("click kingDetail/closeButton");
        Assert.False(palace.kingDetail.gameObject.activeSelf);

        // The second title has no holder, so the name is empty and the speech is hidden. A second
        // Next wraps back to the first of the two kings.
        palace.OnClick_Next();
        Assert.Equal("武林盟主", palace.KingTitle);
        Assert.Equal(string.Empty, palace.PlayerName);
        Assert.False(palace.speakNode.activeSelf);
        palace.OnClick_Next();
        Assert.Equal("天下首富", palace.KingTitle);

        // The salary request pays 500 + 100 = 600 gold. The button then turns off and one reward
        // item shows.
        palace.OnClick_Salary();
        TestGame.Wait(0.2f);
        Assert.Contains("\"module\":\"salary\"", Body("palace"));
        Assert.Equal(600, RecordManager.rec.gold);
        Assert.False(palace.SalaryAvailable);
        Assert.Single(palace.rewardRiser.itemAlloter.GetAvailableItems());
    }

    [Fact]
    public void ThePalaceDoesNotOpenWhenItsListFailsAndKnowsATakenSalary()
    {
        // A list reply with _status 1001 leaves the game in City: the palace is not entered.
        Open("palaceButton", o => o.palace, ("palace.json", "{\"list\":{\"_status\":1001}}"));
        Assert.Equal(GameStateEnum.City, GameStateManager.Inst.curGameStateType);

        // With empty king ids and extension 1, the salary shows as taken and the king's bust stays
        // hidden.
        var palace = Open("palaceButton", o => o.palace,
            ("palace.json", "{\"list\":{\"record\":{\"wang001\":{\"id\":\"\"},\"wang002\":{\"id\":\"\"}},\"extension\":1}}"));
        Assert.False(palace.SalaryAvailable);
        Assert.False(palace.kingBust.gameObject.activeSelf);
    }
}
