// Activities: the home
// activity bar, the ranked activities and their rank rewards, the activity tasks, the hero exchange and
// the daily tasks with their liveness chests, reached from the home screen as a player does.
using System.Linq;
using Xunit;

/// <summary>
/// Each test starts a fresh game through TestGame.EnterGame and can swap in its own reply files. It
/// then drives the activity screens with clicks and waits, and checks their view models and
/// RecordManager.rec.
/// </summary>
public class ActivityTests : LoggedTest
{
    /// <summary>
    /// Each pair names a reply file and the JSON that replaces it. Calling this again re-enters the
    /// game, so views taken from an earlier call may no longer be the live ones; use the bar it
    /// returns.
    /// </summary>
    static ActivityBarVC Bar(params (string file, string json)[] replies)
    {
        TestGame.EnterGame(replies);
        return TestGame.Get<ActivityBarVC>("HomeVC/activityBar");
    }

    static ActivityDetailVC OpenDetail(int card)
    {
        // The activity list must be opened first so its card alloter has items. The card argument
        // is an index into those cards: 0 is the first ranked activity and 1 the second, in the
        // default replies.
        TestGame.Run("click activityButton");
        TestGame.Get<ActivityCardVC>("ActivityVC/alloter/itemPrefab_" + card).OnClick_GoDetail();
        // The short wait lets the detail view fill from the reply before the caller reads it.
        TestGame.Wait(0.2f);
        return CommonObjects.Inst.activity.Component.detail;
    }

    /// <summary>
    /// Builds an activity.json override whose rankinfo reply has an empty ranking list, the
    /// player's own rank, score 10 and the given code. As the tests read it, rank is zero-based: 20
    /// shows as "21" and 0 as "1", while -1 shows as "1000+".
    /// </summary>
    static (string, string) RankInfo(int rank, string code)
    {
        return ("activity.json", "{\"rankinfo\":{\"rank\":[],\"extension\":{\"rank\":" + rank + ",\"score\":10,\"code\":\"" + code + "\"}}}");
    }

