// Heroes: the heroes screen from its home button, the detail and its upgrades through the
// "hero" replies of the server stand-in, the hero picker and the new-hero popup.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the heroes screen and the hero popups, and checks what each action shows, sends and
/// writes to the record. Detail opens one hero's detail from home. Sent counts the logged RawData
/// requests of one module, so a test can show that a refusal never reached the server. Record reads
/// a hero's entry, which tests change before refreshing screens. Many tests follow a success with a
/// refused case that clears the log first and expects zero requests of that module.
/// </summary>
public class HeroTests : LoggedTest
{
    /// <summary>From the start: the heroes button on the home screen, then the card of that hero.</summary>
    static HeroDetailVC Detail(string heroId, params (string file, string json)[] replies)
    {
        // The card call needs a HeroCard_ object named after heroId on the roster; 0.2 s lets the
        // roster appear first.
        TestGame.EnterGame(replies);
        TestGame.Run("click heroesButton", "wait 0.2", "call HeroCard_" + heroId + " HeroCardVC.OnClick");
        return CommonObjects.Inst.heroes.Component.heroDetail;
    }

    /// <summary>How many requests of that module were sent.</summary>
    int Sent(string module)
    {
        // The closing quote in the match means a module only counts under its exact name, so mk_up
        // is not counted for a longer name that starts with it.
        return log.Count(l => l.StartsWith("RawData") && l.Contains("\"module\":\"" + module + "\""));
    }

    static class_Record_Hero_hx Record(string heroId)
    {
        return RecordManager.Inst.func_FindHeroRecord_hx(heroId);
    }

