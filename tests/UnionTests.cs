// Guild: entering with and without a guild, the members, the management, the
// donations and store, and the guild boss through the shared boss-fight widget. The player is the guild
// leader at rank 6 of stubs/server/union-leader (the union state opens at that rank).
using System.IO;
using System.Linq;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using Xunit;

public class UnionTests : LoggedTest
{
    /// <summary>
    /// Reads a file from a folder beside the default replies folder, e.g. ("union-leader",
    /// "login_server.json") reads DefaultRepliesDir/../union-leader/login_server.json.
    /// </summary>
    static string Replies(string folder, string file)
    {
        return File.ReadAllText(Path.Combine(GameServer.DefaultRepliesDir(), "..", folder, file));
    }

    /// <summary>The stand-in's union replies with some modules answered otherwise.</summary>
    static (string, string) Union(params (string module, string json)[] modules)
    {
        // The union replies are one JSON object keyed by module name; each override replaces that
        // module's whole reply, and the result is returned as a union.json pair for Boot to serve
        // instead of the default file.
        var replies = JObject.Parse(Replies("replies", "union.json"));
        foreach (var m in modules) replies[m.module] = JToken.Parse(m.json);
        return ("union.json", replies.ToString());
    }

    /// <summary>From the start to the guild state, through the city's union button, as the guild leader.</summary>
    static UnionRootVC ToUnion(params (string file, string json)[] replies)
    {
        // The leader's two files are appended after the caller's replies; Boot writes the pairs in
        // order, so these overwrite any login_server.json or player_base_info.json the caller
        // passed.
        TestGame.EnterGame(replies.Append(("login_server.json", Replies("union-leader", "login_server.json")))
            .Append(("player_base_info.json", Replies("union-leader", "player_base_info.json"))).ToArray());
        // The waits between clicks let each state change finish before the next button is looked
        // up.
        TestGame.Run("click cityButton", "wait 0.5", "click unionButton", "wait 0.5");
        Assert.Equal(GameStateEnum.Union, GameStateManager.Inst.curGameStateType);
        return CommonObjects.Inst.union.Component;
    }

    static InUnionMainVC InUnion(params (string file, string json)[] replies)
    {
        var root = ToUnion(replies);
        // Fails early here if the replies put the player outside a guild, before a test touches
        // the in-guild panel.
        Assert.True(root.inUnion.gameObject.activeSelf);
        return root.inUnion;
    }

    bool Sent(string module, string part = "")
    {
        // Matches logged request lines whose JSON begins with the given module; part must also
        // appear somewhere in the same line, and the default empty part matches any line of that
        // module.
        return log.Any(l => l.StartsWith("RawData {\"module\":\"" + module + "\"") && l.Contains(part));
    }

    static string Confirm()
    {
        return CommonObjects.Inst.confirm.Component.Text;
    }

    [Fact]
    public void AMemberEntersTheGuildScreenWithTheGuildAndItsLogBar()
    {
        var inUnion = InUnion();
        // Entering the guild state sends exactly one enter request.
        Assert.Equal(1, log.Count(l => l.StartsWith("RawData {\"module\":\"enter\"")));
        Assert.False(CommonObjects.Inst.union.Component.noUnion.gameObject.activeSelf);
        Assert.Equal("青云盟", inUnion.Union.Name);
        Assert.Equal("苏明远", inUnion.Union.Owner);
        Assert.Equal(3000, inUnion.Union.ExpNext);
        Assert.Equal("成为了副盟主", inUnion.logBar.entry.LogText);
        var lines = inUnion.logBar.alloter.GetAvailableItems().Select(i => ((UnionLogEntryVM)i.GetComponent<M4u.M4uContextRoot>().Context).LogText);
        // The bar shows the same entry that comes last in the full log list.
        Assert.Equal(new[] { "开启了1级副本", "进行了普通建设, 获得联盟经验+20、联盟财富+20、个人贡献+20", "成为了副盟主" }, lines);
    }