    [Fact]
    public void TheActivityBarShowsItsEntriesAndRedDotsAndOpensItsScreens()
    {
        // With the default replies every entry is enabled. The charge-reward dot stays off until
        // the record has a charge day whose reward is unclaimed, as the next test sets up.
        var bar = Bar();
        Assert.True(bar.IsActivityEnable);
        Assert.True(bar.IsActivityTaskEnable);
        Assert.True(bar.IsChargeRewardEnable);
        Assert.True(bar.RankRewardNotice);
        Assert.True(bar.ActivityTaskNotice);
        Assert.False(bar.ChargeRewardNotice);
        Assert.True(bar.ShowExchange1);
        Assert.False(bar.ShowExchange2);

        TestGame.Run("click activityButton");
        Assert.True(CommonObjects.Inst.activity.Inst.activeSelf);
        TestGame.Run("click activityTaskButton");
        Assert.True(CommonObjects.Inst.activityTask.Inst.activeSelf);
        // The exchange entry switches the game state instead of opening a window, and the switch
        // needs the short wait before it can be read.
        TestGame.Run("click exchange1", "wait 0.1");
        Assert.Equal(GameStateEnum.ActivityExchange, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void ThePayEntriesOpenTheWelfareScreenOnTheirTab()
    {
        Bar();
        // All three pay buttons lead to the same welfare state. The test leaves through its back
        // button between clicks so the state is entered fresh each time, and the tab toggle each
        // button selects can be checked.
        TestGame.Run("click firstPayButton", "wait 0.3");
        Assert.Equal(GameStateEnum.Fuli, GameStateManager.Inst.curGameStateType);
        Assert.True(TestGame.Get<UnityEngine.UI.Toggle>("Toggle_FirstPay").isOn);
        TestGame.Run("click FuliVC/backButton", "wait 0.3", "click monthCardButton", "wait 0.3");
        Assert.True(TestGame.Get<UnityEngine.UI.Toggle>("Toggle_MonthCard").isOn);
        TestGame.Run("click FuliVC/backButton", "wait 0.3", "click vipButton", "wait 0.3");
        Assert.True(TestGame.Get<UnityEngine.UI.Toggle>("vipNavButtonAlloter/itemPrefab_0").isOn);
    }

    [Fact]
    public void TheBarsRedDotsFollowTheRecordAndAnEmptyRunLogHidesTheEntries()
    {
        var bar = Bar();
        // rec is the live record the bar reads from. Changing its fields and calling
        // func_UpdateRecord_hx moves the bar's dots without any server reply.
        var rec = RecordManager.rec;
        Assert.True(bar.MonthCardNotice);
        Assert.True(bar.ShowFirstPayBtn);
        Assert.False(bar.ShowFirstPayNotice);
        Assert.False(bar.VipNotice);

        // Six accumulated charge days with no "cz1_6" entry in AcDayGet turn the charge-reward dot
        // on, and adding that key below turns it off again. Setting the month card time and
        // clearing fistPayReward are followed by the month-card dot and the first-pay button going
        // off and the VIP dot coming on.
        rec.chargeMap.AcDaysn = 6;
        rec.chargeMap.ProductMonth.time = 1;
        rec.fuliMap.fistPayReward = 0;
        RecordManager.Inst.func_UpdateRecord_hx();
        Assert.True(bar.ChargeRewardNotice);
        Assert.False(bar.MonthCardNotice);
        Assert.False(bar.ShowFirstPayBtn);
        Assert.True(bar.VipNotice);
        rec.chargeMap.AcDayGet.Add("cz1_6");
        RecordManager.Inst.func_UpdateRecord_hx();
        Assert.False(bar.ChargeRewardNotice);

        // This home.json override has an empty activity list and an empty task list. With it,
        // every activity entry is disabled and the rank-reward dot stays off.
        bar = Bar(("home.json", "{\"\":{\"ACTIVITY\":{\"ENTER\":{\"list\":{},\"taskMap\":{\"id\":\"\",\"list\":[]}}}}}"));
        Assert.False(bar.IsActivityEnable);
        Assert.False(bar.IsActivityTaskEnable);
        Assert.False(bar.IsChargeRewardEnable);
        Assert.False(bar.RankRewardNotice);
    }

    [Fact]
    public void RankedActivitiesShowTheirCardsDetailRankingAndClaimTheRankReward()
    {
        Bar();
        var detail = OpenDetail(0);
        // The cards keep the reply's order. The running card's detail reports TooEarly, and the
        // Delaying card is the one whose reward becomes claimable further down.
        var cards = CommonObjects.Inst.activity.Component.alloter.GetAvailableItems().Select(i => i.GetComponent<ActivityCardVC>()).ToList();
        Assert.Equal(new[] { "关卡冲榜", "势力冲榜" }, cards.Select(c => c.ActivityName));
        Assert.Equal(new[] { ActivityStatus.Running, ActivityStatus.Delaying }, cards.Select(c => c.Status));
        Assert.Equal("关卡冲榜", detail.ActivityName);
        Assert.Equal(ActivityRankRewardStatus.TooEarly, detail.RewardStatus);
        Assert.Equal("2", detail.MyRank);
        // Each tier card has its own rank text and its own reward alloter; the first tier lists
        // two reward items.
        var tiers = detail.alloter.GetAvailableItems().Select(i => i.GetComponent<ActivityDetailRewardCardVC>()).ToList();
        Assert.Equal(new[] { "第1名", "第2-10名" }, tiers.Select(t => t.RankText));
        Assert.Equal(2, tiers[0].alloter.GetAvailableItems().Count);

        // The ranking panel belongs to the same activity screen component, and its myInfo shows
        // the same rank, "2", that the detail showed.
        detail.OnClick_Ranking();
        var ranking = CommonObjects.Inst.activity.Component.ranking;
        Assert.True(ranking.gameObject.activeSelf);
        Assert.Equal("关卡", ranking.ScoreValueName);
        Assert.Equal("王子墨", ranking.alloter.GetAvailableItems()[0].GetComponent<RankEntryVC>().Name);
        Assert.Equal("2", ranking.myInfo.Rank);

        detail = OpenDetail(1);
        Assert.Equal(ActivityRankRewardStatus.Enable, detail.RewardStatus);
        // Clearing the log before the claim means the assertion can only match the request sent by
        // this click.
        log.Clear();
        detail.OnClick_GetReward();
        TestGame.Wait(0.2f);
        // The claim is sent as module rankreward and names the second activity's id.
        Assert.Contains(log, l => l.Contains("\"module\":\"rankreward\"") && l.Contains("\"activityId\":\"hd002\""));
        var got = CommonObjects.Inst.activity.Component.getReward;
        Assert.True(got.gameObject.activeSelf);
        Assert.Equal("2", got.MyRank);
        // Gold reads 700 here, while the failed task claim further down leaves it at 500, so this
        // reward is seen as 200 gold.
        Assert.Equal(700, RecordManager.rec.gold);
    }

    [Fact]
    public void TheRankRewardIsRefusedBelowTheLimitAndShownClaimedOnceTaken()
    {
        // Each Bar call re-enters with a new rankinfo reply, so the three cases do not affect each
        // other. Card 1 is used because it is the one whose reward can be claimed.
        Bar(RankInfo(20, "1000"));
        var detail = OpenDetail(1);
        Assert.Equal(ActivityRankRewardStatus.RankTooLow, detail.RewardStatus);
        Assert.Equal("21", detail.MyRank);

        Bar(RankInfo(-1, "1000"));
        detail = OpenDetail(1);
        Assert.Equal(ActivityRankRewardStatus.RankTooLow, detail.RewardStatus);
        Assert.Equal("1000+", detail.MyRank);

        // Code "1001" marks the reward as already taken even at the top rank. Code "1000" with
        // rank 20 or -1 is refused as a rank too low.
        Bar(RankInfo(0, "1001"));
        detail = OpenDetail(1);
        Assert.Equal(ActivityRankRewardStatus.RewardReceived, detail.RewardStatus);
        Assert.Equal("1", detail.MyRank);
    }

    [Fact]
    public void ActivityTasksListTheRunningGroupsAndClaimAStepWithItsRiser()
    {
        var bar = Bar();
        TestGame.Run("click activityTaskButton");
        // The wait lets the task group list fill before it is read.
        TestGame.Wait(0.1f);
        var tasks = CommonObjects.Inst.activityTask.Component;
        var groups = tasks.alloter.GetAvailableItems().Select(i => i.GetComponent<ActivityTaskItemVC>()).ToList();
        Assert.Equal(new[] { "累积政绩", "累积经营次数" }, groups.Select(g => g.Name));
        // Only the first group has a claimable step, and that is the dot the bar's task notice
        // reflects.
        Assert.Equal(new[] { true, false }, groups.Select(g => g.RewardNotice));

        groups[0].OnClick_GoDetail();
        var steps = tasks.detail.alloter.GetAvailableItems().Select(i => i.GetComponent<ActivityTaskDetailItemVC>()).ToList();
        // Step 0 has progress 5 against target 3, so it is complete. Step 1 needs 10 and is still
        // in progress.
        Assert.Equal(new[] { TaskStatus.Complete, TaskStatus.InProgress }, steps.Select(s => s.Status));
        Assert.Equal(new long[] { 3, 10 }, steps.Select(s => s.Target));
        Assert.Equal(5, steps[0].Progress);

        // A successful claim marks the step received and stores step index 1 under group "1" in
        // activityMap.task. It also raises gold from 500 to 550 and turns off both the group's dot
        // and the bar's. No other group had a claimable step to keep them lit.
        steps[0].OnClick_GetReward();
        TestGame.Wait(0.2f);
        Assert.Equal(TaskStatus.RewardReceived, steps[0].Status);
        Assert.Equal("领取成功", TestGame.Message());
        Assert.NotEmpty(steps[0].rewardRiser.itemAlloter.GetAvailableItems());
        Assert.Equal(new[] { 1 }, RecordManager.rec.activityMap.task["1"]);
        Assert.Equal(550, RecordManager.rec.gold);
        Assert.False(groups[0].RewardNotice);
        Assert.False(bar.ActivityTaskNotice);
    }

    [Fact]
    public void AFailedClaimLeavesTheStepAndTheRecordAsTheyWere()
    {
        // The taskreward reply fails with status 1010. The message shows that code, and the
        // assertions below check that the step, the task record and the gold are unchanged.
        Bar(("activity.json", "{\"taskreward\":{\"_status\":1010}}"));
        TestGame.Run("click activityTaskButton");
        CommonObjects.Inst.activityTask.Component.alloter.GetAvailableItems()[0].GetComponent<ActivityTaskItemVC>().OnClick_GoDetail();
        var step = CommonObjects.Inst.activityTask.Component.detail.alloter.GetAvailableItems()[0].GetComponent<ActivityTaskDetailItemVC>();
        step.OnClick_GetReward();
        TestGame.Wait(0.2f);
        Assert.Equal(TaskStatus.Complete, step.Status);
        Assert.Equal("未知错误(1010)", TestGame.Message());
        Assert.Empty(RecordManager.rec.activityMap.task);
        Assert.Equal(500, RecordManager.rec.gold);
    }

    [Fact]
    public void TheHeroExchangeListsTheHaloHeroesAndExchangesOneForItems()
    {
        Bar();
        TestGame.Run("click exchange1", "wait 0.1");
        var exchange = CommonObjects.Inst.activityExchange.Component;
        Assert.Equal("纳贤", exchange.Title);
        var card = exchange.alloter.GetAvailableItems()[0].GetComponent<ActivityExchangeItemVC>();
        Assert.Equal("柳三变", card.Hero.Name);
        // The first hero can be exchanged and is not yet owned; its book list previews the books
        // it brings.
        Assert.True(card.CanExchange);
        Assert.False(card.AlreadyHave);
        Assert.Equal("六韬", card.bookAlloter.GetAvailableItems()[0].GetComponent<ExchangeHeroBookVC>().Name);

        // The exchange goes through the shared single-item dialog, whose IsEnough says whether the
        // record holds the items it needs.
        card.OnClick_Exchange();
        var use = CommonObjects.Inst.useItemSingle.Component;
        Assert.True(use.IsEnough);
        log.Clear();
        use.OnClick_Yes();
        TestGame.Wait(0.2f);
        // The request sends the exchange key hh001 and activity hd001, while the record gains hero
        // mk003; the exchange key and the hero id are different values. The new-hero screen then
        // opens for mk003 and lists its books.
        Assert.Contains(log, l => l.Contains("\"module\":\"unlockHero\"") && l.Contains("\"key\":\"hh001\"") && l.Contains("\"activityId\":\"hd001\""));
        Assert.Equal("兑换成功", TestGame.Message());
        Assert.True(RecordManager.rec.heroMap.ContainsKey("mk003"));
        Assert.True(card.AlreadyHave);
        Assert.False(card.CanExchange);
        Assert.Equal("mk003", CommonObjects.Inst.unlockNewHero.Component.HeroId);
        Assert.Equal("六韬", ((BookVM)CommonObjects.Inst.unlockNewHero.Component.unlockHero.bookCardAlloter.GetAvailableItems()[0].GetComponent<M4u.M4uContextRoot>().Context).Name);

        // After one exchange the same dialog reports not enough, so the items are used up.
        card.OnClick_Exchange();
        Assert.False(use.IsEnough);
    }

    [Fact]
    public void DailyTasksAreSortedClaimedAndLeadToTheirScreenOrItsUnlockCondition()
    {
        Bar();
        TestGame.Run("click dailyTaskButton");
        var daily = CommonObjects.Inst.dailyTaskVC.Component;
        var rows = daily.taskAlloter.GetAvailableItems().Select(i => i.GetComponent<DailyTaskListItemVC>()).ToList();
        // Before any claim, the complete task is listed ahead of the one in progress.
        Assert.Equal(new[] { "经营1次", "联盟建设3次" }, rows.Select(r => r.TaskName));
        Assert.Equal(new[] { TaskStatus.Complete, TaskStatus.InProgress }, rows.Select(r => r.Status));

        log.Clear();
        // A daily task claim goes out as type 2 with the task key; chest claims further down use
        // type 4.
        rows[0].OnClick_GetReward();
        TestGame.Wait(0.2f);
        Assert.Contains(log, l => l.Contains("\"type\":2") && l.Contains("\"key\":\"d1\""));
        Assert.Equal(TaskStatus.RewardReceived, rows[0].Status);
        Assert.NotEmpty(rows[0].rewardRiser.itemAlloter.GetAvailableItems());

        // Turning the screen off and on rebuilds the list, and the rebuild re-sorts it so the
        // received task now comes after the one in progress.
        daily.gameObject.SetActive(false);
        daily.gameObject.SetActive(true);
        rows = daily.taskAlloter.GetAvailableItems().Select(i => i.GetComponent<DailyTaskListItemVC>()).ToList();
        Assert.Equal(new[] { "联盟建设3次", "经营1次" }, rows.Select(r => r.TaskName));

        // The in-progress task's screen is still locked, so it shows only the unlock condition and
        // the state stays Home. The received task's target opens the Manage state.
        rows[0].OnClick_ToState();
        Assert.Equal("解锁条件：官职达到6级", TestGame.Message());
        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);
        rows[1].OnClick_ToState();
        TestGame.Wait(0.1f);
        Assert.Equal(GameStateEnum.Manage, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void TheLivenessBarShowsThePointsAndItsChestsArePreviewedAndClaimed()
    {
        Bar();
        TestGame.Run("click dailyTaskButton");
        var liveness = CommonObjects.Inst.dailyTaskVC.Component.liveness;
        Assert.Equal(30, liveness.Liveness);
        Assert.Equal(0.625f, liveness.SliderRatio, 3);
        var chests = liveness.alloter.GetAvailableItems().Select(i => i.GetComponent<DailyLivenessRewardButtonVC>()).ToList();
        // With 30 points the first chest, whose preview below shows a threshold of 20, is complete
        // and the second is not.
        Assert.Equal(new[] { TaskStatus.Complete, TaskStatus.InProgress }, chests.Select(c => c.Status));

        // The preview shows a chest's threshold and its two reward items without claiming
        // anything.
        chests[0].OnClick_Preview();
        Assert.True(liveness.preview.gameObject.activeSelf);
        Assert.Equal(20, liveness.preview.Liveness);
        Assert.Equal(2, liveness.preview.alloter.GetAvailableItems().Count);

        log.Clear();
        // Claiming the first chest leaves the second still in progress.
        chests[0].OnClick_GetReward();
        TestGame.Wait(0.2f);
        Assert.Contains(log, l => l.Contains("\"type\":4") && l.Contains("\"key\":\"l1\""));
        Assert.Equal(TaskStatus.RewardReceived, chests[0].Status);
        Assert.Equal(TaskStatus.InProgress, chests[1].Status);
        Assert.Equal("领取成功", TestGame.Message());

        // Points past the last chest fill the bar.
        RecordManager.rec.taskMap.DayCountMap.point = 100;
        // Reopening the daily screen makes the reused liveness panel read the changed point count,
        // so the same liveness reference is checked again.
        TestGame.Run("click DailyTaskVC/closeButton", "click dailyTaskButton");
        Assert.Equal(1f, liveness.SliderRatio);
    }
}
