// Manage, affairs, college and jail: each mode opened from
// its button on the home or city screen, its requests answered by the server stand-in, and the rules,
// refusals and failures they rest on. Time passing is the server time moving on (serverTimeOffset).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Exercises the manage, affairs, college and jail modes by opening each from its button, then
/// checking the record, view properties and messages after the server replies. Open enters the game
/// with optional reply overrides, passes through the city for public places, and returns the view
/// found by its type name. PassServerTime moves serverTimeOffset forward so that countdowns and
/// refills tick without real waiting. Tests also edit RecordManager.rec directly and call
/// func_UpdateRecord_hx or a view refresh so the screen redraws from the changed record. A refused
/// action is proved client-side by the inherited log showing no matching request.
/// </summary>
public class ManageTests : LoggedTest
{
    /// <summary>From the start, through the home (and the city for a public place) to a mode's screen.</summary>
    static T Open<T>(string button, bool inCity = false, params (string, string)[] replies) where T : Component
    {
        TestGame.EnterGame(replies);
        if (inCity)
        {
            TestGame.Run("click cityButton", "wait 0.2");
        }
        TestGame.Run("click " + button, "wait 0.3");
        // The view is looked up by its class name, so each mode's screen object must carry that
        // same name.
        return TestGame.Get<T>(typeof(T).Name);
    }

    static string[] Risen(RewardRiser riser)
    {
        // Only available items are read, in allotment order, so a riser showing nothing yields an
        // empty array.
        return riser.itemAlloter.GetAvailableItems().Select(i => i.GetComponent<Text>().text).ToArray();
    }

    static void PassServerTime(long seconds)
    {
        // The short wait gives views an update to recompute countdowns and refills from the
        // shifted server time.
        NetConfigManager.Inst.serverTimeOffset += seconds;
        TestGame.Wait(0.1f);
    }

    [Fact]
    public void ManageCollectsEachProduceThenAllRefillsOverTimeAndRestoresWithAnItem()
    {
        var manage = Open<ManageVC>("manageButton");
        Assert.Equal(GameStateEnum.Manage, GameStateManager.Inst.curGameStateType);
        Assert.Equal("正七品", manage.UnlockCondition);

        // 1.7 seconds covers the collect animation. Starting copper of 20000 plus the 1000 shown
        // on the riser gives 21000, and business is left with 2 times.
        TestGame.Run("click bussinessButton", "wait 1.7");
        Assert.Equal(21000, RecordManager.rec.copper);
        Assert.Equal(2, manage.Business.Times);
        Assert.Equal(new[] { "+1000" }, Risen(manage.copperRiser));

        TestGame.Run("click agricultureButton", "wait 0.1");
        // Collecting agriculture here also raises a bonus notice named 财神签.
        Assert.Equal("财神签", CommonObjects.Inst.miracleNotice.Component.MiracleName);

        // One-key collects every produce still holding times, leaving all three at zero with a
        // ten-minute countdown. Soldiers are then disabled.
        manage.OnClick_OneKey();
        TestGame.Wait(0.1f);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { manage.Business, manage.Agriculture, manage.Soldiers }.Select(p => p.Times));
        Assert.Equal("00:10:00", manage.Business.CountDown);
        Assert.False(manage.SoldierEnable);

        // After 60 s the countdown reads nine minutes. The next 540 s complete the ten minutes and
        // restore one time, both in the view and in the record.
        PassServerTime(60);
        Assert.Equal("00:09:00", manage.Soldiers.CountDown);
        PassServerTime(540);
        Assert.Equal(1, manage.Soldiers.Times);
        Assert.Equal(1, RecordManager.rec.produceMap.soldiers.times);
        // 6000 s would be ten more refills, but soldiers stop at 3 times.
        PassServerTime(6000);
        Assert.Equal(3, manage.Soldiers.Times);