    [Fact]
    public void WithoutAGuildThePlayerCreatesOneJoinsARandomOneOrAskToJoinFromTheRanking()
    {
        var root = ToUnion(("union.json", Replies("no-union", "union.json")));
        var noUnion = root.noUnion;
        Assert.True(noUnion.gameObject.activeSelf);
        Assert.False(root.inUnion.gameObject.activeSelf);

        noUnion.OnClick_Create();
        // The name is checked before the password, and neither empty field sends a create request.
        Assert.Equal("联盟名字不能为空", TestGame.Message());
        noUnion.nameInput.text = "金兰会";
        noUnion.OnClick_Create();
        Assert.Equal("密码不能为空", TestGame.Message());
        Assert.False(Sent("create"));
        noUnion.pwInput.text = "123";
        noUnion.OnClick_Create();
        noUnion.OnClick_Random();
        TestGame.Wait(0.3f);
        Assert.True(Sent("create", "\"name\":\"金兰会\",\"pw\":\"123\"") && Sent("random"));
        // Three enter requests: the first on entering, then one after each of create and random.
        Assert.Equal(3, log.Count(l => l.StartsWith("RawData {\"module\":\"enter\"")));

        noUnion.OnClick_Rank();
        TestGame.Wait(0.3f);
        var rows = root.rank.GetComponent<UnionRankMainVC>().alloter.GetAvailableItems().Select(i => i.GetComponent<UnionRankItemVC>()).ToList();
        Assert.Equal(new[] { "铁血盟", "金兰会" }, rows.Select(r => r.Name));
        Assert.True(rows[0].CanJoin);
        // Clicking a ranking row fetches that guild and fills the info panel with its name, owner
        // and members.
        rows[0].OnClick();
        TestGame.Wait(0.3f);
        Assert.Equal("铁血盟", root.unionInfo.Union.Name);
        Assert.Equal("王猛", root.unionInfo.Union.Owner);
        var members = root.unionInfo.alloter.GetAvailableItems().Select(i => i.GetComponent<UnionInfo_MemberListItemVC>());
        Assert.Equal(new[] { "王猛 盟主", "李逵 成员" }, members.Select(m => m.Name + " " + m.Title));

        rows[0].OnClick_Join();
        TestGame.Wait(0.3f);
        // The unionId sent is that of the first ranking row in the no-union replies.
        Assert.True(Sent("join", "\"unionId\":9"));
        Assert.Equal("正在等待审批", TestGame.Message());
    }

    [Fact]
    public void JoiningIsRefusedWithinADayOfLeavingAGuild()
    {
        var root = ToUnion(("union.json", Replies("no-union", "union.json")));
        // Puts the last leave 86000 seconds before server time, just under a day of 86400, so the
        // join is refused locally with no request.
        RecordManager.rec.LMMap.time = NetConfigManager.Inst.SimServerTime - 86000;
        root.noUnion.OnClick_Rank();
        TestGame.Wait(0.3f);
        root.rank.GetComponent<UnionRankMainVC>().alloter.GetAvailableItems()[1].GetComponent<UnionRankItemVC>().OnClick_Join();
        Assert.Equal("退出联盟后1天无法加入联盟", TestGame.Message());
        Assert.False(Sent("join"));
    }

    [Fact]
    public void GuildNoticesInAnyReplyShowTheirMessageAndAFailedReplyChangesNothing()
    {
        // Each listed module is answered with a notice code or a failure status instead of its
        // data; the assertions below pair each code with the confirm text it brings and check that
        // nothing from those replies is applied.
        var inUnion = InUnion(Union(("detailed", "{\"code\":\"1480\"}"), ("storeup", "{\"code\":\"1481\",\"record\":{\"id\":0}}"),
            ("bossInfo", "{\"code\":\"1482\"}"), ("build", "{\"_status\":1001}")));
        Assert.Equal("你已经被踢出联盟", Confirm());
        // The detailed reply carried only the code, so no member rows are built.
        Assert.Empty(inUnion.memberList.alloter.GetAvailableItems());
        TestGame.Run("click tab4", "wait 0.3");
        Assert.Equal("你的权限已经改变", Confirm());
        Assert.Empty(inUnion.boss.alloter.GetAvailableItems());

        TestGame.Run("click tab2");
        // The build reply carries a failure status, so gold stays at 500 and the log list stays at
        // its 3 lines.
        inUnion.GetComponentInChildren<UnionBuildVC>().alloter.GetAvailableItems()[0].GetComponent<UnionBuildItemVC>().OnClick_Build();
        TestGame.Wait(0.3f);
        Assert.NotEqual("建设成功", TestGame.Message());
        Assert.Equal(500, RecordManager.rec.gold);
        Assert.Equal(3, RecordManager.Inst.unionLog.Count);

        TestGame.Run("click tab3", "wait 0.3");
        Assert.Equal("你的联盟已经解散", Confirm());
        // The storeup notice also resets the record's guild id to 0.
        Assert.Equal(0, RecordManager.rec.LMMap.id);
    }

