// Campaign: the chapter map and its
// stories, a stage fight played to its end, and the chapter boss through the shared boss-fight widget,
// with the refusals and branches they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests walk from the city to the chapter map. They then set fields of RecordManager.rec.battleMap
/// by hand to place the player at a stage or the boss before clicking.
/// </summary>
public class CampaignTests : LoggedTest
{
    /// <summary>From the start to the chapter map, through the city's campaign button.</summary>
    static CampaignVC ToCampaign(params (string file, string json)[] replies)
    {
        TestGame.EnterGame(replies);
        // The long waits give the city and the map time to load before their buttons are looked
        // up.
        TestGame.Run("click cityButton", "wait 0.5", "click campaignButton", "wait 3");
        return TestGame.Get<CampaignVC>("CampaignVC");
    }

    /// <summary>The stage fight of the current step, its story already read.</summary>
    static FightVC ToFight(params (string file, string json)[] replies)
    {
        var campaign = ToCampaign(replies);
        // Marking the story as read before the click makes point5 open the fight at once instead
        // of playing the stage dialogue.
        RecordManager.rec.battleMap.atk_read = 1;
        TestGame.Run("click point5");
        return CommonObjects.Inst.fightVC.Component;
    }

    /// <summary>The chapter boss, reached from the boss point once the record stands at it, past its dialogue.</summary>
    static BossVC ToBoss(params (string file, string json)[] replies)
    {
        var campaign = ToCampaign(replies);
        var map = RecordManager.rec.battleMap;
        // Stage 5 is where the boss point responds. UpdateUI re-reads the hand-edited record, and
        // boss_blood 60000 is the boss health the fight shows as full.
        map.stage = 5;
        map.boss_blood = 60000;
        campaign.UpdateUI();
        TestGame.Run("click fightPointParent/boss");
        Assert.Equal("哪来的小官，也敢闯我黑风寨！", campaign.dialogue.Content);
        // Skipping ends the dialogue at once, but the switch to the Boss state still needs a short
        // wait.
        campaign.dialogue.OnClick_Skip();
        TestGame.Wait(0.2f);
        Assert.Equal(GameStateEnum.Boss, GameStateManager.Inst.curGameStateType);
        return CommonObjects.Inst.bossVC.Component;
    }

    static bool[] PointsShown(CampaignVC campaign)
    {
        // Inactive points are included, so the array has one entry per point in hierarchy order.
        // The default record shows five of the six.
        return campaign.fightPointParent.GetComponentsInChildren<FightPointVC>(true).Select(p => p.gameObject.activeSelf).ToArray();
    }

    static string Battle(string module, string json)
    {
        // Wraps a reply under its module key. For example, Battle("battle_stage", "{...}") gives
        // {"battle_stage":{...}}, ready to use as a battle.json override.
        return "{\"" + module + "\":" + json + "}";
    }

    [Fact]
    public void TheMapShowsTheChapterAndItsStagePointsAndTheFirstReadOpensTheStageStory()
    {
        var campaign = ToCampaign();
        Assert.Equal("平定山寇", campaign.chapterName.text);
        Assert.StartsWith("青州山寇作乱", campaign.storyText.text);
        // Point 4 is passed and point 5 is being fought, so the sixth point stays hidden until the
        // stage moves on.
        Assert.Equal(new[] { true, true, true, true, true, false }, PointsShown(campaign));
        Assert.True(TestGame.Find("point4/passedNode").activeSelf);
        Assert.True(TestGame.Find("point5/fightingNode").activeSelf);
        campaign.ShowChapterStory();
        Assert.Equal("平定山寇", campaign.chapterStory.chapterTitle.text);

        // The first click on an unread stage sends battle_atk_read, sets atk_read to 1 in the
        // record and plays the stage dialogue. The fight opens only after the last line.
        TestGame.Run("click point5", "wait 0.2");
        Assert.Contains(log, l => l.StartsWith("RawData") && l.Contains("battle_atk_read"));
        Assert.Equal(1, RecordManager.rec.battleMap.atk_read);
        Assert.Equal("寨门紧闭，墙头满是弓手。", campaign.dialogue.Content);
        campaign.dialogue.OnClick_Next();
        Assert.Equal("苏明远", campaign.dialogue.RoleName);
        Assert.False(CommonObjects.Inst.fightVC.Inst.activeSelf);
        campaign.dialogue.OnClick_Next();
        Assert.True(CommonObjects.Inst.fightVC.Inst.activeSelf);

        CommonObjects.Inst.fightVC.Inst.SetActive(false);
        log.Clear();
        // With atk_read now 1, the fight button sends no read request and plays no dialogue.
        campaign.OnClick_Fight(null);
        Assert.DoesNotContain(log, l => l.Contains("battle_atk_read"));
        Assert.True(CommonObjects.Inst.fightVC.Inst.activeSelf);
    }

