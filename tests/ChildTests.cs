// Children and marriage: the children's seats (name, train, restore,
// one-key, a new seat, the exam), the marriage screen (tabs, match status, stopping a match) and the
// proposals (sent, the server-wide board, the incoming ones), from the home screen's buttons.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests reach the children and marriage screens from home. Many assertions read
/// RecordManager.rec.chidrenMap and chidrenSeatMap, keyed by ids such as child_1.
/// </summary>
public class ChildTests : LoggedTest
{
    static ChildVC ToChildren(params (string file, string json)[] replies)
    {
        TestGame.EnterGame(replies);
        TestGame.Run("click childButton", "wait 0.3");
        return CommonObjects.Inst.child.Component;
    }

    static MarryVC ToMarriage(params (string file, string json)[] replies)
    {
        TestGame.EnterGame(replies);
        TestGame.Run("click marryButton", "wait 0.3");
        return CommonObjects.Inst.marry.Component;
    }

    /// <summary>
    /// Returns component T of the i-th available item, in the alloter's order.
    /// </summary>
    static T Item<T>(UIItemAlloter alloter, int i) where T : Component
    {
        return alloter.GetAvailableItems()[i].GetComponent<T>();
    }

    /// <summary>
    /// Returns the text of each label the riser currently shows.
    /// </summary>
    static string[] Risen(RewardRiser riser)
    {
        return riser.itemAlloter.GetAvailableItems().Select(i => i.GetComponent<Text>().text).ToArray();
    }

    /// <summary>
    /// Confirms whichever single-item dialog is open; callers open it first.
    /// </summary>
    static void Yes() { CommonObjects.Inst.useItemSingle.Component.OnClick_Yes(); }

    static class_Record_Child_hx Rec(string id) { return RecordManager.rec.chidrenMap[id]; }

    [Fact]
    public void ChildrenSeatsNameTrainAndRestoreOneChild()
    {
        var vc = ToChildren();
        Assert.Equal(GameStateEnum.Child, GameStateManager.Inst.curGameStateType);
        var list = vc.childListAlloter;
        // Five seats are listed: three are used, and the last one is empty.
        Assert.Equal(5, list.GetAvailableItems().Count);
        Assert.Equal("苏念", Item<ChildListItemVC>(list, 0).Child.Name);
        Assert.True(Item<ChildListItemVC>(list, 4).IsEmpty);
        Assert.Equal(3, vc.UsedSeatNumber);

        // Selecting the second child shows the name button. Naming writes the new name into the
        // record, after which the train button shows.
        Item<ChildListItemVC>(list, 1).OnClick();
        Assert.True(vc.IsNameButtonVis);
        vc.OnClick_SetName();
        CommonObjects.Inst.nameWindow.Component.nameIF.text = "苏晴";
        CommonObjects.Inst.nameWindow.Component.OnClick_Yes();
        TestGame.Wait(0.2f);
        Assert.Equal("苏晴", Rec("child_2").name);
        Assert.True(vc.IsBringUpButtonVis);

        Item<ChildListItemVC>(list, 0).OnClick();
        // 0.4 is the first child's experience fraction before training.
        Assert.Equal(0.4f, vc.expSlider.value, 3);
        // Training disables the upgrade button while the bar moves, and the default reply brings
        // the lucky notice. After the animation the riser shows four stat gains, the bar is back
        // at 0, the level is 2 and power is 1280.
        vc.OnClick_BringUp();
        TestGame.Wait(0.1f);
        Assert.False(vc.upgradeButton.interactable);
        Assert.Equal("送子签", CommonObjects.Inst.miracleNotice.Component.MiracleName);
        TestGame.Wait(0.6f);
        Assert.Equal(new[] { "武力 +20", "智力 +20", "政治 +20", "魅力 +20" }, Risen(vc.rewardRiser));
        Assert.Equal(0f, vc.expSlider.value);
        Assert.Equal(2, vc.Child.Level);
        Assert.Equal(1280, RecordManager.rec.power);
        Assert.True(vc.IsRestoreButtonVis);

        // Restore uses dj002 through the dialog. Energy returns to 3 and the item count drops from
        // 3 to 2.
        vc.OnClick_Restore();
        Assert.Equal("活力丹", CommonObjects.Inst.useItemSingle.Component.Item.Name);
        Yes();
        TestGame.Wait(0.1f);
        Assert.Equal("恢复成功！", TestGame.Message());
        Assert.Equal(3, vc.Child.Energy);
        Assert.Equal(2, RecordManager.rec.propsMap["dj002"]);

        // Leaving while the bar still moves and coming back leaves the button usable.
        vc.OnClick_BringUp();
        // The short wait leaves the bar still moving when the screen is left through its back
        // button.
        TestGame.Wait(0.1f);
        TestGame.Run("click ChildVC/backButton", "wait 0.2", "click childButton", "wait 0.3");
        Assert.True(vc.upgradeButton.interactable);
    }

