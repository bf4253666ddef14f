// Yamen arena and its cross-server mode: the arena's
// main menu and its parts, the battle with its popups, the cross-server event and the charge list view,
// reached through the city's yamen button and the home screen's activity bar.
using System.IO;
using System.Linq;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using Xunit;

public class YamenTests : LoggedTest
{
    /// <summary>
    /// The arena view is a shared object reached through CommonObjects, and every test reads its
    /// parts (main, battle, rank, message, heroList, battleEnd) through this property.
    /// </summary>
    static YamenVC Yamen { get { return CommonObjects.Inst.yamen.Component; } }

    /// <summary>From the start through the city's yamen button; replies may take the place of the stand-in's.</summary>
    static void ToYamen(params (string file, string json)[] replies)
    {
        // Each wait lets the state change finish before the next button is looked up by name.
        TestGame.EnterGame(replies);
        TestGame.Run("click cityButton", "wait 0.3", "click yamenButton", "wait 0.3");
    }

    /// <summary>Picks the first hero of the open hero list, which sends it into battle.</summary>
    static void PickFirstHero()
    {
        // "call" runs the named method on the component found at the path; itemPrefab_0 is the
        // first card the hero list's alloter created.
        TestGame.Run("call YamenVC/heroList/alloter/itemPrefab_0 BattleHeroListCardVC.OnClick_Fight", "wait 0.3");
    }

    /// <summary>The stand-in's yamen replies with one module's reply changed.</summary>
    static (string, string) YamenReplies(string module, string field, JToken value)
    {
        var replies = JObject.Parse(File.ReadAllText(Path.Combine(GameServer.DefaultRepliesDir(), "yamen.json")));
        replies[module][field] = value;
        return ("yamen.json", replies.ToString());
    }

    bool Sent(string address, string module)
    {
        // The two checks search the whole log separately, so they can match lines from different
        // requests; the gvg test clears the log first when only the latest request counts.
        return log.Any(l => l.EndsWith("/" + address + "/")) && log.Any(l => l.StartsWith("RawData {\"module\":\"" + module + "\""));
    }

    [Fact]
    public void TheArenaOpensWithItsMapAndAPickedHeroGoesIntoBattle()
    {
        ToYamen();
        Assert.Equal(GameStateEnum.Yamen, GameStateManager.Inst.curGameStateType);
        Assert.True(Sent("yamen", "enter"));
        // Score 120 and Green 30 come from the stock enter reply; later tests compare against
        // these starting values.
        Assert.Equal(120, Yamen.main.Score);
        Assert.Equal(30, Yamen.main.Green);
        Assert.False(Yamen.main.InBattle);

        // Join opens the hero list: the first card can fight, while the second has already fought
        // and can only be restored.
        Yamen.main.OnClick_Join();
        var cards = Yamen.heroList.alloter.GetAvailableItems().Select(i => i.GetComponent<BattleHeroListCardVC>()).ToList();
        Assert.True(cards[0].Usable);
        Assert.True(cards[1].Restorable);
        PickFirstHero();
        // The join request carries the picked hero's id, and the view swaps the main menu for the
        // battle.
        Assert.Contains(log, l => l.StartsWith("RawData {\"module\":\"join\",\"extension\":{\"hero_id\":\"mk001\""));
        Assert.False(Yamen.main.gameObject.activeSelf);
        Assert.True(Yamen.battle.gameObject.activeSelf);
        Assert.Equal("王子墨", Yamen.battle.EnemyName);
        Assert.Equal(3, Yamen.battle.EnemyAliveHeroSn);
        Assert.Equal(400, Yamen.battle.enemyHero[0].YamenHero.Hp);

        // Closing the battle goes back to the main menu with InBattle still off.
        Yamen.battle.OnClick_Close();
        TestGame.Wait(0.3f);
        Assert.True(Yamen.main.gameObject.activeSelf);
        Assert.False(Yamen.main.InBattle);
    }