    [Fact]
    public void EarlyChaptersFightWithoutAStoryAndTheLastChapterCannotBeFought()
    {
        // This override answers the read request with chapter 3, and the record's chapter is also
        // set to 3 for the click. In that chapter the fight opens with no dialogue, while chapter
        // 5 below is refused as the last chapter.
        var campaign = ToCampaign(("battle.json", Battle("battle_atk_read", "{\"record\":{\"battleMap\":{\"chapter\":3,\"stage\":4,\"atk_read\":1}}}")));
        RecordManager.rec.battleMap.chapter = 3;
        campaign.OnClick_Fight(null);
        TestGame.Wait(0.2f);
        Assert.False(campaign.dialogue.gameObject.activeSelf);
        Assert.True(CommonObjects.Inst.fightVC.Inst.activeSelf);

        CommonObjects.Inst.fightVC.Inst.SetActive(false);
        RecordManager.rec.battleMap.chapter = 5;
        campaign.OnClick_Fight(null);
        Assert.Equal("已是最后一章，敬请期待", TestGame.Message());
        Assert.False(CommonObjects.Inst.fightVC.Inst.activeSelf);
    }

    [Fact]
    public void AStageFightPlaysToTheEndShowsTheRewardsAndMovesTheStageOn()
    {
        var fight = ToFight();
        Assert.Equal("山寇", fight.enemyName.text);
        Assert.Equal("2600", fight.enemyForce.text);
        Assert.Equal("黑风寨前", fight.StageName);
        Assert.Equal(3000, fight.enemySoldier.Value);
        Assert.Equal(5000, fight.enemySoldier.maxValue);
        Assert.Equal(20000, fight.playerSoldier.Value);

        // The fight plays out over time. After one second the enemy count lies between 1 and 2999
        // and no result shows; after three seconds in all, the win node is up.
        TestGame.Run("click startFightButton");
        TestGame.Wait(1);
        Assert.InRange(fight.enemySoldier.Value, 1, 2999);
        Assert.False(fight.winNode.activeSelf);
        TestGame.Wait(2);
        Assert.True(fight.winNode.activeSelf);
        Assert.Equal(0, fight.enemySoldier.Value);
        // 17400 is 20000 less 2600, the same figure as the enemy force shown before the fight. The
        // copper reward brings copper to 21500.
        Assert.Equal(17400, fight.playerSoldier.Value);
        var reward = fight.rewardAlloter.GetAvailableItems().Single().GetComponent<ItemVC>();
        Assert.Equal("铜钱", reward.Item.Name);
        Assert.Equal(21500, RecordManager.rec.copper);

        // Closing the win node returns to the map, where the sixth point now shows and point 5 is
        // marked passed.
        TestGame.Run("click winNode/button");
        Assert.False(fight.gameObject.activeSelf);
        var campaign = CommonObjects.Inst.campaignVC.Component;
        Assert.Equal(new[] { true, true, true, true, true, true }, PointsShown(campaign));
        Assert.True(TestGame.Find("point5/passedNode").activeSelf);
    }