    [Fact]
    public void OneKeyTrainAndRestoreANewSeatAndTheExamThatMakesAnAdult()
    {
        var vc = ToChildren();
        Assert.True(vc.ShowOneKey);
        // One-key training sends every seated child's id, joined with commas, in a single request.
        vc.OnClick_OneKeyBringUp();
        TestGame.Wait(0.1f);
        Assert.Contains("\"child_id\":\"child_1,child_2,child_3\"", string.Join("\n", log));
        Assert.Equal("送子签", CommonObjects.Inst.miracleNotice.Component.MiracleName);

        // The seat at its level limit needs no restore.
        vc.OnClick_OneKeyRestore();
        // The two seats that still need restoring are shown as a use number of 2.
        Assert.Equal(2, CommonObjects.Inst.useItemSingle.Component.UseNumber);
        Yes();
        TestGame.Wait(0.1f);
        Assert.Equal("恢复成功！", TestGame.Message());
        Assert.Equal(3, RecordManager.rec.chidrenSeatMap.map["child_2"].times);

        vc.OnClick_AddSeat();
        // A new seat costs 300 gold, taking gold from 500 to 200. With six seats the add button
        // hides.
        Assert.Equal(300, CommonObjects.Inst.useItemSingle.Component.UseNumber);
        Yes();
        TestGame.Wait(0.1f);
        Assert.Equal(6, vc.SeatNumber);
        Assert.False(vc.IsAddSeatVis);
        Assert.Equal(200, RecordManager.rec.gold);

        // Passing the exam makes the third child an adult with childMode Single, shown in the exam
        // panel. It frees that seat, leaving two used, and moves the selection to the first child.
        Item<ChildListItemVC>(vc.childListAlloter, 2).OnClick();
        Assert.True(vc.IsExamButtonVis);
        vc.OnClick_Exam();
        TestGame.Wait(0.1f);
        Assert.True(vc.exam.activeSelf);
        var adult = (ChildVM)vc.exam.GetComponent<M4u.M4uContextRoot>().Context;
        Assert.Equal("秀才", adult.IdcName);
        Assert.Equal(ChildMode.Single, Rec("child_3").childMode);
        Assert.Equal(2, vc.UsedSeatNumber);
        Assert.Equal("苏念", vc.Child.Name);
        Assert.True(Item<ChildListItemVC>(vc.childListAlloter, 2).IsEmpty);
    }

    [Fact]
    public void EnergyRefillsOverTimeOnTheScreenAndInTheRecord()
    {
        var vc = ToChildren();
        Item<ChildListItemVC>(vc.childListAlloter, 2).OnClick();
        TestGame.Wait(0.1f);
        // The third child has no energy and a running countdown. Moving the server time offset
        // forward by 600 seconds refills one energy on screen.
        Assert.Equal(0, vc.Child.Energy);
        Assert.StartsWith("00:", vc.Child.CountDown);
        NetConfigManager.Inst.serverTimeOffset += 600;
        TestGame.Wait(0.1f);
        Assert.Equal(1, vc.Child.Energy);

        // At home the record's seat timers run: one more energy each refresh period, up to the top.
        TestGame.EnterGame();
        // After re-entering home, another 600 seconds and a refresh of just over a second give the
        // record's child_3 seat one use.
        NetConfigManager.Inst.serverTimeOffset += 600;
        TestGame.Wait(1.1f);
        Assert.Equal(1, RecordManager.rec.chidrenSeatMap.map["child_3"].times);
    }