    [Fact]
    public void TheMemberListShowsTitlesAndContributionAndTheLeaderRegroupsKicksOrQuits()
    {
        var inUnion = InUnion();
        int fetched = log.FindIndex(l => l.StartsWith("RawData {\"module\":\"base\""));
        // The base request must come before detailed; if detailed is never sent, FindIndex gives
        // -1, the range is empty and the assertion fails.
        Assert.InRange(fetched, 0, log.FindIndex(l => l.StartsWith("RawData {\"module\":\"detailed\"")));
        var rows = inUnion.memberList.alloter.GetAvailableItems().Select(i => i.GetComponent<UnionMemberListItemVC>()).ToList();
        Assert.Equal(new[] { "苏明远 盟主 300/3000", "林婉儿 副盟主 200/2500", "赵铁柱 成员 50/1200" },
            rows.Select(r => r.UnionMember.Name + " " + r.UnionMember.GroupName + " " + r.UnionMember.GxNow + "/" + r.UnionMember.GxTotal));
        Assert.Equal("3年前", rows[2].UnionMember.Time);
        // The first row (the leader) has no change-group button; the others do.
        Assert.Equal(new[] { false, true, true }, rows.Select(r => r.ShowChangeGroup));

        rows[2].OnClick_ChangeGroup();
        var change = inUnion.changeGroup;
        change.OnClick_Group((int)UnionGroup.master);
        // The member's contribution (50 now, 1200 total) is below the 2000 needed, so the change
        // is refused locally with no group request.
        Assert.Equal("贡献达到2000才能成为副盟主", TestGame.Message());
        Assert.False(Sent("group"));
        change.OnClick_Group((int)UnionGroup.elite);
        TestGame.Wait(0.3f);
        Assert.True(Sent("group", "\"user_id\":\"u1003\",\"auth\":3"));
        Assert.False(change.gameObject.activeSelf);
        Assert.Equal("精英", rows[2].UnionMember.GroupName);
        // A successful change sends auth 3, closes the panel and updates both the row and the
        // guild's base data.
        Assert.Equal(3, RecordManager.Inst.unionBaseData.FindUser("u1003").group);

        rows[1].OnClick_Head();
        TestGame.Wait(0.3f);
        // Clicking a head requests that player's details by user_id and fills the other-player
        // panel.
        Assert.True(log.Any(l => l.Contains("{\"user_id\":\"u1002\"}")));
        Assert.Equal("林婉儿", CommonObjects.Inst.otherPlayer.Component.PlayerName);

        rows[2].OnClick_ChangeGroup();
        change.OnClick_Kick();
        Assert.Equal("是否将赵铁柱踢出联盟", Confirm());
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        TestGame.Wait(0.3f);
        Assert.True(Sent("kicked", "u1003"));
        Assert.Equal(2, inUnion.memberList.alloter.GetAvailableItems().Count);
        // After the kick both the row list and the guild's member count fall from 3 to 2.
        Assert.Equal(2, inUnion.Union.MemberNow);

        inUnion.memberList.OnClick_Quit();
        CommonObjects.Inst.confirm.Component.OnClick_No();
        // No on the confirm cancels the quit without a request.
        Assert.False(Sent("exit"));
        inUnion.memberList.OnClick_Quit();
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        TestGame.Wait(0.3f);
        Assert.True(Sent("exit"));
        Assert.Equal("已经退出联盟", TestGame.Message());
        // Two enter requests: the one on entering and another after quitting.
        Assert.Equal(2, log.Count(l => l.StartsWith("RawData {\"module\":\"enter\"")));
    }