    [Fact]
    public void ARefusedEnterKeepsTheCity()
    {
        // A refused enter reply (status 1001) leaves the game in the City state instead of
        // switching to the arena.
        ToYamen(("yamen.json", "{\"enter\":{\"_status\":1001}}"));
        Assert.Equal(GameStateEnum.City, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void RankRewardsMessagesAndTheirFightsReachTheServerWithTheirTargets()
    {
        ToYamen();
        Yamen.main.OnClick_Rank();
        TestGame.Wait(0.3f);
        var entries = Yamen.rank.alloter.GetAvailableItems().Select(i => i.GetComponent<RankEntryVC>()).ToList();
        Assert.Equal("王子墨", entries[0].Name);
        Assert.Equal("2", Yamen.rank.myRank.Rank);
        // Claiming the rank reward raises the record's gold to 700, and FinishGet leaves 8 of item
        // dj001.
        Yamen.rank.OnClick_Reward();
        TestGame.Wait(0.3f);
        Assert.Equal("领取成功", TestGame.Message());
        Assert.Equal(700, RecordManager.rec.gold);
        Yamen.rank.OnClick_FinishGet();
        TestGame.Wait(0.3f);
        Assert.Equal(8, RecordManager.Inst.func_GetPropsNumber_hx("dj001"));

        // The message view loads three lists, for messages, the log and defends, each after its
        // own click; each assertion reads the text of the first row.
        Yamen.main.OnClick_Message();
        TestGame.Wait(0.3f);
        Assert.Equal("王子墨 击败1人 积分-5", Yamen.message.alloter.GetAvailableItems()[0].GetComponent<Text>().text);
        Yamen.message.OnClick_Log();
        TestGame.Wait(0.3f);
        Assert.Equal("李青 击败3人 积分20", Yamen.message.alloter.GetAvailableItems()[0].GetComponent<Text>().text);
        Yamen.message.OnClick_Defend();
        TestGame.Wait(0.3f);
        // Revenge on the first defend row opens the hero list, and picking a hero sends fuchou
        // with that row's user id; the battle then replaces the message view.
        Yamen.message.OnClick_Revenge(0);
        PickFirstHero();
        Assert.Contains(log, l => l.StartsWith("RawData {\"module\":\"fuchou\",\"extension\":{\"hero_id\":\"mk001\",\"user_id\":\"10002\""));
        Assert.True(Yamen.battle.gameObject.activeSelf);
        Assert.False(Yamen.message.gameObject.activeSelf);

        Yamen.battle.OnClick_Close();
        Yamen.main.OnClick_Message();
        Yamen.message.OnClick_Foe();
        TestGame.Wait(0.3f);
        // Hunt on the first foe row follows the same path but sends the zhuisha module.
        Yamen.message.OnClick_Hunt(0);
        PickFirstHero();
        Assert.Contains(log, l => l.StartsWith("RawData {\"module\":\"zhuisha\",\"extension\":{\"hero_id\":\"mk001\",\"user_id\":\"10002\""));

        Yamen.battle.OnClick_Close();
        Yamen.main.OnClick_Message();
        // Search reads the id typed into the search input, and Challenge on the found player sends
        // tiaozhan with that id; over revenge, hunt and challenge the dj001 count falls from 8 to
        // 4.
        TestGame.Run("set YamenVC/message/searchInput InputField.text 10009", "call YamenVC/message YamenMsgVC.OnClick_Search", "wait 0.3");
        Assert.Equal("王子墨", Yamen.message.FoundName);
        Yamen.message.OnClick_Challenge();
        PickFirstHero();
        Assert.Contains(log, l => l.StartsWith("RawData {\"module\":\"tiaozhan\",\"extension\":{\"hero_id\":\"mk001\",\"user_id\":\"10009\""));
        Assert.Equal(4, RecordManager.Inst.func_GetPropsNumber_hx("dj001"));
    }

    [Fact]
    public void AHeroThatHasFoughtIsRestoredWithAnItemAndLeavingGoesBackToTheCity()
    {
        ToYamen();
        Yamen.main.OnClick_Join();
        // Restoring the second card asks through the shared single-item popup. Yes sends restore,
        // spends dj004 down to 0, empties the record's out map and makes the card usable again.
        TestGame.Run("call YamenVC/heroList/alloter/itemPrefab_1 BattleHeroListCardVC.OnClick_Restore");
        Assert.Equal("再次出战", CommonObjects.Inst.useItemSingle.Component.ActionName);
        TestGame.Run("call UseItemSingleVC UseItemSingleVC.OnClick_Yes", "wait 0.3");
        Assert.True(Sent("yamen", "restore"));
        Assert.Equal(0, RecordManager.Inst.func_GetPropsNumber_hx("dj004"));
        Assert.Empty(RecordManager.rec.yamenMap.outMap);
        Assert.True(Yamen.heroList.alloter.GetAvailableItems()[1].GetComponent<BattleHeroListCardVC>().Usable);

        // Out sends the out request and returns to City.
        Yamen.main.OnClick_Out();
        TestGame.Wait(0.3f);
        Assert.True(Sent("yamen", "out"));
        Assert.Equal(GameStateEnum.City, GameStateManager.Inst.curGameStateType);
    }

    /// <summary>Into the battle, then an attack on the first enemy, confirmed past the unbought boosts.</summary>
    static YamenBattleVC Attack(params (string file, string json)[] replies)
    {
        // Attacking without bought boosts opens a confirm, which Yes accepts; the 3-second wait
        // gives the battle reply time to arrive and the result to show.
        ToYamen(replies);
        Yamen.main.OnClick_Join();
        PickFirstHero();
        Yamen.battle.OnClick_EanemyHero(0);
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        TestGame.Wait(3);
        return Yamen.battle;
    }

    [Fact]
    public void AWonBattleShowsTheResultThenTheBoostsAndTheStreakCards()
    {
        // The win reports 400 damage dealt and 200 taken with a streak of 3, and the score rises
        // from 120 at enter to 130.
        var battle = Attack();
        Assert.True(battle.battleResult.gameObject.activeSelf);
        Assert.True(battle.battleResult.IsWin);
        Assert.Equal(400, battle.battleResult.PlayerDamage);
        Assert.Equal(200, battle.battleResult.EnemyDamage);
        Assert.Equal(3, battle.battleResult.Streak);
        Assert.Equal(130, battle.Score);

        // Clicking the result opens both the boost panel and the streak-card panel, and sends the
        // card request.
        battle.battleResult.OnClick();
        TestGame.Wait(0.3f);
        Assert.True(battle.upgrade.gameObject.activeSelf);
        Assert.True(battle.streakReward.gameObject.activeSelf);
        Assert.True(Sent("yamen", "card"));
        Assert.Equal("攻击+10%", battle.upgrade.boostButtons[2].Text);
        // skipUpgrade is a toggle, so two clicks return it to off.
        TestGame.Run("click skipUpgrade");
        Assert.True(battle.upgrade.skipUpgrade.isOn);
        TestGame.Run("click skipUpgrade");
        Assert.False(battle.upgrade.skipUpgrade.isOn);

        // The third boost button sends gain with key "3", and green drops from 30 at enter to 25,
        // so this boost takes 5.
        TestGame.Run("click upgrade/boost2/button", "wait 0.3");
        Assert.Contains(log, l => l.StartsWith("RawData {\"module\":\"gain\",\"extension\":{\"hero_id\":\"\",\"user_id\":\"\",\"key\":\"3\""));
        Assert.Equal(25, RecordManager.rec.yamenMap.green);
        // Choosing the third card draws its reward, brings hero mk001's book exp to 1040 and turns
        // every card face up.
        TestGame.Run("click card2/button", "wait 3");
        Assert.Equal("书籍经验×40", battle.streakReward.RewardText);
        Assert.True(battle.streakReward.cards[2].IsSelect);
        Assert.Equal(1040, RecordManager.rec.heroMap["mk001"].bookExp);
        Assert.True(battle.streakReward.cards.All(c => c.IsFaceUp));

        // Closing the card panel also hides the boost panel; the bought boost shows as DmgBonus
        // 10, and two enemy heroes remain active.
        TestGame.Run("click streakReward/closeButton", "wait 2");
        Assert.False(battle.upgrade.gameObject.activeSelf);
        Assert.Equal(10, battle.DmgBonus);
        Assert.Equal(2, battle.enemyHero.Count(e => e.gameObject.activeSelf));
    }

    [Fact]
    public void AttackingTheFirstEnemyWithoutBoostsAsksFirst()
    {
        ToYamen();
        Yamen.main.OnClick_Join();
        PickFirstHero();
        // Attacking without boosts asks first, and No cancels, so no battle request is logged.
        Yamen.battle.OnClick_EanemyHero(0);
        Assert.Equal("未购买临时属性加成，是否继续战斗？", CommonObjects.Inst.confirm.Component.Text);
        CommonObjects.Inst.confirm.Component.OnClick_No();
        TestGame.Wait(0.3f);
        Assert.False(Sent("yamen", "battle"));
    }

    [Fact]
    public void ALostBattleDrainsTheHeroAndOffersNoBoostOrCard()
    {
        // With code 1100 in the battle reply the fight is lost: the streak resets to 0, neither
        // the boost panel nor the card panel opens, and the hero's HP slider reads 0.
        var battle = Attack(YamenReplies("battle", "code", "1100"));
        Assert.False(battle.battleResult.IsWin);
        Assert.Equal(0, battle.battleResult.Streak);
        battle.battleResult.OnClick();
        TestGame.Wait(0.3f);
        Assert.False(battle.upgrade.gameObject.activeSelf);
        Assert.False(battle.streakReward.gameObject.activeSelf);
        Assert.Equal(0, battle.myHPSlider.Value);
    }

    [Fact]
    public void TheCrossServerEventSwitchesTheArenaToGvgWhereATrainingBattleEndsWithTheEndPopup()
    {
        TestGame.EnterGame();
        // The home screen's kf button opens the YamenActivity state, and its first card reports
        // the event as in time.
        TestGame.Run("click kfButton", "wait 0.3");
        Assert.Equal(GameStateEnum.YamenActivity, GameStateManager.Inst.curGameStateType);
        var card = TestGame.Get<YamenActivityCardVC>("YamenActivityVC/alloter/itemPrefab_0");
        Assert.True(card.Istime);
        // Entering from the activity card puts the arena in KF mode, so the enter request goes to
        // the gvg address.
        TestGame.Run("click YamenActivityVC/alloter/itemPrefab_0", "wait 0.3");
        Assert.Equal(GameStateEnum.Yamen, GameStateManager.Inst.curGameStateType);
        Assert.Equal(YamenKF.KF, Yamen.kf);
        Assert.True(Sent("gvg", "enter"));

        Yamen.main.OnClick_Join();
        PickFirstHero();
        Assert.Equal(90, Yamen.battle.EnemyScore);
        Yamen.battle.OnClick_EanemyHero(1);
        CommonObjects.Inst.confirm.Component.OnClick_Yes();
        TestGame.Wait(3);
        Assert.Equal(130, RecordManager.rec.gvgMap.score);
        // In this mode clicking the result opens the end popup and returns to the main menu with
        // the battle hidden.
        Yamen.battle.battleResult.OnClick();
        Assert.True(Yamen.battleEnd.gameObject.activeSelf);
        Assert.True(Yamen.battleEnd.IsWin);
        Assert.True(Yamen.main.gameObject.activeSelf);
        Assert.False(Yamen.battle.gameObject.activeSelf);

        // The log is cleared so that Sent can only see the re-enter request sent by the end
        // popup's Yes.
        log.Clear();
        Yamen.battleEnd.OnClick_Yes();
        TestGame.Wait(0.3f);
        Assert.True(Sent("gvg", "enter"));
        Assert.False(Yamen.main.InBattle);
        // Leaving from gvg sends KF_out and returns to the activity state, not the city.
        Yamen.main.OnClick_Out();
        TestGame.Wait(0.3f);
        Assert.True(Sent("gvg", "KF_out"));
        Assert.Equal(GameStateEnum.YamenActivity, GameStateManager.Inst.curGameStateType);

        // Entering again through the city's yamen button switches kf back to Yamen and sends the
        // ordinary yamen enter.
        TestGame.Run("click homeButton", "wait 0.3", "click cityButton", "wait 0.3", "click yamenButton", "wait 0.3");
        Assert.Equal(YamenKF.Yamen, Yamen.kf);
        Assert.True(Sent("yamen", "enter"));

        // The event ends while the player is away: its card no longer shows it in time.
        TestGame.Run("call YamenVC/main YamenMainVC.OnClick_Out", "wait 0.3", "click homeButton", "wait 0.3");
        // Moving gvg.end to sixty seconds before the simulated server time makes the activity card
        // report the event as out of time when the screen is opened again.
        RecordManager.Inst.gvg.end = NetConfigManager.Inst.SimServerTime - 60;
        TestGame.Run("click kfButton", "wait 0.3");
        Assert.False(card.Istime);
    }

    /// <summary>From home into the cross-server arena, where the first hero (苏文) goes into battle and wins.</summary>
    static void CrossServerAttack()
    {
        // Runs from whatever screen is showing, as long as it has a home button: it enters the
        // arena from the activity card, attacks enemy 1, confirms and clicks the result.
        TestGame.Run("click homeButton", "wait 0.3", "click kfButton", "wait 0.3",
            "click YamenActivityVC/alloter/itemPrefab_0", "wait 0.3", "call YamenVC/main YamenMainVC.OnClick_Join");
        PickFirstHero();
        TestGame.Run("call YamenVC/battle YamenBattleVC.OnClick_EanemyHero 1", "call ConfirmWindowVC ConfirmWindowVC.OnClick_Yes", "wait 3",
            "call YamenVC/battle/battleResult YamenBattleResultVC.OnClick", "wait 0.3");
    }

    [Fact]
    public void ACrossServerBattleAfterAnOwnServerOneEndsWithItsOwnHero()
    {
        ToYamen();
        // One chained Run restores the second hero, fights with it on the own server, then closes
        // and leaves; the join line proves that mk002 was the hero sent.
        TestGame.Run("call YamenVC/main YamenMainVC.OnClick_Join", "call YamenVC/heroList/alloter/itemPrefab_1 BattleHeroListCardVC.OnClick_Restore",
            "call UseItemSingleVC UseItemSingleVC.OnClick_Yes", "wait 0.3", "call YamenVC/heroList/alloter/itemPrefab_1 BattleHeroListCardVC.OnClick_Fight",
            "wait 0.3", "call YamenVC/battle YamenBattleVC.OnClick_EanemyHero 0", "call ConfirmWindowVC ConfirmWindowVC.OnClick_Yes", "wait 3",
            "call YamenVC/battle YamenBattleVC.OnClick_Close", "call YamenVC/main YamenMainVC.OnClick_Out", "wait 0.3");
        Assert.Contains(log, l => l.StartsWith("RawData {\"module\":\"join\",\"extension\":{\"hero_id\":\"mk002\""));
        CrossServerAttack();
        Assert.Equal("苏文", Yamen.battleEnd.Hero.Name);
    }

    [Fact]
    public void OutsideTrainingACrossServerStreakDrawsTheCardsOfTheCrossServerHero()
    {
        // Mode 0 in gvg.json's battle record makes the cross-server win open the streak-card
        // panel, and the card request names hero mk001.
        var replies = JObject.Parse(File.ReadAllText(Path.Combine(GameServer.DefaultRepliesDir(), "gvg.json")));
        replies["battle"]["record"]["mode"] = 0;
        TestGame.EnterGame(("gvg.json", replies.ToString()));
        CrossServerAttack();
        Assert.True(Yamen.battle.streakReward.gameObject.activeSelf);
        Assert.Contains(log, l => l.StartsWith("RawData {\"module\":\"card\",\"extension\":{\"hero_id\":\"mk001\""));
    }

    [Fact]
    public void TheChargeListViewShowsTheAccumulatedChargeRows()
    {
        TestGame.EnterGame();
        // The urank tab opens the charge list view; its rows come from the stock reply, paying 60
        // and 300, and the activity list is hidden while the view shows.
        TestGame.Run("click kfButton", "wait 0.3", "click tabs/urank");
        var rows = TestGame.Get<YamenURankViewVC>("urankView").alloter.GetAvailableItems()
            .Select(i => i.GetComponent<ChargeReward_AccumulatedChargeItemVC>()).ToList();
        Assert.Equal(new[] { 60, 300 }, rows.Select(r => r.Pay));
        Assert.Equal(10, rows[0].Gold);
        Assert.Equal(TaskStatus.InProgress, rows[0].Status);
        Assert.False(CommonObjects.Inst.yamenActivity.Component.alloter.gameObject.activeSelf);
    }
}
