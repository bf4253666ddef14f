// Plot events: the plot screen opened
// from the city's plot button, the world boss through the shared boss-fight widget with its log and
// reports, the Mongolian army's waves and loot log, and the plot store, with the branches they rest on.
using System.IO;
using System.Linq;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using Xunit;

public class PlotTests : LoggedTest
{
    /// <summary>From the start to the plot screen, through the city's plot button.</summary>
    static PlotVC ToPlot(params (string file, string json)[] replies)
    {
        // Enters with the given replies laid over the defaults, then clicks the city's button and
        // its plot button, waiting 0.5 seconds after each. It returns the plot view.
        TestGame.EnterGame(replies);
        TestGame.Run("click cityButton", "wait 0.5", "click plotButton", "wait 0.5");
        return CommonObjects.Inst.plot.Component;
    }

    /// <summary>The plot replies of the server stand-in (the world boss on), changed.</summary>
    static (string, string) Plot(System.Action<JObject> change)
    {
        // Parses the default plot replies, lets the test edit them and serialises them back. Keys
        // such as "Boss/battle" are looked up as plain property names, because the JObject string
        // indexer reads one property, not a path.
        var replies = JObject.Parse(File.ReadAllText(Path.Combine(GameServer.DefaultRepliesDir(), "plot.json")));
        change(replies);
        return ("plot.json", replies.ToString());
    }

    /// <summary>The plot replies of the Mongolian army's event (stubs/server/wave-boss).</summary>
    static (string, string) WaveBoss()
    {
        // Reads the plot replies from the "wave-boss" folder beside the default replies folder.
        // This set turns on the army part instead of the boss.
        return ("plot.json", File.ReadAllText(Path.Combine(GameServer.DefaultRepliesDir(), "..", "wave-boss", "plot.json")));
    }

    static T[] Items<T>(UIItemAlloter alloter) where T : UnityEngine.Component
    {
        // Returns the component T of each active item, in alloter order.
        return alloter.GetAvailableItems().Select(i => i.GetComponent<T>()).ToArray();
    }