        // With business forced to zero times in the record, clicking it offers the restore item
        // instead of collecting.
        RecordManager.rec.produceMap.business.times = 0;
        RecordManager.Inst.func_UpdateRecord_hx();
        TestGame.Run("click bussinessButton");
        var use = CommonObjects.Inst.useItemMultiple.Component;
        Assert.Equal("体力丹", use.Item.Name);
        Assert.Equal(3, use.MaxNumber);
        use.OnClick_Yes();
        TestGame.Wait(0.1f);
        Assert.Equal(1, manage.Business.Times);
        Assert.Equal(4, RecordManager.Inst.func_GetPropsNumber_hx("dj001"));
    }

    [Fact]
    public void ManageRefusesRecruitingWithoutFoodAndWithNoTimesOrRestoreItemsLeft()
    {
        var manage = Open<ManageVC>("manageButton");
        // Food of 100 is too little to recruit. The soldiers button is disabled, and a click only
        // shows the shortage message.
        RecordManager.rec.food = 100;
        RecordManager.Inst.func_UpdateRecord_hx();
        Assert.False(manage.SoldierEnable);
        log.Clear();
        TestGame.Run("click soldiersButton", "wait 0.1");
        Assert.Equal("粮草不足", TestGame.Message());
        // Finding no /excproduce/ request in the log shows the refusal never reached the server.
        Assert.DoesNotContain(log, l => l.EndsWith("/excproduce/"));

        var produce = RecordManager.rec.produceMap;
        // With all times at zero and no dj001 left, one-key reports that times are used up, and a
        // single produce reports the missing restore item.
        produce.business.times = produce.agriculture.times = produce.soldiers.times = 0;
        RecordManager.rec.propsMap["dj001"] = 0;
        RecordManager.Inst.func_UpdateRecord_hx();
        manage.OnClick_OneKey();
        Assert.Equal("次数已经用完", TestGame.Message());
        TestGame.Run("click agricultureButton");
        Assert.Equal("你没有体力丹", TestGame.Message());
    }

    [Fact]
    public void AffairsAnswerTheEventShowItsRewardMoveToTheNextAndRestoreTimesWithAnItem()
    {
        var master = Open<MasterVC>("affairButton");
        Assert.Equal("城中米价飞涨，百姓怨声载道。", master.StoryText);
        Assert.Equal("开仓平价", master.Option1);
        Assert.Equal("铜钱", master.Award1);
        Assert.Equal("政绩", master.Award2);
        Assert.Equal(1, master.Times);

        // Option 1 pays 2000 copper, so 20000 becomes 22000 and the riser shows +2000.
        master.OnClick_Exc1();
        TestGame.Wait(0.2f);
        Assert.Equal(22000, RecordManager.rec.copper);
        Assert.Equal(new[] { "+2000" }, Risen(master.rewardRiser));
        // The longer wait lets the next event replace the answered one. Times fall from 1 to 0 and
        // the ten-minute refill countdown starts.
        TestGame.Wait(0.5f);
        Assert.Equal("书院山长前来拜见，请求修缮藏书楼。", master.StoryText);
        Assert.Equal("书卷", master.Award1);
        Assert.Equal(0, master.Times);
        // The three accepted strings allow one second of drift either way between the refill start
        // and this check.
        Assert.Contains(master.CountDown, new[] { "00:10:01", "00:10:00", "00:09:59" });

        master.OnClick_Restore();
        var use = CommonObjects.Inst.useItemMultiple.Component;
        Assert.Equal("政务令", use.Item.Name);
        Assert.Equal(2, use.MaxNumber);
        use.OnClick_Yes();
        TestGame.Wait(0.1f);
        Assert.Equal("恢复成功!", TestGame.Message());
        Assert.Equal(1, master.Times);
        Assert.Equal(1, master.RecoverItem.InventoryNumber);

        master.OnClick_Exc2();
        TestGame.Wait(0.2f);
        // Option 2 pays merit. 60 guanzhiExp after a +20 means 40 were held before.
        Assert.Equal(60, RecordManager.rec.guanzhiExp);
        Assert.Equal("+20", Risen(master.rewardRiser).Last());
    }

    [Fact]
    public void AffairsRefillOverTimeRefuseARestoreWithoutItemsAndKeepTheEventOnAFailedReply()
    {
        // The excmaster reply's resource entry fails with status 1001. No copper is paid, the
        // riser stays empty and the same event remains.
        var master = Open<MasterVC>("affairButton", false, ("excmaster.json", "{\"resource\":{\"_status\":1001}}"));
        master.OnClick_Exc1();
        TestGame.Wait(1);
        Assert.Equal(20000, RecordManager.rec.copper);
        Assert.Empty(Risen(master.rewardRiser));
        Assert.Equal("开仓平价", master.Option1);

        // Times is zeroed through the view, and 600 s of server time is one refill period,
        // bringing it back to 1.
        master.Times = 0;
        PassServerTime(600);
        Assert.Equal(1, master.Times);

        // After dj010 is zeroed, OnChange redraws the view from the record, so restore is refused
        // for lack of items.
        RecordManager.rec.propsMap["dj010"] = 0;
        master.OnChange();
        master.OnClick_Restore();
        Assert.Equal("道具不足", TestGame.Message());
    }

    [Fact]
    public void CollegeCollectsAFinishedSeatSendsAHeroCollectsAllAndBuysSeatsUpToTheLimit()
    {
        var college = Open<CollegeVC>("collegeButton");
        // Seats are found by item index under CollegeVC. The data holds one finished seat, one in
        // progress and three vacant.
        var seats = Enumerable.Range(0, 5).Select(i => TestGame.Get<CollegeSeatVC>("CollegeVC/itemPrefab_" + i)).ToArray();
        Assert.Equal(new[] { "Completed", "InProgress", "Vacant", "Vacant", "Vacant" }, seats.Select(s => s.Status.ToString()));
        // Two accepted strings allow the three-hour countdown to have ticked once.
        Assert.Contains(seats[1].CountDown, new[] { "03:00:00", "02:59:59" });
        Assert.Equal(3, college.EmptySeatNumber);
        Assert.True(college.ShowOneKey);

        var hero = RecordManager.rec.heroMap["mk001"];
        long bookExp = hero.bookExp, skillExp = hero.skillExp;
        // Collecting seat 0 credits mk001 with 120 book and 30 skill experience and frees the
        // seat.
        seats[0].OnClick();
        TestGame.Wait(0.3f);
        Assert.Equal(new[] { "书籍经验 +120", "技能经验 +30" }, Risen(seats[0].rewardRiser));
        Assert.Equal(bookExp + 120, hero.bookExp);
        Assert.Equal(skillExp + 30, hero.skillExp);
        Assert.Equal("Vacant", seats[0].Status.ToString());

        // Clicking the now vacant seat opens the hero list. Sending the first card starts study,
        // closes the list and marks mk001 as in college.
        seats[0].OnClick();
        var card = TestGame.Get<CollegeHeroCardVC>("heroList/itemPrefab_0");
        Assert.Equal("mk001", card.heroId);
        Assert.False(card.BeenSent);
        card.OnClick_Send();
        TestGame.Wait(0.1f);
        Assert.False(college.heroList.gameObject.activeSelf);
        Assert.Equal("InProgress", seats[0].Status.ToString());
        Assert.True(RecordManager.Inst.IsHeroInCollege("mk001"));

        // Three hours and five seconds outlast the three-hour study. The seat turns Completed and
        // keeps that state after leaving and reopening the screen.
        PassServerTime(3 * 3600 + 5);
        Assert.Equal("Completed", seats[0].Status.ToString());
        TestGame.Run("click CollegeVC/backButton", "wait 0.2", "click collegeButton", "wait 0.2");
        Assert.Equal("Completed", seats[0].Status.ToString());
        // One-key collects with a bonus notice. The riser shows 240 and 60, double the single
        // collect.
        college.OnClick_OneKey();
        TestGame.Wait(0.3f);
        Assert.Equal("文曲签", CommonObjects.Inst.miracleNotice.Component.MiracleName);
        Assert.Equal(new[] { "书籍经验 +240", "技能经验 +60" }, Risen(seats[0].rewardRiser));
        Assert.Equal("Vacant", seats[0].Status.ToString());

        // A seat costs 200 gold: six seats and 300 gold remain, so 500 were held before.
        college.OnClick_AddSeat();
        var buy = CommonObjects.Inst.useItemSingle.Component;
        Assert.Equal(200, buy.UseNumber);
        buy.OnClick_Yes();
        TestGame.Wait(0.1f);
        Assert.Equal("增加成功！", TestGame.Message());
        Assert.Equal(6, college.TotalSeatNumber);
        Assert.Equal(300, RecordManager.rec.gold);
        Assert.True(TestGame.Find("CollegeVC/itemPrefab_5").activeSelf);
        // With six seats at the limit, another add must not reopen the purchase dialog.
        buy.gameObject.SetActive(false);
        college.OnClick_AddSeat();
        Assert.False(buy.gameObject.activeSelf);
    }

    [Fact]
    public void CollegeOneKeyWithoutAFinishedSeatAndAFailedCollectSendNothingOrKeepTheSeat()
    {
        // The complete reply fails, so the seat stays Completed and mk001 gains no book
        // experience.
        var college = Open<CollegeVC>("collegeButton", false, ("college.json", "{\"complete\":{\"_status\":1001}}"));
        var seat = TestGame.Get<CollegeSeatVC>("CollegeVC/itemPrefab_0");
        long bookExp = RecordManager.rec.heroMap["mk001"].bookExp;
        seat.OnClick();
        TestGame.Wait(0.3f);
        Assert.Equal("Completed", seat.Status.ToString());
        Assert.Equal(bookExp, RecordManager.rec.heroMap["mk001"].bookExp);

        // Setting seat 0's status to 0 leaves no finished seat. After func_Refresh_hx redraws it,
        // one-key sends no /college/ request.
        RecordManager.rec.collegeMap.seatMap[0].status = 0;
        seat.func_Refresh_hx();
        log.Clear();
        college.OnClick_OneKey();
        Assert.DoesNotContain(log, l => l.EndsWith("/college/"));
    }

    [Fact]
    public void JailShowsThePrisonerPunishesOneThenAllAndUnlocksTheNext()
    {
        // The jail sits in the city, so Open passes through cityButton, and entering requests
        // /jail/.
        var jail = Open<JailVC>("jailButton", true);
        Assert.Contains(log, l => l.EndsWith("/jail/"));
        Assert.Equal(GameStateEnum.Jail, GameStateManager.Inst.curGameStateType);
        Assert.Equal(60, jail.Fame);
        Assert.Equal("山贼头目", jail.PrisonerName);
        Assert.Equal(40, jail.PrisonerHP);
        Assert.Equal("大人饶命啊！", jail.PrisonerBark);
        Assert.True(jail.ShowOneKey);
        // On entry the unlock panel shows the first prisoner. It is closed before punishing.
        Assert.Equal("山贼头目", jail.unlockPrisoner.PrisonerName);
        var nav = jail.nav.alloter.GetAvailableItems();
        Assert.Equal(new[] { "山贼头目", "贪官", "奸商", "江洋大盗" }, nav.Select(i => i.GetComponent<Text>().text));
        Assert.True(nav[0].GetComponent<Toggle>().isOn);
        jail.unlockPrisoner.OnClick_Close();

        // Punishing pays 500 copper, and the button mask blocks input during the animation.
        // Afterwards 贪官 is shown and unlocked, and the nav toggle moves to him.
        jail.OnClick_Punish();
        TestGame.Wait(0.2f);
        Assert.Equal(20500, RecordManager.rec.copper);
        Assert.Equal(new[] { "+500" }, Risen(jail.animController.rewardRiser));
        Assert.True(jail.buttonMask.activeSelf);
        TestGame.Wait(1);
        Assert.False(jail.buttonMask.activeSelf);
        Assert.Equal("贪官", jail.PrisonerName);
        Assert.Equal(3, jail.PrisonerNumber);
        Assert.True(jail.unlockPrisoner.gameObject.activeSelf);
        Assert.Equal("鱼肉乡里，贪赃枉法", jail.unlockPrisoner.Description);
        Assert.True(nav[1].GetComponent<Toggle>().isOn);

        // With one-key on, a single punish handles every remaining prisoner. The dj001 count ends
        // at 6 and no live prisoner remains.
        TestGame.Run("click onekeyToggle");
        jail.OnClick_Punish();
        TestGame.Wait(1.2f);
        Assert.Equal(6, RecordManager.Inst.func_GetPropsNumber_hx("dj001"));
        Assert.False(jail.ShowLivePrisoner);
        Assert.Equal(0, jail.PrisonerNumber);
        // Once the prisoner count is zero, a further punish only shows a message.
        jail.OnClick_Punish();
        Assert.Equal("已经没有犯人了", TestGame.Message());
    }

    [Fact]
    public void JailRefusesAPunishWithoutFameAndStaysInTheCityWhenItsRefreshFails()
    {
        // The refresh reply gives fame 5, too little to punish. One-key is hidden, and a punish is
        // refused without a /jail/ request.
        var jail = Open<JailVC>("jailButton", true, ("jail.json",
            "{\"refresh\":{\"record\":{\"List\":[\"pr001\"],\"hp\":40,\"up\":100,\"check\":0,\"fame\":5,\"fameUp\":100}}}"));
        Assert.False(jail.ShowOneKey);
        log.Clear();
        jail.OnClick_Punish();
        Assert.Equal("煞气不足!", TestGame.Message());
        Assert.DoesNotContain(log, l => l.EndsWith("/jail/"));

        // A failed refresh keeps the state in City instead of opening the jail.
        TestGame.EnterGame(("jail.json", "{\"refresh\":{\"_status\":1001}}"));
        TestGame.Run("click cityButton", "wait 0.2", "click jailButton", "wait 0.3");
        Assert.Equal(GameStateEnum.City, GameStateManager.Inst.curGameStateType);
    }
}