    [Fact]
    public void TheRosterShowsACardPerHeroThatOpensItsDetailAndLeavesOtherScreensWorking()
    {
        TestGame.EnterGame();
        TestGame.Run("click heroesButton", "wait 0.2");
        Assert.Equal(GameStateEnum.Heroes, GameStateManager.Inst.curGameStateType);
        var heroes = CommonObjects.Inst.heroes.Component;
        var cards = heroes.alloter.GetAvailableItems().Select(c => c.GetComponent<HeroCardVC>()).ToList();
        // Two cards are shown. Zeroing mk001's skill and book exp and refreshing the list takes
        // away its upgrade flag.
        Assert.Equal(new[] { "苏文", "秦武" }, cards.Select(c => c.Hero.Name));
        Assert.True(cards[0].IsUpgradeAvailable);
        Record("mk001").skillExp = 0;
        Record("mk001").bookExp = 0;
        heroes.UpdateHeroList();
        Assert.False(cards[0].IsUpgradeAvailable);

        // Opening a detail hides the roster, and closing it shows the roster again.
        TestGame.Run("call HeroCard_mk002 HeroCardVC.OnClick");
        Assert.Equal("秦武", heroes.heroDetail.Hero.Name);
        Assert.False(CommonFunctions.IsVisible(heroes.heroList.gameObject));
        heroes.heroDetail.OnClick_Close();
        Assert.True(CommonFunctions.IsVisible(heroes.heroList.gameObject));

        // The exception count is taken before leaving. Record updates and other screens after the
        // heroes screen must not add any.
        int exceptions = Host.PlayerLoop.Exceptions;
        TestGame.Run("click backButton", "wait 0.2");
        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);
        RecordManager.Inst.func_UpdateRecord_hx();
        TestGame.Run("click cityButton", "wait 0.2", "click ruleButton");
        RecordManager.Inst.func_UpdateRecord_hx();
        Assert.Equal(exceptions, Host.PlayerLoop.Exceptions);
    }

    [Fact]
    public void TheDetailShowsTheHeroAndALevelUpRaisesItsLevel()
    {
        var detail = Detail("mk001");
        var hero = detail.Hero;
        Assert.Equal(1, hero.Level);
        Assert.Equal(50, hero.MaxLevel);
        Assert.Equal(100, hero.UpgradePrice);
        Assert.Equal(600, hero.Power);
        Assert.Equal(10, hero.ForceDetail.Talent);
        Assert.Equal(1000, hero.BookExp);
        Assert.Equal(500, hero.SkillExp);
        Assert.Equal("小有所成", hero.Title);
        // The exp slider starts at 0.4 for this hero.
        Assert.Equal(0.4f, detail.expSlider.value, 3);

        // After one level-up, level 2 costs 200 and copper is 19900. The slider resets to 0, and
        // the default reply brings no blessing popup.
        TestGame.Run("call heroDetail HeroDetailVC.OnClick_Upgrade", "wait 1");
        Assert.Equal(2, hero.Level);
        Assert.Equal(200, hero.UpgradePrice);
        Assert.Equal(19900, RecordManager.rec.copper);
        Assert.Equal(0f, detail.expSlider.value);
        Assert.False(CommonObjects.Inst.miracleNotice.Inst.activeSelf);
    }

    [Fact]
    public void ALuckyLevelUpShowsTheBlessingAndNoCopperOffersTheShop()
    {
        // Changing LuckReward from 1 to 3 in the default hero reply is what makes the blessing
        // popup appear.
        string reply = File.ReadAllText(Path.Combine(GameServer.DefaultRepliesDir(), "hero.json"))
            .Replace("\"LuckReward\": 1", "\"LuckReward\": 3");
        var detail = Detail("mk001", ("hero.json", reply));
        detail.OnClick_Upgrade();
        TestGame.Wait(0.2f);
        Assert.Equal("文昌签", CommonObjects.Inst.miracleNotice.Component.MiracleName);

        // With no copper and a cleared log, the level-up goes no further than a mall prompt: no
        // mk_up is sent.
        RecordManager.rec.copper = 0;
        RecordManager.Inst.func_UpdateRecord_hx();
        log.Clear();
        detail.OnClick_Upgrade();
        Assert.Equal("铜钱不足，是否到商城购买？", CommonObjects.Inst.confirm.Component.Text);
        Assert.Equal(0, Sent("mk_up"));
    }

    [Fact]
    public void AutoLevelUpNeedsTheAddOnRepeatsUntilCancelledAndStopsAtTheLimit()
    {
        var detail = Detail("mk001");
        // Without the add-on, a tap leaves the toggle off and offers the purchase instead.
        TestGame.Run("click shengToggle");
        Assert.False(detail.shengToggle.isOn);
        Assert.Equal("尚未购买该功能，是否前往购买？", CommonObjects.Inst.confirm.Component.Text);

        RecordManager.rec.chargeMap.ProductMiShu = 1;
        // Once ProductMiShu is 1, auto mode sends at least two mk_up within 1.2 s and disables the
        // button while it runs.
        TestGame.Run("click shengToggle", "call heroDetail HeroDetailVC.OnClick_Upgrade", "wait 1.2");
        Assert.True(Sent("mk_up") >= 2);
        Assert.False(detail.upgradeButton.enabled);
        // Turning auto mode off sends no more mk_up during the next second and enables the button
        // again.
        TestGame.Run("click shengToggle");
        int sent = Sent("mk_up");
        TestGame.Wait(1);
        Assert.Equal(sent, Sent("mk_up"));
        Assert.True(detail.upgradeButton.enabled);

        detail.OnClick_Close();
        // The test expects the toggle to stay off for mk002 after a tap.
        TestGame.Run("call HeroCard_mk002 HeroCardVC.OnClick", "click shengToggle", "wait 0.1");
        Assert.False(detail.shengToggle.isOn);
    }

    [Fact]
    public void SkillsUpgradeWhenTheirExpIsEnoughAndTheCardsShowLevelAndRates()
    {
        var detail = Detail("mk001");
        var debate = detail.skillcard_debate;
        var learn = detail.skillCard_learn;
        // debate shows Lv2 at 12, as 0.12, with 0.14 next; learn shows Lv1 at 150, with 1.6 next
        // as a whole percent.
        Assert.Equal(12f, debate.Now);
        Assert.Equal(150f, learn.Now, 3);
        var card = debate.GetComponent<SkillCardVC>();
        Assert.Equal("Lv2", card.levelText.text);
        Assert.Equal(string.Format("{0:P2}", 0.12f), card.currentValueText.text);
        Assert.Equal(string.Format("{0:P2}", 0.14f), card.nextValueText.text);
        var learnCard = learn.GetComponent<SkillCardVC>();
        Assert.Equal("Lv1", learnCard.levelText.text);
        Assert.Equal(string.Format("{0:P0}", 1.6f), learnCard.nextValueText.text);

        // A debate upgrade ends at level 3 with skillExp 300 left. Only reopening the detail
        // refreshes the card to Lv3, with 0.16 next.
        debate.OnClick_Upgrade();
        TestGame.Wait(0.2f);
        Assert.Equal("升级成功!", TestGame.Message());
        Assert.Equal(3, debate.Level);
        Assert.Equal(300, Record("mk001").skillExp);
        detail.OnClick_Close();
        TestGame.Run("call HeroCard_mk001 HeroCardVC.OnClick");
        Assert.Equal("Lv3", card.levelText.text);
        Assert.Equal(string.Format("{0:P2}", 0.16f), card.nextValueText.text);
        Assert.Equal(0.4f, detail.expSlider.value, 3);
        // At debate level 4 the card shows dashes for the next value.
        Record("mk001").skillMap.debate.level = 4;
        TestGame.Run("call heroDetail HeroDetailVC.OnClick_Close", "call HeroCard_mk001 HeroCardVC.OnClick");
        Assert.Equal("--", card.nextValueText.text);
        learn.OnClick_Upgrade();
        TestGame.Wait(0.2f);
        Assert.Equal(1, Sent("mk_xx"));
        Assert.Equal(2, learn.Level);

        // With the log cleared and skillExp at 150, learn is refused locally and no mk_xx is sent.
        log.Clear();
        Record("mk001").skillExp = 150;
        RecordManager.Inst.func_UpdateRecord_hx();
        learn.OnClick_Upgrade();
        Assert.Equal("技能经验不足", TestGame.Message());
        Assert.Equal(0, Sent("mk_xx"));
    }

    [Fact]
    public void PromotionShowsTheItemsTheNextLimitNeedsAndReportsIt()
    {
        // mk002 can be promoted to a limit of 150, and the promotion needs three items.
        var detail = Detail("mk002");
        detail.OnClick_Promotion();
        var promotion = detail.heroPromotion;
        Assert.Equal(150, promotion.NextLevelLimit);
        Assert.Equal("国士无双", promotion.NextTitle);
        var items = new[] { promotion.Item1, promotion.Item2, promotion.Item3 };
        Assert.Equal(new[] { "擢升令", "兵书残页", "光环令" }, items.Select(i => i.Item.Name));

        // With no dj061 the promotion is refused locally. With one it succeeds, sets levelLimit
        // 150 and fills the report's titles, book limit and reward.
        RecordManager.rec.propsMap["dj061"] = 0;
        RecordManager.Inst.func_UpdateRecord_hx();
        promotion.OnClick_DoPromition();
        Assert.Equal("升级道具不足", TestGame.Message());
        Assert.Equal(0, Sent("mk_tb"));

        RecordManager.rec.propsMap["dj061"] = 1;
        RecordManager.Inst.func_UpdateRecord_hx();
        promotion.OnClick_DoPromition();
        TestGame.Wait(0.2f);
        Assert.Equal("提拔成功！", TestGame.Message());
        Assert.Equal(150, Record("mk002").levelLimit);
        var report = detail.promotionReport;
        Assert.Equal("国士无双", report.Title);
        Assert.Equal("名动一方", report.PrevTitle);
        Assert.Equal(100, report.BookLevelLimit);
        Assert.Equal(200, report.PromotionReward);
    }

    [Fact]
    public void AHaloUpgradesWithItsItemsAndShowsItsNewLevel()
    {
        var detail = Detail("mk001");
        // mk001 has exactly one halo, gh001, at level 1 and not yet at its maximum.
        var halo = detail.haloList.alloter.GetAvailableItems().Single().GetComponent<HaloVC>();
        Assert.Equal("文曲星", halo.Name);
        Assert.Equal("战力增加", halo.TypeText);
        Assert.Equal(1, halo.Level);
        Assert.True(halo.Unlocked);
        Assert.False(halo.IsMaxLevel);

        // One upgrade sends mk_halo_up for gh001 and reaches level 2, which is the maximum; the
        // next attempt is refused for lack of items, with nothing sent.
        halo.OnClick_Upgrade();
        TestGame.Wait(0.2f);
        Assert.Equal("升级成功!", TestGame.Message());
        Assert.Contains(log, l => l.Contains("\"module\":\"mk_halo_up\"") && l.Contains("\"aura_id\":\"gh001\""));
        Assert.Equal(2, halo.Level);
        Assert.True(halo.IsMaxLevel);

        log.Clear();
        halo.OnClick_Upgrade();
        Assert.Equal("道具不足", TestGame.Message());
        Assert.Equal(0, Sent("mk_halo_up"));
    }

    [Fact]
    public void ABookUpgradesWithItsItemOrWithBookExp()
    {
        var detail = Detail("mk001");
        // Opening the first book card fills bookUpgrade; green book exp marks the 600 needed as
        // affordable.
        detail.OnClick_BookCard(detail.bookCardAlloter.GetAvailableItems()[0]);
        var upgrade = detail.bookUpgrade;
        Assert.Equal("孙子兵法", upgrade.Book.Name);
        Assert.Equal(600, upgrade.Book.UpgradeBookExp);
        Assert.Equal(Color.green, upgrade.BookExpColor);

        // The item upgrade sends mk_book_props for bk001, raises the book to level 2 and leaves
        // one dj048.
        upgrade.OnClick_ItemUpgrade();
        TestGame.Wait(0.2f);
        Assert.Equal("升级成功!!", TestGame.Message());
        Assert.Contains(log, l => l.Contains("\"module\":\"mk_book_props\"") && l.Contains("\"book_id\":\"bk001\""));
        Assert.Equal(2, upgrade.Book.Level);
        Assert.Equal(1, RecordManager.Inst.func_GetPropsNumber_hx("dj048"));

        // A book-exp upgrade leaves the hero 400 book exp. After a cleared log, the next is
        // refused locally and no mk_book_exp is sent.
        upgrade.OnClick_BookExpUpgrade();
        TestGame.Wait(0.2f);
        Assert.Equal(400, upgrade.Hero.BookExp);
        log.Clear();
        upgrade.OnClick_BookExpUpgrade();
        Assert.Equal("书籍经验不足", TestGame.Message());
        Assert.Equal(0, Sent("mk_book_exp"));
    }

    [Fact]
    public void ARefusedBookItemUpgradeTakesTheItemAwayAndSaysItFailed()
    {
        // The override answers mk_book_props with empty props. The upgrade is reported as failed,
        // the book stays at level 1, and one dj048 is left.
        var detail = Detail("mk001", ("hero.json", "{\"mk_book_props\":{\"props\":{}}}"));
        detail.OnClick_BookCard(detail.bookCardAlloter.GetAvailableItems()[0]);
        detail.bookUpgrade.OnClick_ItemUpgrade();
        TestGame.Wait(0.2f);
        Assert.Equal("升级失败", TestGame.Message());
        Assert.Equal(1, RecordManager.Inst.func_GetPropsNumber_hx("dj048"));
        Assert.Equal(1, detail.bookUpgrade.Book.Level);
    }

    [Fact]
    public void AnItemThatRaisesOneHeroOpensThePickerFromTheInventoryAndIsUsedOnTheHeroChosen()
    {
        TestGame.EnterGame();
        // cell_15 holds the item that opens the hero picker, labelled with its name and count of
        // 1.
        TestGame.Run("click inventoryButton", "wait 0.2", "click cell_15");
        var picker = CommonObjects.Inst.heroList.Component;
        Assert.Equal("培元丹x1", picker.String1);
        var cards = picker.alloter.GetAvailableItems().Select(i => i.GetComponent<HeroListCardVC>()).ToList();
        Assert.Equal(new[] { "苏文", "秦武" }, cards.Select(c => c.Hero.Name));
        // Each picker card binds its property line to Power through the given format.
        var prop = cards[1].propAlloter.GetAvailableItems().Single().GetComponent<M4u.M4uTextBinding>();
        Assert.Equal("Power", prop.Path);
        Assert.Equal("属性{0}", prop.Format);

        // Choosing the second card sends dj202 with num 1 for mk002, drops the count to 0 and
        // removes the item from the inventory. Only mk002's riser shows a gain.
        TestGame.Run("click HeroListVC/alloter/itemPrefab_1", "wait 0.3");
        Assert.Contains(log, l => l.Contains("\"props_id\":\"dj202\",\"num\":1,\"hero_id\":\"mk002\""));
        Assert.Equal("培元丹x0", picker.String1);
        Assert.DoesNotContain(CommonObjects.Inst.inventory.Component.itemList.GetComponentsInChildren<ItemVC>(), c => c.itemId == "dj202");
        var risen = cards.Select(c => c.GetComponentInChildren<HeroPropRewardRiser>().itemAlloter.GetAvailableItems().Select(g => g.GetComponentInChildren<Text>().text));
        Assert.Equal(new[] { "", "智力 +3" }, risen.Select(t => string.Join(",", t)));
        TestGame.Run("click HeroListVC/closeButton");
        Assert.False(picker.gameObject.activeSelf);
    }

    [Fact]
    public void NewHeroesShowInTheUnlockPopupOneAfterAnother()
    {
        TestGame.EnterGame();
        // Claiming the main mission reward unlocks mk003, and the popup shows it with its first
        // book.
        TestGame.Run("call mainMissionNotice MainMissionNotice.OnClick",
            "call MainMissionWindowVC MainMissionWindowVC.OnClick_GetReward", "wait 0.2");
        var popup = CommonObjects.Inst.unlockNewHero.Component;
        Assert.Equal("柳三变", popup.unlockHero.Hero.Name);
        Assert.True(RecordManager.rec.heroMap.ContainsKey("mk003"));
        Assert.Equal("六韬", ((BookVM)popup.unlockHero.bookCardAlloter.GetAvailableItems()[0].GetComponent<M4u.M4uContextRoot>().Context).Name);

        // Two more ids are queued while mk003 is shown. TryShow keeps mk003, and each close shows
        // the next id in order until the last close hides the popup.
        RecordManager.Inst.newUnlockHero.AddRange(new[] { "mk001", "mk002" });
        popup.TryShow();
        Assert.Equal("mk003", popup.HeroId);
        popup.OnClick_Close();
        Assert.Equal("苏文", popup.unlockHero.Hero.Name);
        Assert.Equal(2, popup.unlockHero.bookCardAlloter.GetAvailableItems().Count);
        popup.OnClick_Close();
        Assert.Equal("mk002", popup.HeroId);
        popup.OnClick_Close();
        Assert.False(popup.gameObject.activeSelf);
    }
}