    [Fact]
    public void TrainingWithoutALevelUpFillsTheBarOnlyAndAFailedReplyChangesNothing()
    {
        // This seat reply has exp 70 of up 100 at level 1 and no uses left, so training only moves
        // the bar to 0.7.
        string seat = "{\"up\":3,\"sn\":4,\"map\":{\"child_1\":{\"times\":0,\"exp\":70,\"up\":100,\"level\":1,\"levelLimit\":5}}}";
        // The same override makes restore fail with status 1001.
        var vc = ToChildren(("child.json", "{\"bringup\":{\"LuckReward\":1,\"record\":{\"chidrenSeatMap\":" + seat + "}},\"restore\":{\"_status\":1001}}"));
        vc.OnClick_BringUp();
        TestGame.Wait(0.6f);
        Assert.Equal(0.7f, vc.expSlider.value, 3);
        Assert.Empty(Risen(vc.rewardRiser));
        Assert.Null(CommonObjects.Inst.miracleNotice.instance);
        // With no uses left, one-key is hidden and restore is offered.
        Assert.False(vc.ShowOneKey);
        Assert.True(vc.IsRestoreButtonVis);

        vc.OnClick_Restore();
        Yes();
        TestGame.Wait(0.1f);
        // After the failed restore, energy stays 0 and the dj002 count stays at 3.
        Assert.Equal(0, vc.Child.Energy);
        Assert.Equal(3, RecordManager.rec.propsMap["dj002"]);
    }

    [Fact]
    public void MarriageFetchesItsRecordShowsBothTabsTheMatchCountdownAndStopsAMatch()
    {
        var vc = ToMarriage();
        // Entering marriage fetches its record, which appears in the log as a request to /marry/.
        Assert.Contains(log, l => l.EndsWith("/marry/"));
        Assert.Equal(GameStateEnum.Marry, GameStateManager.Inst.curGameStateType);
        Assert.Equal(2, vc.childListAlloter.GetAvailableItems().Count);
        Assert.Equal("苏婉", vc.Child.Name);

        // tab1 lists married couples with the first one selected; tab0 lists the unmarried
        // children.
        TestGame.Run("click MarryVC/tab/tab1");
        Assert.Equal("苏宁", vc.Child.Name);
        Assert.Equal("王小姐", vc.OChild.Name);
        Assert.True(Item<MarriedChildCardVC>(vc.marriedChildListAlloter, 0).Selected);

        TestGame.Run("click MarryVC/tab/tab0");
        Item<ChildListItemVC>(vc.childListAlloter, 1).OnClick();
        TestGame.Wait(0.1f);
        Assert.Equal("全服", vc.Child.MatchTargetName);
        // The countdown is hours:minutes:seconds, with the hours at 23 or 24.
        Assert.Matches("^2[34]:[0-5][0-9]:[0-5][0-9]$", vc.CountDown);

        // Stopping a match needs a confirmation. The same confirm then reports the refund of 100:
        // gold goes from 500 to 600 and the child returns to idle.
        vc.OnClick_StopMatch();
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        TestGame.Wait(0.1f);
        Assert.Equal("终止成功，已返还 元宝+100", CommonObjects.Inst.confirm.Component.Text);
        Assert.Equal(MatchTypeDef.idle, Rec("child_5").matchType);
        Assert.Equal(600, RecordManager.rec.gold);
    }

    [Fact]
    public void AnExpiredMatchFetchesTheRecordAgainAndShowsItsRefund()
    {
        // This override's enter reply lists child_5 with 100, the amount the riser later shows.
        var vc = ToMarriage(("marry.json", "{\"enter\":{\"child\":{\"child_5\":100}}}"));
        var riser = vc.childListAlloter.GetAvailableItems()[1].GetComponentInChildren<RewardRiser>();
        Assert.Empty(RecordManager.Inst.marryFailedChildren);
        TestGame.Wait(1.1f);
        Assert.Empty(Risen(riser));
        log.Clear();
        // While the match still has time, nothing rises. Setting marryTime to 1 makes the next
        // check fetch /marry/ again and show +100.
        Rec("child_5").marryTime = 1;
        TestGame.Wait(1.2f);
        Assert.Contains(log, l => l.EndsWith("/marry/"));
        Assert.Equal(new[] { "+100" }, Risen(riser));
    }