    [Fact]
    public void TheLeaderEditsTheGuildDealsWithRequestsHandsOverAndDissolvesWithThePassword()
    {
        var inUnion = InUnion();
        TestGame.Run("click tab1");
        var manage = inUnion.GetComponentInChildren<UnionManageVC>();
        manage.OnClick_Info();
        var info = inUnion.modUnionInfo;
        // The info panel opens with the current notice already in its input.
        Assert.Equal("每晚八点打副本", info.notifyInput.text);
        info.notifyInput.text = "明日攻城";
        info.OnClick_Save();
        manage.OnClick_Info();
        info.nameInput.text = "青云阁";
        info.OnClick_Rename();
        TestGame.Wait(0.3f);
        // Save sends update and Rename sends name; both replies are applied to the shown guild.
        Assert.True(Sent("update", "\"notify\":\"明日攻城\"") && Sent("name", "青云阁"));
        Assert.Equal("明日攻城", inUnion.Union.Notify);
        Assert.Equal("青云阁", inUnion.Union.Name);
        info.nameInput.text = "";
        info.OnClick_Rename();
        // An empty name is refused locally.
        Assert.Equal("联盟名字不能为空", TestGame.Message());

        manage.OnClick_Apply();
        TestGame.Wait(0.3f);
        var apply = inUnion.apply;
        var request = apply.alloter.GetAvailableItems().Single().GetComponent<UnionApplyItemVC>();
        Assert.Equal("周小川 从九品 800", request.Name + " " + request.Level + " " + request.Power);
        request.OnClick_Accept();
        TestGame.Wait(0.3f);
        Assert.True(Sent("dealApply", "\"user_id\":\"u2001\",\"exc_mode\":1"));
        // Accepting sends exc_mode 1 and leaves no pending requests.
        Assert.Equal(0, apply.Number);
        apply.OnClick_RejectAll();
        Assert.Equal("暂时无玩家申请", TestGame.Message());
        // With no requests left, reject-all shows a message and sends nothing.
        Assert.False(Sent("onekey"));
        apply.gameObject.SetActive(false);
        manage.OnClick_Apply();
        TestGame.Wait(0.3f);
        // Hiding and reopening the panel fetches the requests again, so this reject-all has
        // something to reject and sends onekey.
        apply.OnClick_RejectAll();
        TestGame.Run("click apply/randomJoinToggle", "wait 0.3");
        Assert.True(Sent("onekey") && Sent("off", "\"show\":1"));
        Assert.Equal(1, RecordManager.Inst.unionBaseData.mode);
        TestGame.Run("click apply/randomJoinToggle", "wait 0.3");
        Assert.True(Sent("off", "\"show\":0"));
        // The toggle sends show 1 then show 0, each mirrored in the base data's mode.
        Assert.Equal(0, RecordManager.Inst.unionBaseData.mode);

        manage.OnClick_ChangeAdmin();
        TestGame.Wait(0.3f);
        var candidates = inUnion.changeAdmin.alloter.GetAvailableItems().Select(i => i.GetComponent<ChangeAdminItemVC>()).ToList();
        // The handover candidates are the other members, without the leader.
        Assert.Equal(new[] { "林婉儿", "赵铁柱" }, candidates.Select(c => c.UnionMember.Name));
        candidates[0].OnClick_Change();
        var verify = CommonObjects.Inst.union.Component.verifyPW;
        verify.OnClick_Yes();
        // The password is checked for emptiness before anything is sent.
        Assert.Equal("密码不能为空", TestGame.Message());
        verify.input.text = "888";
        // Clearing the log makes the checks below see only this handover's requests, including the
        // enter and detailed fetched again after it succeeds.
        log.Clear();
        verify.OnClick_Yes();
        TestGame.Wait(0.3f);
        Assert.True(Sent("changeAdmin", "\"user_id\":\"u1002\",\"pw\":\"888\""));
        Assert.Equal("转让成功", TestGame.Message());
        Assert.True(Sent("enter") && Sent("detailed"));

        manage.OnClick_Dissolve();
        Assert.Equal("是否解散联盟\n解散联盟将会扣除50%个人贡献", Confirm());
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        verify.input.text = "888";
        verify.OnClick_No();
        manage.OnClick_Dissolve();
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        // Cancelling the password prompt and opening it again empties the input.
        Assert.Equal("", verify.input.text);
        verify.input.text = "888";
        verify.OnClick_Yes();
        TestGame.Wait(0.3f);
        // Exactly one delete request carries the password: the cancelled attempt sent none.
        Assert.Equal(1, log.Count(l => l.StartsWith("RawData {\"module\":\"delete\"") && l.Contains("888")));
        Assert.Equal("联盟已经解散", TestGame.Message());
    }

    [Fact]
    public void ANewLeaderIsToldAndSetsTheGuildPassword()
    {
        var root = ToUnion(("union.json", Replies("new-leader", "union.json")));
        Assert.Equal("你成为了新的盟主", Confirm());
        // The new-leader replies bring a confirm notice on entering and set the record's group to
        // 1.
        Assert.Equal(1, RecordManager.rec.LMMap.group);
        var changePW = root.changePW;
        Assert.True(changePW.gameObject.activeSelf);
        changePW.OnClick_Yes();
        Assert.Equal("密码不能为空", TestGame.Message());
        changePW.input.text = "666";
        // An empty password is refused locally; with one typed in, the pw request is sent and the
        // panel closes on success.
        changePW.OnClick_Yes();
        TestGame.Wait(0.3f);
        Assert.True(Sent("pw", "666"));
        Assert.Equal("密码修改成功", TestGame.Message());
        Assert.False(changePW.gameObject.activeSelf);
    }