    [Fact]
    public void ThePlotButtonOpensThePartOfTheEventThatIsOnWithItsLog()
    {
        TestGame.EnterGame();
        TestGame.Run("click cityButton", "wait 0.5");
        // The city enables its plot button. Entering sends the enter request, and the default
        // replies show the boss part with a two-row log.
        Assert.True(TestGame.Get<CityVC>("CityVC").PlotEnable);
        TestGame.Run("click plotButton", "wait 0.5");
        Assert.Equal(GameStateEnum.Plot, GameStateManager.Inst.curGameStateType);
        var plot = CommonObjects.Inst.plot.Component;
        Assert.Contains(log, l => l.StartsWith("RawData {\"module\":\"enter\""));
        Assert.True(plot.gourdin.gameObject.activeSelf);
        Assert.False(plot.monglia.gameObject.activeSelf);
        var rows = Items<GourdinLogItemVC>(plot.gourdin.logWindow.alloter);
        Assert.Equal(new[] { "王子墨", "张若虚" }, rows.Select(r => r.PlayerName));
        Assert.Equal("天下首富", rows[0].KingName);

        // Re-entering with the wave replies switches to the army part and sends its MGJ log
        // request.
        plot = ToPlot(WaveBoss());
        Assert.False(plot.gourdin.gameObject.activeSelf);
        Assert.True(plot.monglia.gameObject.activeSelf);
        Assert.Contains(log, l => l.Contains("\"module\":\"MGJ\",\"exc\":\"log\""));
        TestGame.Run("click PlotVC/backButton", "wait 0.2");
        Assert.Equal(GameStateEnum.City, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void WithNoEventOrAFailedEnterNoPartShows()
    {
        // An enter record with hp 0 and empty maps gives the Idle status, so neither part shows.
        var idle = ToPlot(("plot.json", "{\"enter\":{\"record\":{\"PlotMap\":{\"hp\":0,\"store\":{},\"bossOut\":{}}}}}"));
        Assert.Equal(PlotVC.PlotStatus.Idle, idle.UpdateStatus());
        Assert.False(idle.gourdin.gameObject.activeSelf || idle.monglia.gameObject.activeSelf);

        // An enter reply with _status 1001 also shows neither part.
        var failed = ToPlot(("plot.json", "{\"enter\":{\"_status\":1001}}"));
        Assert.False(failed.gourdin.gameObject.activeSelf || failed.monglia.gameObject.activeSelf);
    }

    [Fact]
    public void TheWorldBossFallsToARestoredHeroThenShowsTheDamageTheLogTheDeadReportAndTheRankReward()
    {
        var gourdin = ToPlot().gourdin;
        Assert.Equal("咕叮", gourdin.fight.BossName);
        // The hp text shows two decimals, and the fight starts with the default hero.
        Assert.Equal("3.00%", gourdin.fight.hpSlider.text.text);
        Assert.Equal("苏文", gourdin.fight.Hero.Name);

        // In the hero list the second card is not usable. Restoring it through the single-item
        // dialog sends a restore request for mk002 and uses up the only dj004, leaving 0, after
        // which the card is usable.
        gourdin.fight.OnClick_ChangeHero();
        var list = CommonObjects.Inst.battleHerolist.Component;
        var cards = Items<BattleHeroListCardVC>(list.alloter);
        Assert.Equal(new[] { true, false }, cards.Select(c => c.Usable));
        cards[1].OnClick_Restore();
        CommonObjects.Inst.useItemSingle.Component.OnClick_Yes();
        TestGame.Wait(0.3f);
        Assert.Contains(log, l => l.Contains("\"exc\":\"restore\"") && l.Contains("mk002"));
        Assert.Equal(0, RecordManager.Inst.func_GetPropsNumber_hx("dj004"));
        cards = Items<BattleHeroListCardVC>(list.alloter);
        Assert.True(cards[1].Usable);

        // The fight with the restored hero waits 2 seconds for the battle. The damage of 30000
        // also counts as score and adds 100 points, and the boss dies. The fight view hides, the
        // report window shows, and bossOut records mk002 once. The log grows to three rows.
        cards[1].OnClick_Fight();
        TestGame.Wait(2);
        Assert.Contains(log, l => l.Contains("\"exc\":\"battle\"") && l.Contains("mk002"));
        Assert.Equal(30000, gourdin.Damage);
        Assert.Equal(30000, gourdin.AddScore);
        Assert.Equal(100, gourdin.AddIntegral);
        Assert.False(gourdin.fight.gameObject.activeSelf);
        Assert.True(gourdin.reportWindow.activeSelf);
        Assert.Equal(1, RecordManager.rec.PlotMap.bossOut["mk002"]);
        var rows = Items<GourdinLogItemVC>(gourdin.logWindow.alloter);
        Assert.Equal(new[] { "王子墨", "苏明远", "张若虚" }, rows.Select(r => r.PlayerName));
        Assert.Equal(new[] { 1, 2, 3 }, rows.Select(r => r.Id));

        // The damage report asks for the enter log and opens the dead report. It shows the killer
        // and 36 players, rank 2, and one reward item.
        gourdin.OnClick_DamageReport();
        TestGame.Wait(0.3f);
        Assert.Contains(log, l => l.Contains("\"module\":\"enter\",\"exc\":\"log\""));
        Assert.True(gourdin.deadReportWindow.gameObject.activeSelf);
        Assert.Equal("苏明远", gourdin.deadReportWindow.Killer);
        Assert.Equal(36, gourdin.deadReportWindow.PlayerNumber);
        var rank = TestGame.Get<GourdinRankReportVC>("deadReportWindow/rankReport");
        Assert.Equal(2, rank.Rank);
        Assert.Equal("咕叮", rank.EventName);
        Assert.Equal(30000, rank.AddScore);
        Assert.Equal("政绩", Items<ItemVC>(rank.rewardAlloter).Single().Item.Name);
    }

    [Fact]
    public void ABossThatSurvivesStaysInTheFightAndADeadBossOpensOnItsReportsEachTime()
    {
        // The battle reply's code becomes 1201 and the boss hp 12000, so the boss survives. The
        // 18000 damage matches the 30000 starting hp less those 12000. The fight view stays and
        // the hp bar reads 12000.
        var gourdin = ToPlot(Plot(j =>
        {
            j["Boss/battle"]["code"] = "1201";
            j["Boss/battle"]["record"]["worldboss"]["hp"] = 12000;
        })).gourdin;
        gourdin.fight.OnClick_Fight();
        TestGame.Wait(2);
        Assert.Equal(18000, gourdin.Damage);
        Assert.True(gourdin.fight.gameObject.activeSelf);
        Assert.Equal(12000, gourdin.fight.hpSlider.Value);
        // The log is cleared; while the boss lives, the damage report sends no log request and
        // opens no window.
        log.Clear();
        gourdin.OnClick_DamageReport();
        Assert.DoesNotContain(log, l => l.Contains("\"exc\":\"log\""));
        Assert.False(gourdin.deadReportWindow.gameObject.activeSelf);

        // Merging the enter/log reply into enter makes the first reply already carry the log data.
        // The boss opens dead, on its report window. Leaving and re-entering must not log an
        // exception, and the rank reward is read again with count 200.
        gourdin = ToPlot(Plot(j => ((JObject)j["enter"]).Merge(j["enter/log"]))).gourdin;
        Assert.False(gourdin.fight.gameObject.activeSelf);
        Assert.True(gourdin.deadReportWindow.gameObject.activeSelf);
        TestGame.Run("click PlotVC/backButton", "wait 0.2", "click plotButton", "wait 0.5");
        Assert.DoesNotContain(log, l => l.Contains("Exception"));
        var rank = TestGame.Get<GourdinRankReportVC>("rankReport");
        Assert.Equal(2, rank.Rank);
        Assert.Equal(200, Items<ItemVC>(rank.rewardAlloter).Single().NeedNumber);
    }

    [Fact]
    public void AWaveFightMovesToTheNextWaveAndItsLogNamesTheWaveTheItemAndTheKing()
    {
        var monglia = ToPlot(WaveBoss()).monglia;
        // The first wave starts full at 50000 of 50000.
        Assert.Equal("蒙古先锋", monglia.WaveName);
        Assert.Equal(50000, monglia.HP);
        Assert.Equal(50000, monglia.MaxHP);

        // A wave fight sends the MGJ battle request and moves to the next wave, at 80000 max hp.
        // Copper rises by 1000 to 21000, and plot points go 300 + 50 = 350.
        monglia.OnClick_Fight();
        TestGame.Wait(0.3f);
        Assert.Contains(log, l => l.Contains("\"module\":\"MGJ\",\"exc\":\"battle\""));
        Assert.Equal("蒙古铁骑", monglia.WaveName);
        Assert.Equal(80000, monglia.MaxHP);
        Assert.Equal(1000, monglia.AddCopper);
        Assert.Equal(50, monglia.AddIntegral);
        Assert.Equal(21000, RecordManager.rec.copper);
        Assert.Equal(350, RecordManager.rec.PlotMap.integral);
        // The loot log names each player and item. The third row names the first wave, the first
        // row the king, and the row id is 3.
        var rows = Items<MongoliaLogItemVC>(monglia.logWindow.alloter);
        Assert.Equal(new[] { "王子墨", "张若虚", "苏明远" }, rows.Select(r => r.PlayerName));
        Assert.Equal(new[] { "光环令", "万年灵乳", "擢升令" }, rows.Select(r => r.ItemName));
        Assert.Equal("蒙古先锋", rows[2].BossName);
        Assert.Equal("天下首富", rows[0].KingName);
        Assert.Equal(3, rows[2].Id);
    }

    [Fact]
    public void TheStoreBuysWithPlotPointsRaisesThePriceAndRefusesWithoutTimesOrPoints()
    {
        var plot = ToPlot();
        plot.OnClick_Store();
        var store = plot.store;
        // The store starts with 300 points. Prices and remaining times are read in slot order.
        Assert.Equal(300, store.Integral);
        var items = Items<PlotStoreItemVC>(store.alloter);
        Assert.Equal(new[] { 100, 86, 500 }, items.Select(i => i.Cost));
        Assert.Equal(new[] { 3, 0, 3 }, items.Select(i => i.Times));

        // The log is cleared so only this part's requests count. A slot with 0 times left and a
        // slot costing 500 of 300 points are both refused with messages, and no store request is
        // sent.
        log.Clear();
        items[1].OnClick_Buy();
        Assert.Equal("兑换次数已经用完", TestGame.Message());
        items[2].OnClick_Buy();
        Assert.Equal("积分不足", TestGame.Message());
        Assert.DoesNotContain(log, l => l.Contains("\"module\":\"store\""));

        // Buying the first slot sends dj004. Its price rises from 100 to 120 and its times drop
        // from 3 to 2. Points go 300 − 100 = 200, and dj004 goes 1 → 2. Close hides the store.
        items[0].OnClick_Buy();
        TestGame.Wait(0.3f);
        Assert.Contains(log, l => l.Contains("\"module\":\"store\"") && l.Contains("\"props_id\":\"dj004\""));
        Assert.Equal("购买成功", TestGame.Message());
        Assert.Equal(120, items[0].Cost);
        Assert.Equal(2, items[0].Times);
        Assert.Equal(200, store.Integral);
        Assert.Equal(2, RecordManager.Inst.func_GetPropsNumber_hx("dj004"));
        store.OnClick_Close();
        Assert.False(store.gameObject.activeSelf);
    }
}