    [Fact]
    public void AFightIsRefusedWithoutSoldiersAndALostOrRefusedFightEndsAsTheReplySays()
    {
        // This override answers the stage fight with code 1201 and zero soldiers, and leaves the
        // enemy with 1200 soldiers.
        var fight = ToFight(("battle.json", Battle("battle_stage", "{\"code\":\"1201\",\"resource\":{\"soldier\":0}," +
            "\"record\":{\"battleMap\":{\"chapter\":4,\"stage\":4,\"step\":1,\"power\":2600,\"soldiers\":1200,\"boss_heroMap\":{}}}}")));
        // With no soldiers the start button is refused in the client with a message, and no
        // battle_stage request is sent.
        RecordManager.rec.soldier = 0;
        log.Clear();
        TestGame.Run("click startFightButton");
        Assert.Equal("你的灵力不足！", TestGame.Message());
        Assert.DoesNotContain(log, l => l.Contains("battle_stage"));

        // Once soldiers are restored the request goes out, and the 1201 reply plays out as a loss
        // with the enemy at 1200.
        RecordManager.rec.soldier = 800;
        TestGame.Run("click startFightButton");
        TestGame.Wait(3);
        Assert.True(fight.loseNode.activeSelf);
        Assert.False(fight.winNode.activeSelf);
        Assert.Equal(1200, fight.enemySoldier.Value);
        TestGame.Run("click loseNode/button");
        Assert.False(fight.gameObject.activeSelf);

        // A reply holding only an error status shows neither result; the close button becomes the
        // way out.
        fight = ToFight(("battle.json", Battle("battle_stage", "{\"_status\":1001}")));
        TestGame.Run("click startFightButton");
        TestGame.Wait(3);
        Assert.False(fight.loseNode.activeSelf || fight.winNode.activeSelf);
        Assert.True(fight.closeButton.gameObject.activeSelf);
    }

    [Fact]
    public void AutoContinueNeedsThePaidAddOnAndThenFightsTheNextStepByItself()
    {
        var fight = ToFight();
        // Without the add-on the auto-continue toggle is hidden. Turning it on anyway opens the
        // buy prompt, switches it back off and leaves isFight false.
        Assert.False(fight.fightToggle.gameObject.activeSelf);
        fight.fightToggle.isOn = true;
        Assert.Equal("尚未购买该功能，是否前往购买？", CommonObjects.Inst.confirm.Component.Text);
        Assert.False(fight.fightToggle.isOn);
        Assert.False(fight.isFight);

        // This next-step reply has code 1200, 19000 soldiers and empty rewards. Its record moves
        // to step 1 with the story read, so the chained fight needs no dialogue.
        var nextStep = "{\"code\":\"1200\",\"resource\":{\"soldier\":19000},\"reward\":{\"resource\":{},\"props\":{}}," +
            "\"record\":{\"battleMap\":{\"chapter\":4,\"stage\":4,\"step\":1,\"power\":2600,\"soldiers\":3000,\"atk_read\":1,\"boss_heroMap\":{}}}}";
        ToCampaign(("battle.json", Battle("battle_stage", nextStep)));
        // ProductMiShu 1 counts as owning the add-on, so the fight opens with the toggle already
        // on.
        RecordManager.rec.chargeMap.ProductMiShu = 1;
        RecordManager.rec.battleMap.step = 0;
        RecordManager.rec.battleMap.atk_read = 1;
        CommonObjects.Inst.campaignVC.Component.OnClick_Fight(null);
        fight = CommonObjects.Inst.fightVC.Component;
        Assert.True(fight.fightToggle.isOn);

        TestGame.Run("click startFightButton");
        TestGame.Wait(3);
        Assert.True(fight.winNode.activeSelf);
        log.Clear();
        // About 1.6 seconds after the win, the next battle_stage request is sent on its own. The
        // fight screen stays open and the win node is hidden again.
        TestGame.Wait(1.6f);
        Assert.Contains(log, l => l.StartsWith("RawData") && l.Contains("battle_stage"));
        Assert.True(fight.gameObject.activeSelf);
        Assert.False(fight.winNode.activeSelf);
        // Clicking the toggle off stops the chain and clears isFight.
        TestGame.Run("click fightToggle");
        Assert.False(fight.isFight);
    }