    [Fact]
    public void ProposalsToAUserAndTheServerBoardWithItsRefreshesEndInAMatch()
    {
        var vc = ToMarriage();
        vc.OnClick_Match();
        // Match, then Apply, opens the proposal window with a gold price of 100.
        vc.OnClick_Apply();
        var apply = vc.applyMatchWindow;
        Assert.Equal(100, apply.GoldPrice);
        // With the specify toggle on, the gold path is refused until a user id is typed. The item
        // path then sends the proposal, closes the window, sets marryTp to 1 and shows the id as
        // the target.
        TestGame.Run("click MarryVC/applyMatchWindow/specifyToggle");
        apply.OnClick_Gold();
        Assert.Equal("请输入用户ID", TestGame.Message());
        apply.idInput.text = "u9009";
        apply.OnClick_Item();
        TestGame.Wait(0.1f);
        Assert.False(apply.gameObject.activeSelf);
        Assert.Equal(1, Rec("child_4").marryTp);
        Assert.Equal("u9009", vc.Child.MatchTargetName);

        // The board shows 01:00:00 until its next refresh. A gold refresh costs 50, taking gold
        // from 500 to 450, and changes the first entry.
        vc.OnClick_Advertise();
        TestGame.Wait(0.2f);
        var board = vc.advertiseWindow;
        Assert.Equal("赵公子", Item<AdvertiseCardVC>(board.alloter, 0).OChild.Name);
        Assert.Equal("01:00:00", board.CountDown);
        board.OnClick_GoldRefresh();
        Assert.Equal(50, CommonObjects.Inst.useItemSingle.Component.UseNumber);
        Yes();
        TestGame.Wait(0.1f);
        Assert.Equal("刷新成功", TestGame.Message());
        Assert.Equal(450, RecordManager.rec.gold);
        Assert.Equal("钱公子", Item<AdvertiseCardVC>(board.alloter, 0).OChild.Name);

        // Choosing a board entry and paying with gold sends servermarry with exc_mode 1, key adv_2
        // and costTp gold. The board closes and the celebration opens with the partner taken from
        // the reply.
        Item<AdvertiseCardVC>(board.alloter, 0).OnClick();
        vc.chooseMatchItemWindow.OnClick_Gold();
        Yes();
        TestGame.Wait(0.1f);
        Assert.Contains("\"module\":\"servermarry\",\"extension\":{\"child_id\":\"child_4\",\"user_id\":\"\",\"exc_mode\":1,\"key\":\"adv_2\",\"costTp\":\"gold\"}", string.Join("\n", log));
        Assert.False(board.gameObject.activeSelf);
        Assert.True(vc.celebrateWindow.gameObject.activeSelf);
        Assert.Equal(ChildMode.Married, vc.celebrateWindow.Child.ChildMode);
        Assert.Equal("赵公子", vc.celebrateWindow.OChild.Name);
        Assert.Equal("苏明远", vc.celebrateWindow.MyName);
    }