    [Fact]
    public void ADonationAddsItsLogLineOrOffersRechargeAndTheStoreChecksLimitsContributionAndLevel()
    {
        var inUnion = InUnion();
        TestGame.Run("click tab2");
        var builds = inUnion.GetComponentInChildren<UnionBuildVC>().alloter.GetAvailableItems().Select(i => i.GetComponent<UnionBuildItemVC>()).ToList();
        Assert.Equal(new[] { "普通建设", "豪华建设" }, builds.Select(b => b.Name));
        builds[1].OnClick_Build();
        // The luxury build costs more gold than the record holds, so it offers recharge instead of
        // sending a request.
        Assert.Equal("元宝不足，是否前往充值", Confirm());
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        TestGame.Wait(0.2f);
        Assert.Equal(GameStateEnum.IAP, GameStateManager.Inst.curGameStateType);
        TestGame.Run("click IAPVC/backButton", "wait 0.5", "click cityButton", "wait 0.5", "click unionButton", "wait 0.5", "click tab2");
        // Going to the recharge screen and back sent no build request.
        Assert.False(Sent("build"));
        builds[0].OnClick_Build();
        TestGame.Wait(0.3f);
        Assert.True(Sent("build", "jz001"));
        Assert.Equal("建设成功", TestGame.Message());
        // Gold goes from 500 to 300 and contribution from 300 to 320, the +20 shown in the new log
        // line.
        Assert.Equal(300, RecordManager.rec.gold);
        Assert.Equal(320, RecordManager.rec.LMMap.gx);
        Assert.Equal("进行了普通建设, 获得联盟经验+20、联盟财富+20、个人贡献+20", inUnion.logBar.entry.LogText);
        Assert.Equal("苏明远", inUnion.logBar.entry.PlayerName);
        Assert.Equal(new[] { true, false }, builds.Select(b => b.IsUsed));
        // After one build the first option is marked used and the other can no longer be built.
        Assert.False(builds[1].Buildable);

        TestGame.Run("click tab3", "wait 0.3");
        var goods = inUnion.GetComponentInChildren<UnionStoreVC>().alloter.GetAvailableItems().Select(i => i.GetComponent<UnionStoreItemVC>()).ToList();
        Assert.Equal(new[] { 2, 0, 1, 1 }, goods.Select(g => g.Times));
        Assert.Equal(new[] { true, true, true, false }, goods.Select(g => g.LevelEnough));
        goods[1].OnClick_Buy();
        Assert.Equal("兑换次数已经用完", TestGame.Message());
        goods[2].OnClick_Buy();
        Assert.Equal("贡献不足，需要1000贡献", TestGame.Message());
        goods[3].OnClick_Buy();
        Assert.Equal("联盟等级不足", TestGame.Message());
        // The checks run in turn: no buys left, contribution under 1000, guild level too low; none
        // of them sends a store request.
        Assert.False(Sent("store"));
        goods[0].OnClick_Buy();
        TestGame.Wait(0.3f);
        Assert.True(Sent("store", "st001"));
        Assert.Equal("购买成功", TestGame.Message());
        Assert.Equal(1, goods[0].Times);
        // The buy spends one of the 2 buys and takes contribution from the 320 left by the build
        // to 200.
        Assert.Equal(200, RecordManager.rec.LMMap.gx);
        Assert.Equal(2, RecordManager.Inst.func_GetPropsNumber_hx("dj004"));
    }