    [Fact]
    public void TheBossFallsToAChosenHeroUnlocksAPrisonerAndOpensTheNextChapterStory()
    {
        var boss = ToBoss();
        Assert.Equal("黑风寨主", boss.fight.BossName);
        Assert.Equal(60000, boss.fight.hpSlider.Value);
        Assert.Equal("60000/60000", boss.fight.hpSlider.text.text);
        Assert.Equal("苏文", boss.fight.Hero.Name);

        boss.fight.OnClick_ChangeHero();
        var cards = CommonObjects.Inst.battleHerolist.Component.alloter.GetAvailableItems().Select(i => i.GetComponent<BattleHeroListCardVC>()).ToList();
        // Only the first hero card is usable. The request sent from the second card carries its
        // hero id mk002.
        Assert.Equal(new[] { true, false }, cards.Select(c => c.Usable));
        cards[1].OnClick_Fight();
        TestGame.Wait(0.2f);
        Assert.Contains(log, l => l.StartsWith("RawData") && l.Contains("battle_boss") && l.Contains("mk002"));
        Assert.False(CommonObjects.Inst.battleHerolist.Inst.activeSelf);
        TestGame.Wait(2);
        // The default boss reply brings the boss to 0 health and gives a single gold reward,
        // bringing gold to 600.
        Assert.Equal(0, boss.fight.hpSlider.Value);
        Assert.True(boss.rewardButton.gameObject.activeSelf);
        Assert.Equal("元宝", boss.rewardAlloter.GetAvailableItems().Single().GetComponent<ItemVC>().Item.Name);
        Assert.Equal(600, RecordManager.rec.gold);

        // Claiming shows the freed prisoner and stores its id pr005 locally under
        // LAST_UNLOCK_PRISONER_ID. Closing that panel returns to the Campaign state and opens the
        // next chapter's story, whose title the chapter name now matches.
        TestGame.Run("click rewardButton");
        Assert.Equal("黑风寨主", boss.unlockPrisoner.PrisonerName);
        Assert.Equal("pr005", LocalSaveManager.Inst.GetString(LocalSaveManager.LAST_UNLOCK_PRISONER_ID));
        boss.unlockPrisoner.OnClick_Close();
        TestGame.Wait(0.2f);
        Assert.Equal(GameStateEnum.Campaign, GameStateManager.Inst.curGameStateType);
        var campaign = CommonObjects.Inst.campaignVC.Component;
        Assert.True(campaign.chapterStory.gameObject.activeInHierarchy);
        Assert.Equal("边关烽火", campaign.chapterStory.chapterTitle.text);
        Assert.Equal("边关烽火", campaign.chapterName.text);
    }

    [Fact]
    public void AUsedHeroIsRestoredWithTheItemAndTheStrongestUsableHeroAttacksByDefault()
    {
        var boss = ToBoss();
        // Raising mk002's force and rerunning InitFight still shows the first hero. After mk002 is
        // restored below, DefaultHero picks it.
        RecordManager.rec.heroMap["mk002"].force = 900;
        boss.fight.InitFight();
        Assert.Equal("苏文", boss.fight.Hero.Name);

        boss.fight.OnClick_ChangeHero();
        var list = CommonObjects.Inst.battleHerolist.Component;
        var used = list.alloter.GetAvailableItems()[1].GetComponent<BattleHeroListCardVC>();
        Assert.True(used.Restorable);
        // Restoring goes through the single-item dialog with the item dj004, whose count is 0 once
        // it is used.
        used.OnClick_Restore();
        Assert.Equal("万年灵乳", CommonObjects.Inst.useItemSingle.Component.Item.Name);
        CommonObjects.Inst.useItemSingle.Component.OnClick_Yes();
        TestGame.Wait(0.2f);
        Assert.Equal(0, RecordManager.Inst.func_GetPropsNumber_hx("dj004"));
        var cards = list.alloter.GetAvailableItems().Select(i => i.GetComponent<BattleHeroListCardVC>());
        Assert.Equal(new[] { true, true }, cards.Select(c => c.Usable));
        Assert.Equal("mk002", boss.DefaultHero());
    }

    [Fact]
    public void ABossThatSurvivesShowsTheDamageAndWithNoHeroLeftTheRestoreHint()
    {
        // This reply has code 1201, boss_blood 45000 and both heroes in boss_heroMap. 60000 less
        // 45000 gives the 15000 damage the report shows.
        var survives = "{\"code\":\"1201\",\"record\":{\"battleMap\":{\"chapter\":4,\"stage\":5,\"boss_blood\":45000," +
            "\"boss_heroMap\":{\"mk001\":1,\"mk002\":1}}}}";
        var boss = ToBoss(("battle.json", Battle("battle_boss", survives)));
        boss.fight.OnClick_Fight();
        TestGame.Wait(2);
        Assert.True(boss.damageNode.activeSelf);
        Assert.False(boss.rewardButton.gameObject.activeSelf);
        Assert.Equal(15000, boss.Damage);
        Assert.Equal(45000, boss.fight.hpSlider.Value);
        Assert.Equal("", boss.fight.Hero.heroId);

        // Closing the report hides it. About half a second later the hint to use the restore item
        // appears, since the reply listed both heroes as used.
        boss.OnClick_DamageReport();
        Assert.False(boss.damageNode.activeSelf);
        TestGame.Wait(0.6f);
        Assert.Equal("使用万年灵乳即可重置弟子出战次数！", TestGame.Message());
    }
}
