// Home and city: the home screen, the opening story, the city, main
// missions, settings and the shared popups. Widgets that only a screen's prefab holds (a mode button,
// the chat ticker, the top bar, a rule button) come from the screens' layouts.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests : LoggedTest
{
    /// <summary>From the start to the home screen of a new player, past the opening story.</summary>
    static HomeVC ToHome()
    {
        TestGame.EnterGame(TestGame.NewPlayer());
        TestGame.Get<CreatePlayerVC>("CreatePlayerVC").OnClick_OK();
        // The half-second waits let each reply and screen change finish, so the next screen is
        // present when Get looks it up by path.
        TestGame.Wait(0.5f);
        TestGame.Get<StoryVC>("StoryVC").OnClick_Skip();
        TestGame.Wait(0.5f);
        return TestGame.Get<HomeVC>("HomeVC");
    }

    [Fact]
    public void HomeFetchesItsDataShowsTheFlagsAndRefreshesOnRecordChanges()
    {
        // The stock player already has a role, so entering lands straight on home without the
        // create and story steps.
        TestGame.EnterGame();
        var home = TestGame.Get<HomeVC>("HomeVC");

        Assert.Contains(log, l => l.StartsWith("Send to http://127.0.0.1:") && l.EndsWith("/home/"));
        Assert.True(home.WifeEnable);
        Assert.True(home.ChildEnable);
        Assert.True(home.ManageMsg);
        Assert.Equal(HomeVC.PayStyleEnum.FirstPay, home.PayStyle);
        Assert.Equal("柳三变", home.Hero.Name);
        Assert.Equal("初入仕途", home.mainMissionNotice.MissionName);

        // Zeroing the three produce counters and then calling func_UpdateRecord_hx makes the home
        // view re-read the record; with all three at 0 the manage flag turns off.
        var produce = RecordManager.rec.produceMap;
        produce.business.times = produce.agriculture.times = produce.soldiers.times = 0;
        RecordManager.Inst.func_UpdateRecord_hx();
        Assert.False(home.ManageMsg);
    }

    [Fact]
    public void ModeButtonsOpenTheirStateOrShowTheUnlockCondition()
    {
        ToHome();
        // Each "click" acts on a named button, and the wait lets the state change finish before
        // curGameStateType is read.
        TestGame.Run("click cityButton", "wait 0.2");
        Assert.Equal(GameStateEnum.City, GameStateManager.Inst.curGameStateType);
        // The union button is locked for this player, so the click only puts the unlock condition
        // in the toast.
        TestGame.Run("click unionButton");
        Assert.Equal("解锁条件：官职达到6级", TestGame.Message());
        Assert.False(TestGame.Get<GameStateButton>("unionButton").Unlocked);
        // Clearing the log first means the next assertion can only match a home request sent by
        // returning home, not the one sent when the game was entered.
        log.Clear();
        TestGame.Run("click homeButton", "wait 0.2");
        Assert.Contains(log, l => l.EndsWith("/home/"));
        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);
        TestGame.Run("click manageButton", "wait 0.2");
        Assert.Equal(GameStateEnum.Manage, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void ANewPlayerSeesTheOpeningStoryThenTheTutorialStarts()
    {
        // This follows the same path as ToHome but stops at the story so it can be stepped
        // through.
        TestGame.EnterGame(TestGame.NewPlayer());
        TestGame.Get<CreatePlayerVC>("CreatePlayerVC").OnClick_OK();
        TestGame.Wait(0.5f);

        var story = TestGame.Get<StoryVC>("StoryVC");
        Assert.Equal("天下初定，朝廷广纳贤才。", story.dialogue.Content);
        story.dialogue.OnClick_Next();
        Assert.Equal("你金榜题名，初入仕途。", story.dialogue.Content);
        // The tutorial must not be reported finished while the story is still showing; skipping
        // both hides the story and logs the finish line.
        Assert.DoesNotContain("Tutorial finished", log);
        story.OnClick_Skip();
        Assert.False(story.gameObject.activeSelf);
        Assert.Contains("Tutorial finished", log);
    }

    [Fact]
    public void TheCityOpensItsEntriesAndShowsTheMailFlagAndTheChatTicker()
    {
        ToHome();
        // ToState switches to the city directly, without going through the city button.
        GameStateManager.Inst.ToState(GameStateEnum.City);
        TestGame.Wait(0.2f);
        var city = TestGame.Get<CityVC>("CityVC");
        var ticker = TestGame.Get<ChatBarVC>("CityVC/chatBar");
        Assert.Equal("王子墨: ", ticker.name.text);
        Assert.Equal("欢迎新人！", ticker.content.text);

        Assert.False(city.PlotEnable);
        Assert.False(city.NewMail);
        city.OnClick_Setting();
        Assert.True(CommonObjects.Inst.setting.Inst.activeSelf);
        city.OnClick_Mail();
        Assert.True(CommonObjects.Inst.mailbox.Inst.activeSelf);
        // Run captures what the called method prints, so the help button's OpenURL line can be
        // checked without opening anything.
        Assert.Contains("[OpenURL] https://help.example.com/", TestGame.Run("call CityVC CityVC.OnClick_Help"));
    }

    [Fact]
    public void MainMissionsClaimTheRewardMoveOnAndGoToTheirScreen()
    {
        var home = ToHome();
        home.mainMissionNotice.OnClick();
        var window = CommonObjects.Inst.mainMissionWindow.Component;
        // Progress equals ConditionValue (1 of 1), so the first mission is already complete and
        // its reward can be claimed.
        Assert.Equal(1, window.Progress);
        Assert.Equal(1, window.ConditionValue);
        Assert.Equal("元宝", window.alloter.GetAvailableItems()[0].GetComponent<ItemVC>().Item.Name);

        // Claiming credits the reward to the record: gold starts at the 500 the top bar shows
        // after ToHome and reads 600 afterwards, a gain of 100.
        window.OnClick_GetReward();
        TestGame.Wait(0.1f);
        Assert.Equal(600, RecordManager.rec.gold);
        Assert.NotEmpty(window.rewardRiser.itemAlloter.GetAvailableItems());
        // The 1.5-second wait lets the reward riser finish and the window move on to the next
        // mission, which the home notice then shows too.
        TestGame.Wait(1.5f);
        Assert.Equal("结交盟友", window.MissionName);
        Assert.Equal("结交盟友", home.mainMissionNotice.MissionName);
        Assert.False(window.IsCurMissionDone);
        Assert.True(window.GetRewardButton.activeSelf);

        // The next mission's Goto shows the same unlock message as the union button;
        // SetData("zx001") loads a mission whose Goto opens the Manage state instead.
        window.OnClick_Goto();
        Assert.Equal("解锁条件：官职达到6级", TestGame.Message());
        window.SetData("zx001");
        window.OnClick_Goto();
        TestGame.Wait(0.1f);
        Assert.Equal(GameStateEnum.Manage, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void SettingsKeepTheSwitchesShowSupportChangeServerAndRedeemAGiftCode()
    {
        ToHome();
        var setting = CommonObjects.Inst.setting.Component;
        // The settings popup is shared and starts hidden, so it is activated by hand as a caller
        // would.
        setting.gameObject.SetActive(true);
        Assert.Equal("一区 青云", setting.ServerName);
        setting.OnValueChanged_SoundSwitch(false);
        setting.OnValueChanged_FastBattle(true);
        Assert.False(LocalSaveManager.Inst.soundSwitch);
        Assert.True(LocalSaveManager.Inst.fastBattle);
        setting.OnClick_Support();
        Assert.Equal("客服QQ 10000", setting.Qq);
        Assert.Equal("官方贴吧", setting.Tb);

        setting.OnClick_RedeemCode();
        var cdk = setting.cdkey;
        // An empty code is rejected locally with a prompt.
        cdk.inputField.text = "";
        cdk.OnClick_DoIt();
        Assert.Equal("请输入兑换码", TestGame.Message());
        // A valid code is sent to the server, and its reply is credited to the record, which then
        // reads 1300 power.
        cdk.inputField.text = "VIP888";
        cdk.OnClick_DoIt();
        TestGame.Wait(0.1f);
        Assert.Equal("兑换成功", TestGame.Message());
        Assert.Equal(1300, RecordManager.rec.power);

        setting.OnClick_ChangeServer();
        TestGame.Wait(0.1f);
        Assert.Equal(GameStateEnum.Login, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void AGiftCodeIsRefusedInTheFirstFiveSecondsAndAWrongOneIsReported()
    {
        // Boot alone, without signing in, leaves the code entry inside its first five seconds, so
        // an immediate redeem is refused with the too-frequent message.
        TestGame.Boot();
        var early = CommonObjects.Inst.setting.Component.cdkey;
        early.inputField.text = "VIP888";
        early.OnClick_DoIt();
        Assert.Equal("输入太频繁，请稍后再试", TestGame.Message());

        // The replaced fuli.json makes the cdk reply carry status 1001, which the game reports as
        // a code that does not exist.
        TestGame.EnterGame(("fuli.json", "{\"cdk\":{\"_status\":1001}}"));
        // Waiting five seconds gets past the early-refusal window, so this code is actually sent.
        TestGame.Wait(5);
        var cdk = CommonObjects.Inst.setting.Component.cdkey;
        cdk.gameObject.SetActive(true);
        cdk.inputField.text = "NOPE";
        cdk.OnClick_DoIt();
        TestGame.Wait(0.1f);
        Assert.Equal("兑换码不存在", TestGame.Message());
    }

    [Fact]
    public void SharedPopupsShowItemsRulesBlessingsNamesSpeechAndTheTopBar()
    {
        var home = ToHome();
        home.mainMissionNotice.OnClick();
        var reward = CommonObjects.Inst.mainMissionWindow.Component.alloter.GetAvailableItems()[0].GetComponent<ItemVC>();
        reward.OnClick_Detail();
        Assert.Equal("元宝", CommonObjects.Inst.itemDetail.Component.Item.Name);

        var top = TestGame.Get<TopPlayerInfoVC>("HomeVC/topBar");
        // Setting guanzhiExp to 100 and updating the record turns the level-up flag on; the gold
        // text follows the record from 500 to 650.
        Assert.False(top.IsLevelUpEnable);
        Assert.Equal("500", TestGame.Get<Text>("topBar/gold").text);
        RecordManager.rec.guanzhiExp = 100;
        RecordManager.rec.gold = 650;
        RecordManager.Inst.func_UpdateRecord_hx();
        Assert.True(top.IsLevelUpEnable);
        Assert.Equal("650", TestGame.Get<Text>("topBar/gold").text);

        // Host.PlayerLoop.Exceptions counts exceptions raised in the loop; an equal count before
        // and after shows that opening and closing the rule popup and then updating the record
        // raise none.
        int exceptions = Host.PlayerLoop.Exceptions;
        TestGame.Run("click ruleButton");
        Assert.Equal("官职越高，每日俸禄越多", CommonObjects.Inst.rule.Component.RuleText);
        TestGame.Run("click RuleVC/closeButton");
        Assert.False(CommonObjects.Inst.rule.Inst.activeSelf);
        RecordManager.Inst.func_UpdateRecord_hx();
        Assert.Equal(exceptions, Host.PlayerLoop.Exceptions);

        CommonObjects.Inst.miracleNotice.Component.Show(class_Config_GodSign_hx.GodSignType.Produce);
        Assert.Equal("财神签", CommonObjects.Inst.miracleNotice.Component.MiracleName);

        // The name window's callback receives whether Yes was pressed and the entered name; only
        // the name is kept here.
        string named = null;
        NameWindowVC.Show((yes, name) => named = name);
        var nameWindow = CommonObjects.Inst.nameWindow.Component;
        // The window opens with a generated name whose first character comes from the name table's
        // first names.
        Assert.Contains(nameWindow.nameIF.text.Substring(0, 1), ConfigManager.Inst.config_NameTable.firstNames);
        // Each bad input gets its own toast: an empty name, a name with a sensitive word, and a
        // single character.
        foreach (var (text, message) in new[] { ("", "名字不能为空"), ("坏蛋", "名字中含有敏感字符"), ("李", "名字必须包含两个以上的字符") })
        {
            nameWindow.nameIF.text = text;
            nameWindow.OnClick_Yes();
            Assert.Equal(message, TestGame.Message());
        }
        nameWindow.nameIF.text = "王青云";
        nameWindow.OnClick_Yes();
        Assert.Equal("王青云", named);

        // The throne input stays hidden until a caller opens it.
        var throne = TestGame.Find("HomeVC").transform.Find("throne").GetComponent<ThroneInfoVC>();
        Assert.False(throne.gameObject.activeSelf);
        string said = null;
        throne.Show(text => said = text);
        Assert.True(throne.gameObject.activeSelf);
        // Whitespace-only input counts as empty.
        throne.textInputField.text = "  ";
        throne.OnClick_Yes();
        Assert.Equal("发言不能为空", TestGame.Message());
        // The surrounding spaces are trimmed before the text reaches the callback.
        throne.textInputField.text = " 天下太平 ";
        throne.OnClick_Yes();
        Assert.Equal("天下太平", said);

        // A confirm opened from another's Yes stays shown and answers its own callback.
        ConfirmWindowVC.Show("继续吗？", yes => ConfirmWindowVC.Show("确定吗？", y => said = y ? "yes" : "no", ConfirmWindowVC.Style.YesAndNo));
        TestGame.Run("call ConfirmWindowVC ConfirmWindowVC.OnClick_Yes");
        Assert.Equal("确定吗？", CommonObjects.Inst.confirm.Component.Text);
        TestGame.Run("call ConfirmWindowVC ConfirmWindowVC.OnClick_No");
        Assert.Equal("no", said);
        AlertVC.Show("出错了");
        Assert.Equal("出错了", CommonObjects.Inst.alert.Component.inputField.text);
    }
}
