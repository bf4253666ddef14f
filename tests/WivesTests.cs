// Wives and visiting: the wives list and its calls, a wife's detail
// (patronize, reward items, skills) and the visit screen (visits, one-key visits, luck, restore,
// building info), each reached from its mode button as a user does.
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WivesTests : LoggedTest
{
    static WifeRootVC ToWives(params (string file, string json)[] replies)
    {
        // Each helper boots fresh and reaches its screen by clicking the buttons, with waits for
        // the state change.
        TestGame.EnterGame(replies);
        TestGame.Run("click wivesButton", "wait 0.2");
        return CommonObjects.Inst.wives.Component;
    }

    static VisitVC ToVisit(params (string file, string json)[] replies)
    {
        TestGame.EnterGame(replies);
        TestGame.Run("click cityButton", "wait 0.2", "click visitButton", "wait 0.2");
        return CommonObjects.Inst.visit.Component;
    }

    /// <summary>The record at a VIP level; the shipped one holds VIP 0 (no charge).</summary>
    static (string, string) Vip(int level)
    {
        // TestGame.Record asserts that the replaced text is present, so a change in the record's
        // format fails here rather than leaving the level unchanged.
        return TestGame.Record(("\"vipLevel\": 0", "\"vipLevel\": " + level));
    }

    static string[] Risen(RewardRiser riser)
    {
        // The texts the riser shows, one per reward line.
        return riser.itemAlloter.GetAvailableItems().Select(i => i.GetComponent<Text>().text).ToArray();
    }

    [Fact]
    public void TheWivesListShowsTheCardsAndARandomCallFlipsACardThenShowsTheResultTheBlessingAndTheChild()
    {
        var root = ToWives();
        Assert.Equal(GameStateEnum.Wives, GameStateManager.Inst.curGameStateType);
        var list = root.wifeList;
        var cards = list.availableAlloter.GetAvailableItems().Select(c => (WifeVM)c.GetComponent<M4u.M4uContextRoot>().Context).ToList();
        var locked = list.unusableAlloter.GetAvailableItems().Select(c => (WifeVM)c.GetComponent<M4u.M4uContextRoot>().Context).ToList();
        Assert.Equal(new[] { "林婉儿" }, cards.Select(w => w.Name));
        Assert.Equal(new[] { "官职达到正九品解锁", "寻访解锁" }, locked.Select(w => w.UnlockDesc));
        Assert.Equal(3, list.Energy);
        // At VIP 0 the one-key call is not offered.
        Assert.False(list.ShowOneKey);

        list.OnClick_RandomCall();
        // 2.5 seconds cover the card flip before the result, blessing and child are checked.
        TestGame.Wait(2.5f);
        Assert.True(root.fanpaizi.gameObject.activeSelf);
        Assert.Equal("林婉儿", root.doLove.Wife.Name);
        Assert.Equal(new[] { "经验 +30" }, Risen(root.doLove.rewardRiser));
        Assert.Equal("月老签", CommonObjects.Inst.miracleNotice.Component.MiracleName);
        Assert.Equal(30, cards[0].Exp);
        Assert.Equal(0, list.Energy);
        // The pattern accepts 09 or 10 minutes, so the few seconds that pass during the test don't
        // break the check.
        Assert.Matches("^00:(09|10):[0-5][0-9]$", list.CountDown);

        root.doLove.OnClick_Close();
        Assert.Equal("c001", root.haveBaby.ChildIDC);
        // Closing the result shows the child and flags it as new on the record.
        Assert.True(RecordManager.Inst.newChild);

        log.Clear();
        list.OnClick_RandomCall();
        Assert.Equal("精力不足", TestGame.Message());
        // With the log cleared, this checks that the refused call sent no request.
        Assert.DoesNotContain(log, l => l.EndsWith("/wife/"));
    }

    [Fact]
    public void EnergyIsRestoredWithAnItemAndTheOneKeyCallShowsItsReport()
    {
        var root = ToWives(Vip(3));
        var list = root.wifeList;
        Assert.True(list.ShowOneKey);
        list.OnClick_RestoreEnergy();
        CommonObjects.Inst.useItemSingle.Component.OnClick_Yes();
        TestGame.Wait(0.1f);
        // The restore uses the only item, so the second attempt is refused for want of it.
        Assert.Equal(0, RecordManager.Inst.func_GetPropsNumber_hx("dj031"));
        list.OnClick_RestoreEnergy();
        Assert.Equal("道具不足", TestGame.Message());

        list.OnClick_OneKey();
        TestGame.Wait(0.1f);
        var rows = root.onekeyReport.alloter.GetAvailableItems().Select(r => r.GetComponent<WifeOneKeyReportItemVC>()).ToList();
        Assert.True(root.onekeyReport.gameObject.activeSelf);
        Assert.Equal(30, rows.Single().ExpNum);
        Assert.Equal(0, rows.Single().MiracleNum);
        // The one-key report has one row, with no blessing, and uses all the energy.
        Assert.Equal(0, list.Energy);
    }

    [Fact]
    public void AnUnluckyCallShowsNoBlessingNoChildAndALuckyOneKeyCallCountsItsBlessings()
    {
        var root = ToWives(("wife.json", @"{
            ""random"": { ""add"": { ""hy001"": { ""exp"": 10 } } },
            ""onekey"": { ""add"": { ""hy001"": { ""exp"": 10, ""LuckReward"": 20 } } } }"), Vip(3));
        root.wifeList.OnClick_RandomCall();
        TestGame.Wait(2.5f);
        Assert.False(CommonObjects.Inst.miracleNotice.Inst.activeSelf);
        root.doLove.OnClick_Close();
        Assert.False(root.haveBaby.gameObject.activeSelf);
        Assert.False(RecordManager.Inst.newChild);

        root.wifeList.OnClick_OneKey();
        TestGame.Wait(0.1f);
        // The one-key report counts the blessings and shows the blessing notice.
        Assert.Equal(2, root.onekeyReport.alloter.GetAvailableItems()[0].GetComponent<WifeOneKeyReportItemVC>().MiracleNum);
        Assert.True(CommonObjects.Inst.miracleNotice.Inst.activeSelf);
    }

    [Fact]
    public void OneKeyIsOfferedFromVip3ForWivesAndFromVip2ForVisits()
    {
        var root = ToWives(Vip(2));
        // VIP 2 is one short for the wives' one-key but enough for visits.
        Assert.False(root.wifeList.ShowOneKey);
        TestGame.Run("click WifeRootVC/backButton", "wait 0.2", "click cityButton", "wait 0.2", "click visitButton", "wait 0.2");
        Assert.Equal(GameStateEnum.Visit, GameStateManager.Inst.curGameStateType);
        Assert.True(CommonObjects.Inst.visit.Component.ShowOneKey);
    }

    [Fact]
    public void EnergyAndVisitsComeBackWhenARefreshPeriodEnds()
    {
        var root = ToWives();
        root.wifeList.OnClick_RandomCall();
        TestGame.Wait(0.1f);
        // Moves the last refresh 599 seconds back so the refresh point is about a second away; the
        // real-time sleep below carries the clock past it, which simulated frames alone do not.
        RecordManager.rec.wifePaternityMap.time = CommonFunctions.GetTimeStamp(true) - 599;
        RecordManager.Inst.func_UpdateRecord_hx();
        Thread.Sleep(2100);
        TestGame.Wait(0.1f);
        // One point of energy comes back.
        Assert.Equal(1, root.wifeList.Energy);

        TestGame.Run("click WifeRootVC/backButton", "wait 0.2", "click cityButton", "wait 0.2", "click visitButton", "wait 0.2");
        Assert.Equal(GameStateEnum.Visit, GameStateManager.Inst.curGameStateType);
        var visit = CommonObjects.Inst.visit.Component;
        visit.OnClick_Visit();
        TestGame.Wait(0.1f);
        Assert.Equal(2, visit.Times);
        RecordManager.rec.visitMap.time = CommonFunctions.GetTimeStamp(true) - 599;
        RecordManager.Inst.func_UpdateRecord_hx();
        Thread.Sleep(2100);
        TestGame.Wait(0.1f);
        // The visit that took times from 3 to 2 is given back by the same kind of refresh.
        Assert.Equal(3, visit.Times);
    }

    [Fact]
    public void AWifesDetailPatronizesHerGivesRewardsAndUpgradesHerSkills()
    {
        var root = ToWives();
        // Calls OnClick_Wife with the first available card, as clicking it would.
        TestGame.Run("call wifeList WifeListVC.OnClick_Wife availableAlloter/itemPrefab_0");
        var detail = root.wifeDetail;
        Assert.True(detail.gameObject.activeSelf);
        Assert.Equal("林婉儿", detail.Wife.Name);
        Assert.True(detail.AwardNotice);
        // Before any experience the skill notice is off while the reward notice is on.
        Assert.False(detail.SkillNotice);

        detail.OnClick_Skill();
        var skills = detail.skillList.alloter.GetAvailableItems().Select(s => s.GetComponent<WifeSkillVC>()).ToList();
        Assert.Equal(new[] { "红袖添香", "举案齐眉" }, skills.Select(s => s.SkillName));
        Assert.Equal("苏文全属性增加1.5%", skills[0].CurrentDesc);
        Assert.Equal("苏文全属性增加3.0%", skills[0].NextDesc);
        Assert.Equal(20, skills[0].UpgradeCost);
        Assert.False(skills[1].Unlocked);
        skills[0].OnClick_Upgrade();
        Assert.Equal("经验不足", TestGame.Message());
        skills[1].OnClick_Upgrade();
        // The first skill lacks experience; the second is locked, which is checked separately.
        Assert.Equal("弟子未解锁", TestGame.Message());

        detail.OnClick_DoLove();
        var pay = CommonObjects.Inst.useItemSingle.Component;
        Assert.Equal(400, pay.UseNumber);
        pay.OnClick_Yes();
        TestGame.Wait(0.3f);
        Assert.Equal(new[] { "亲密度 +2", "经验 +10" }, Risen(root.doLove.rewardRiser));
        // Patronizing costs 400 gold and leaves 100.
        Assert.Equal(100, RecordManager.rec.gold);
        Assert.True(detail.SkillNotice);
        detail.OnClick_DoLove();
        Assert.False(pay.IsEnough);
        pay.OnClick_Yes();
        TestGame.Wait(0.3f);
        Assert.True(pay.gameObject.activeSelf);
        // With too little gold, Yes keeps the dialog open and sends no second request.
        Assert.Single(log, l => l.Contains("\"module\":\"patronize\""));
        pay.OnClick_No();

        skills[0].OnClick_Upgrade();
        TestGame.Wait(0.1f);
        Assert.Equal(2, skills[0].Level);
        // With the experience just gained the upgrade goes through, and its cost goes from 20 to
        // 40.
        Assert.Equal(40, skills[0].UpgradeCost);

        detail.OnClick_Award();
        var item = detail.awardWife.alloter.GetAvailableItems()[0].GetComponent<AwardWifeItemVC>();
        Assert.Equal("玉簪", item.Item.Name);
        item.OnClick_Use();
        TestGame.Wait(0.1f);
        Assert.Equal(new[] { "魅力 +5" }, Risen(item.rewardRiser));
        Assert.Equal(15, RecordManager.rec.wifeMap["hy001"].attraction);
        // The item adds 5 attraction, making 15, and one item is left.
        Assert.Equal(1, item.Item.InventoryNumber);

        detail.OnClick_Close();
        Assert.True(root.wifeList.gameObject.activeSelf);
        Assert.False(detail.gameObject.activeSelf);
    }

    [Fact]
    public void AVisitFindsAResourceAtItsBuildingAndTheLuckIsRaisedWithCopperOrGold()
    {
        var visit = ToVisit();
        Assert.Equal(GameStateEnum.Visit, GameStateManager.Inst.curGameStateType);
        Assert.Equal(3, visit.Times);
        Assert.Equal(5, visit.LuckIconNumber);
        Assert.False(visit.ShowOneKey);

        visit.OnClick_Visit();
        TestGame.Wait(0.8f);
        // At 0.8 seconds the chosen building's tween is playing and the meeting window is not yet
        // shown.
        Assert.True(TestGame.Get<DG.Tweening.DOTweenAnimation>("buildingParent/b003").isPlaying);
        Assert.False(visit.meetingWindow.gameObject.activeSelf);
        TestGame.Wait(1.2f);
        var meeting = visit.meetingWindow;
        Assert.True(meeting.gameObject.activeSelf);
        Assert.Equal("集市", meeting.BuildingName);
        Assert.Equal("掌柜", meeting.RoleName);
        Assert.Equal("铜钱 +500", meeting.RewardDesc);
        Assert.Equal(2, visit.Times);
        // The visit spends one time and adds the 500 copper, making 20500.
        Assert.Equal(20500, RecordManager.rec.copper);

        visit.ShowBuildingInfo("b002");
        Assert.Equal("琴楼", visit.buildingInfo.BuildingName);
        Assert.Equal("苏小小、书生", visit.buildingInfo.RoleNames);

        visit.OnClick_AddLuck();
        visit.OnClick_ManualRelieve_Copper();
        TestGame.Wait(0.1f);
        Assert.Equal("赈灾成功", TestGame.Message());
        Assert.Equal(52, visit.Luck);
        // Copper relief raises luck from 50 to 52.
        Assert.Equal(new[] { "+2" }, Risen(visit.luckRewardRiser));

        Assert.Equal(1, visit.FreeTimes);
        visit.OnClick_ManualRelieve_Gold();
        TestGame.Wait(0.1f);
        Assert.Equal(60, visit.Luck);
        // The free gold relief raises luck to 60 and uses up the free turn.
        Assert.Equal(0, visit.FreeTimes);
        visit.OnClick_ManualRelieve_Gold();
        Assert.Equal("逆天转运", CommonObjects.Inst.useItemSingle.Component.ActionName);
        // With no free turn left, gold relief opens the paying dialog at a cost of 10.
        Assert.Equal(10, CommonObjects.Inst.useItemSingle.Component.UseNumber);

        visit.OnClick_Restore();
        CommonObjects.Inst.useItemSingle.Component.OnClick_Yes();
        TestGame.Wait(0.1f);
        Assert.Equal("恢复成功", TestGame.Message());
        // The restore item brings the times back to 3; the second attempt is refused for want of
        // it.
        Assert.Equal(3, visit.Times);
        visit.OnClick_Restore();
        Assert.Equal("道具不足", TestGame.Message());
    }

    [Fact]
    public void OneKeyVisitsShowTheReportThenEachWifeMetInTurn()
    {
        var visit = ToVisit(Vip(2));
        TestGame.Run("click VisitVC/onekeyToggle");
        visit.OnClick_Visit();
        TestGame.Wait(0.1f);
        // With the toggle on, the visit request carries the one-key extension.
        Assert.Contains("\"extension\":{\"up\":90,\"key\":\"\"}", string.Join("\n", log));
        Assert.Equal("林婉儿 亲密度+1\n铜钱 +800\n粮草 -200", visit.onkeyReport.Report);
        Assert.True(visit.onkeyReport.window.activeSelf);
        // The one-key visit spends all the times and reports every result in one text.
        Assert.Equal(0, visit.Times);

        visit.onkeyReport.OnClick_Close();
        TestGame.Wait(0.1f);
        Assert.True(visit.meetingWindow.gameObject.activeSelf);
        Assert.Equal("林婉儿", visit.meetingWindow.RoleName);
        Assert.Equal("林婉儿朝你客气点头", visit.meetingWindow.RewardDesc);
        TestGame.Wait(2);
        // Closing the report shows each wife met in turn; the meeting window hides itself within 2
        // seconds.
        Assert.False(visit.meetingWindow.gameObject.activeSelf);
    }

    [Fact]
    public void VisitsMeetWivesUnlockThemRefuseReliefAtHighLuckAndIgnoreAFailedReply()
    {
        var visit = ToVisit(("visit.json", @"{
            ""meet"": { ""add"": { ""wife"": { ""hy001"": { ""intimacy"": 3, ""meet"": 1 } } } },
            ""onekey"": { ""_status"": 1008 } }"), Vip(2));
        visit.OnClick_Visit();
        TestGame.Wait(2);
        Assert.Equal("亲密度+3", visit.meetingWindow.RewardDesc);
        // An intimacy reward is shown in green.
        Assert.Equal(new Color(0f, 1f, 0f), visit.meetingWindow.RewardColor);
        Assert.Equal("翰林府", visit.meetingWindow.BuildingName);

        visit.onekeyToggle.isOn = true;
        visit.meetingWindow.OnClick_Close();
        visit.OnClick_Visit();
        TestGame.Wait(0.1f);
        // The failed one-key reply shows no report.
        Assert.False(visit.onkeyReport.window.activeSelf);

        RecordManager.rec.visitMap.luck = 95;
        RecordManager.Inst.func_UpdateRecord_hx();
        visit.OnClick_ManualRelieve_Food();
        // Food relief is refused above luck 90, and gold relief at full luck.
        Assert.Equal("运势大于90，无法赈灾", TestGame.Message());
        RecordManager.rec.visitMap.luck = 100;
        RecordManager.Inst.func_UpdateRecord_hx();
        visit.OnClick_ManualRelieve_Gold();
        Assert.Equal("运势已满", TestGame.Message());

        // A second boot within the test starts a fresh game whose meet reply unlocks a wife.
        var unlock = ToVisit(("visit.json", @"{ ""meet"": { ""unlock_wife"": { ""hy003"": { ""islock"": 1, ""skillMap"": {} } } } }"));
        unlock.OnClick_Visit();
        TestGame.Wait(2);
        Assert.Equal(1, RecordManager.rec.wifeMap["hy003"].islock);
        Assert.Equal("柳如烟", unlock.meetingWindow.RoleName);
        Assert.Equal("又在集市遇见公子", unlock.meetingWindow.RoleSpeak);
    }
}