    [Fact]
    public void IncomingProposalsAreRejectedOrAnsweredWithAChildOfTheOtherSex()
    {
        var vc = ToMarriage();
        vc.OnClick_HandleApply();
        var handle = vc.handleApplyWindow;
        Assert.Equal("李公子", Item<HandleApplyCardVC>(handle.cardAlloter, 0).OChild.Name);
        // Rejecting all clears the list and keeps the child single. A second reject-all, with
        // nothing left, only shows a message.
        handle.OnClick_RejectAll();
        TestGame.Wait(0.1f);
        Assert.Equal("已拒绝联姻请求", TestGame.Message());
        Assert.Empty(handle.cardAlloter.GetAvailableItems());
        Assert.Equal(ChildMode.Single, Rec("child_4").childMode);
        handle.OnClick_RejectAll();
        Assert.Equal("没有可以拒绝的提亲请求", TestGame.Message());

        // A fresh entry brings the proposal back. Choosing offers only children of the other sex,
        // and here there is exactly one.
        vc = ToMarriage();
        vc.OnClick_HandleApply();
        Item<HandleApplyCardVC>(vc.handleApplyWindow.cardAlloter, 0).OnClick_Choose();
        var choose = vc.chooseChildWindow.cardAlloter.GetAvailableItems();
        Assert.Equal("苏婉", Assert.Single(choose).GetComponent<ChooseChildCardVC>().Child.Name);
        choose[0].GetComponent<ChooseChildCardVC>().OnClick_Match();
        // Paying with props completes the match: the apply window closes, marryReq empties, and
        // the first child in the list is selected.
        vc.chooseMatchItemWindow.OnClick_Props();
        Yes();
        TestGame.Wait(0.1f);
        Assert.False(vc.handleApplyWindow.gameObject.activeSelf);
        Assert.Equal("李公子", vc.celebrateWindow.OChild.Name);
        Assert.Empty(RecordManager.rec.marryMap.marryReq);
        Assert.Equal("苏安", vc.Child.Name);
        Assert.True(Item<ChildListItemVC>(vc.childListAlloter, 0).Selected);
        // The call step runs RewardRiser.Rise on the celebration's riser directly, which shows +1.
        TestGame.Run("call MarryVC/celebrateWindow/riser RewardRiser.Rise");
        Assert.Equal(new[] { "+1" }, Risen(vc.celebrateWindow.riser));
        // A click during the animation leaves the window open. After a second, a click closes it,
        // and the married tab then lists two couples.
        vc.celebrateWindow.OnClick();
        Assert.True(vc.celebrateWindow.gameObject.activeSelf);
        TestGame.Wait(1f);
        vc.celebrateWindow.OnClick();
        Assert.False(vc.celebrateWindow.gameObject.activeSelf);
        TestGame.Run("click MarryVC/tab/tab1");
        Assert.Equal(2, vc.marriedChildListAlloter.GetAvailableItems().Count);
    }

    [Fact]
    public void WithoutGoldOrItemsTheRechargeScreenIsOfferedAndAStaleProposalIsReported()
    {
        string proposal = "{\"name\":\"李公子\",\"sex\":1,\"idc\":\"idc1\",\"chId\":\"li_3\"}";
        // This override gives one incoming proposal, req_1, and makes the dealreq reply fail with
        // status 1008.
        var vc = ToMarriage(("marry.json", "{\"enter\":{\"marryMap\":{\"marryReq\":{\"req_1\":" + proposal + "}}},\"dealreq\":{\"_status\":1008}}"));
        // With 10 gold and no dj003, every payment path ends in a recharge prompt or a shortage
        // message. SetData gives the match-item window an item and a price by hand.
        RecordManager.rec.gold = 10;
        RecordManager.rec.propsMap["dj003"] = 0;
        vc.OnClick_Apply();
        vc.applyMatchWindow.OnClick_Gold();
        Assert.Equal("仙玉不足，是否充值", CommonObjects.Inst.confirm.Component.Text);
        vc.applyMatchWindow.OnClick_Item();
        Assert.Equal("道具不足", TestGame.Message());
        vc.chooseMatchItemWindow.SetData("dj003", 100, useGold => { });
        vc.chooseMatchItemWindow.OnClick_Gold();
        Assert.Equal("元宝不足，是否前往充值", CommonObjects.Inst.confirm.Component.Text);
        vc.chooseMatchItemWindow.OnClick_Props();
        Assert.Equal("缺少道具 聘书", TestGame.Message());
        vc.OnClick_Advertise();
        vc.advertiseWindow.OnClick_GoldRefresh();
        Assert.Equal("仙玉不足，是否充值", CommonObjects.Inst.confirm.Component.Text);
        // Answering yes to the recharge prompt switches to the IAP state, which shows in the log.
        // The test returns through home to the marriage screen.
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        TestGame.Wait(0.1f);
        Assert.Contains("Game state IAP", log);
        TestGame.Run("click IAPVC/backButton", "wait 0.2", "click marryButton", "wait 0.3");

        vc.OnClick_HandleApply();
        // Rejecting the single proposal gets status 1008, which is reported as a proposal that may
        // no longer be valid.
        Item<HandleApplyCardVC>(vc.handleApplyWindow.cardAlloter, 0).OnClick_Reject();
        TestGame.Wait(0.1f);
        Assert.Equal("操作失败，提亲请求可能已经失效", TestGame.Message());
    }
}