    [Fact]
    public void TheBossListOpensABossShowsItsRankAndAFightThroughTheSharedWidgetReportsTheDamage()
    {
        var inUnion = InUnion();
        TestGame.Run("click tab4", "wait 0.3");
        var boss = inUnion.boss;
        var bosses = boss.alloter.GetAvailableItems().Select(i => i.GetComponent<UnionBossListItemVC>()).ToList();
        // Each boss row shows name, mode and hit points.
        Assert.Equal(new[] { "山贼头目 Fighting 40000", "绿林大盗 Idle 300000" }, bosses.Select(b => b.Name + " " + b.Mode + " " + b.Hp));

        bosses[1].OnClick_OpenBoss();
        Assert.Equal(3000, boss.openBoss.Cost);
        boss.openBoss.OnClick_Gold();
        Assert.Equal("元宝不足，是否前往充值", Confirm());
        // Opening the boss with gold is refused for want of gold and offers recharge without a
        // request.
        Assert.False(Sent("open"));
        boss.openBoss.OnClick_Wealth();
        TestGame.Wait(0.3f);
        Assert.True(Sent("open", "\"bossId\":\"lb002\",\"exc\":\"wealth\""));
        Assert.Equal("开启成功", TestGame.Message());
        // Two bossInfo requests: one on opening the tab and one after the boss opens.
        Assert.Equal(2, log.Count(l => l.StartsWith("RawData {\"module\":\"bossInfo\"")));

        bosses[0].OnClick_ShowReport();
        Assert.Equal("林婉儿", boss.rank.KillerName);
        var ranks = boss.rank.alloter.GetAvailableItems().Select(i => i.GetComponent<RankEntryVC>());
        Assert.Equal(new[] { "苏明远 35000", "林婉儿 25000" }, ranks.Select(r => r.Name + " " + r.Score));
        // The player's own rank is 1, matching the top score in the list.
        Assert.Equal("1", boss.rank.myInfo.Rank);

        bosses[0].OnClick_GoBattle();
        var fight = boss.bossFight.fight;
        Assert.Equal("山贼头目", fight.BossName);
        Assert.Equal(40000, fight.hpSlider.Value);
        // The shared fight widget starts at the boss's 40000 hit points with the first hero.
        Assert.Equal("苏文", fight.Hero.Name);
        fight.OnClick_ChangeHero();
        var cards = CommonObjects.Inst.battleHerolist.Component.alloter.GetAvailableItems().Select(i => i.GetComponent<BattleHeroListCardVC>()).ToList();
        // Only the second hero can be restored.
        Assert.Equal(new[] { false, true }, cards.Select(c => c.Restorable));
        cards[1].OnClick_Restore();
        CommonObjects.Inst.useItemSingle.Component.OnClick_Yes();
        TestGame.Wait(0.3f);
        Assert.True(Sent("restore", "\"hero_id\":\"mk002\""));
        Assert.Equal(0, RecordManager.Inst.func_GetPropsNumber_hx("dj004"));
        // The restore uses the item (none left afterwards) and makes that hero usable again.
        Assert.True(boss.bossFight.checkHeroUsable("mk002"));

        cards[0].OnClick_Fight();
        TestGame.Wait(2);
        Assert.True(Sent("battle", "\"bossId\":\"lb001\",\"hero_id\":\"mk001\""));
        // The fight takes the boss from 40000 to 25000, the 15000 damage shown in the report.
        Assert.Equal(25000, fight.hpSlider.Value);
        var report = boss.bossFight.damageReport;
        Assert.True(report.gameObject.activeSelf);
        Assert.Equal("山贼头目 15000 15", report.BossName + " " + report.Damage + " " + report.Contribution);
        Assert.False(boss.bossFight.killReport.gameObject.activeSelf);
        // Without a kill the damage report shows and the kill report stays hidden; the hero that
        // fought can't fight again.
        Assert.False(boss.bossFight.checkHeroUsable("mk001"));

        boss.OnClick_QuitBattle();
        Assert.False(boss.bossFight.gameObject.activeSelf);
    }

    [Fact]
    public void AKillingBlowShowsTheKillReportWithItsReward()
    {
        // The battle reply's attack equals the boss's 40000 hit points and leaves 0, so the kill
        // path runs with a reward item.
        var inUnion = InUnion(Union(("battle", "{\"code\":\"1200\",\"attack\":40000,\"lave\":0,\"add\":{\"gx\":50,\"props\":{\"dj004\":1}}}")));
        TestGame.Run("click tab4", "wait 0.3");
        inUnion.boss.alloter.GetAvailableItems()[0].GetComponent<UnionBossListItemVC>().OnClick_GoBattle();
        inUnion.boss.bossFight.fight.OnClick_Fight();
        TestGame.Wait(2);
        var kill = inUnion.boss.bossFight.killReport;
        Assert.True(kill.gameObject.activeSelf);
        Assert.Equal(40000, kill.Damage);
        Assert.Equal("万年灵乳", kill.rewardItem.Name);
        Assert.Equal(0, inUnion.boss.bossFight.fight.hpSlider.Value);
        // The slider and the stored current boss both end at 0 hit points.
        Assert.Equal(0, RecordManager.Inst.currentUnionBoss.lave);
    }
}
