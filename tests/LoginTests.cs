// Login: SDK sign-in, account login and registration, the server list, entering the
// game, creating the player and the developer login screen, with the refusals and failures they rest on.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the login flow through TestGame: it boots, signs in or enters the game, optionally
/// passing (file, JSON) pairs that replace the reply for one request, such as login.json, to force
/// a newer version, a failing status or an empty body. State is then read off shared singletons
/// such as NetConfigManager, LocalSaveManager, RecordManager and GameStateManager, and off view
/// components. Messages are checked through TestGame.Message, and request traces through the log
/// inherited from LoggedTest. Later steps in each test depend on the server list, saved account and
/// record that SignIn or EnterGame leave behind.
/// </summary>
public class LoginTests : LoggedTest
{
    [Fact]
    public void SdkSignInFillsTheServerListAndOpensTheChooseServerPanel()
    {
        TestGame.SignIn();

        // Assert.Equal on sequences compares element by element, so the ids must arrive in exactly
        // this order, with -1 ahead of the numbered servers.
        Assert.Equal(new[] { -1, 1, 2, 3 }, NetConfigManager.Inst.serverList.Select(s => s.id));
        Assert.Equal("1", NetConfigManager.Inst.lastUsedServerId);
        Assert.Equal("guest", LocalSaveManager.Inst.accountName);
        Assert.Contains("guest", LocalSaveManager.Inst.getRecentAccounts());
        Assert.True(TestGame.Find("LoginVC/chooseServer").activeSelf);
    }

    [Fact]
    public void ANewerServerVersionShowsTheUpdateNoticeAndAFailedReplySignsInAgain()
    {
        // The field spelled vsersion inside version carries the server version in this reply. A
        // value of 200 is meant to be newer than the client's, so the confirm dialog shows the
        // update notice.
        TestGame.SignIn(("login.json", "{\"\":{\"version\":{\"vsersion\":200},\"servers\":{}}}"));
        Assert.Equal("你的游戏版本过旧，点击确定前往更新", CommonObjects.Inst.confirm.Component.Text);

        // Clearing first makes the count below see only the sign-ins caused by the failing reply.
        log.Clear();
        // The reply holds only a _status of 1001 and no servers. Within a second the account trace
        // must appear at least twice, showing sign-in was retried, and the server list stays
        // empty.
        TestGame.SignIn(("login.json", "{\"\":{\"_status\":1001}}"));
        TestGame.Wait(1);
        Assert.True(log.Count(l => l == "LoginHandler====>_ac:guest") >= 2);
        Assert.Empty(NetConfigManager.Inst.serverList);
    }

    [Fact]
    public void LoggingInWithATypedAccountKeepsItAndListsItAmongRecentAccounts()
    {
        TestGame.SignIn();
        var login = CommonObjects.Inst.loginVC.Component;
        // DoLogin is called directly rather than through the input fields. Half a second lets the
        // reply arrive before the saved name and password are checked.
        login.DoLogin("alice", "secret1");
        TestGame.Wait(0.5f);

        Assert.Equal("alice", LocalSaveManager.Inst.accountName);
        Assert.Equal("secret1", LocalSaveManager.Inst.password);
        // alice logged in after guest and is listed first, so the expected order is alice then
        // guest.
        login.OnClick_ShowRecentAccoutns();
        var shown = login.recentAccounts.alloter.GetAvailableItems().Select(i => i.GetComponent<Text>().text);
        Assert.Equal(new[] { "alice", "guest" }, shown);
    }

    [Fact]
    public void RegisteringRefusesBadInputAndLogsTheNewAccountIn()
    {
        TestGame.SignIn();
        var register = CommonObjects.Inst.loginVC.Component.register;
        // Each case trips a different check: empty name, empty password, a password under six
        // characters (12345 has five), and a confirmation that differs.
        var cases = new[]
        {
            ("", "secret1", "secret1", "用户名不能为空"),
            ("bob", "", "", "密码不能为空"),
            ("bob", "12345", "12345", "密码至少需要6个字符"),
            ("bob", "secret1", "secret2", "两次输入的密码不符"),
        };
        // The fields keep their text between cases, so each case sets all three before clicking.
        foreach (var (name, pw, confirm, message) in cases)
        {
            register.userName.text = name;
            register.password.text = pw;
            register.passwordConfirm.text = confirm;
            register.OnClick_Register();
            Assert.Equal(message, TestGame.Message());
        }

        // userName still holds bob from the last case, so only the two passwords need to match for
        // registration to go through and log bob in.
        register.password.text = register.passwordConfirm.text = "secret1";
        register.OnClick_Register();
        TestGame.Wait(0.5f);
        Assert.Equal("bob", LocalSaveManager.Inst.accountName);
    }

    [Fact]
    public void OneKeyRegisterReportsTheAccountTheServerMade()
    {
        TestGame.SignIn();
        var vc = CommonObjects.Inst.loginVC.Component;
        // Changing account from the server panel brings back the login panel, whose fast-register
        // button asks the server to create an account.
        vc.chooseServer.OnClick_ChangeAccount();
        TestGame.Get<Login_LoginVC>("LoginVC/login").OnClick_FastRegister();
        TestGame.Wait(0.5f);

        Assert.True(vc.fastRegisterReport.gameObject.activeSelf);
        // The report shows Unity's device identifier as the user name and 123456 as the password.
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, vc.fastRegisterReport.userName.text);
        Assert.Equal("123456", vc.fastRegisterReport.password.text);
    }

    [Fact]
    public void TheServerListGroupsServersAndRefusesOneUnderMaintenance()
    {
        TestGame.SignIn();
        var choose = TestGame.Get<Login_ChooseServerVC>("chooseServer");
        choose.OnClick_OpenServerListWindow();
        TestGame.Wait(0.1f);

        var groups = choose.serverList.groupAlloter.GetAvailableItems().Select(g => g.GetComponent<ServerGroupButtonVC>());
        // Groups are id ranges: (-1, 0) holds the entry with id -1, and (1, 10) covers servers 1
        // to 3.
        Assert.Equal(new[] { (-1, 0), (1, 10) }, groups.Select(g => (g.StartId, g.EndId)));
        // The last-server button names server 1, the lastUsedServerId set at sign-in.
        Assert.Equal("一区 青云", choose.serverList.lastServerBtn.ServerName);
        var recommended = choose.serverList.serverAlloter.GetAvailableItems().Select(i => i.GetComponent<ServerButtonVC>().ServerName);
        Assert.Equal(new[] { "叩仙 推荐" }, recommended);

        // Server 3 is under maintenance in the sign-in data, so choosing it only shows a message
        // and does not enter.
        choose.SetCurrentServer(3);
        Assert.Equal("三区 玄武", choose.ServerName);
        choose.OnClick_ChooseServer();
        Assert.Equal("服务器维护中...请稍后登陆...", TestGame.Message());
    }

    [Fact]
    public void EnteringTheGameLoadsTheRecordShowsTheNoticesAndCreatesANewPlayer()
    {
        // NewPlayer supplies replies for an account with no player yet, so entering stops in the
        // CreatePlayer state.
        TestGame.EnterGame(TestGame.NewPlayer());

        Assert.Equal("guest", RecordManager.rec.uid);
        // serverTimeOffset holds the gap between server and local time. A value within five either
        // way means the reply's time was applied.
        Assert.InRange(NetConfigManager.Inst.serverTimeOffset, -5, 5);
        Assert.Contains("维护补偿", RecordManager.Inst.notifyData["n1"].name);
        Assert.Equal(GameStateEnum.CreatePlayer, GameStateManager.Inst.curGameStateType);

        // Without overrides the account already has a player, so entering goes straight to Home
        // and the notice panel lists both notices.
        TestGame.EnterGame();
        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);
        Assert.Equal("苏明远", RecordManager.rec.recordName);
        var notices = TestGame.Get<NotifyVC>("NotifyVC").alloter.GetAvailableItems().Select(i => i.GetComponent<NotifyItemVC>().Title);
        Assert.Equal(new[] { "维护补偿", "开服公告" }, notices);
    }

    [Fact]
    public void FailedRequestsReturnToTheLoginState()
    {
        // A failing status on the game-server login sends the state back to Login.
        TestGame.EnterGame(("login_server.json", "{\"\":{\"_status\":1007}}"));
        Assert.Equal(GameStateEnum.Login, GameStateManager.Inst.curGameStateType);

        // An empty notify reply ends in the generic unknown-error alert.
        TestGame.EnterGame(("notify.json", "{}"));
        Assert.Contains("服务器发生未知错误", CommonObjects.Inst.alert.Component.inputField.text);

        TestGame.SignIn();
        TestGame.Get<Login_ChooseServerVC>("chooseServer").SetCurrentServer(1);
        // Every server is pointed at a free local port where no server answers. Connecting fails,
        // a maintenance message is shown and the state stays Login.
        NetConfigManager.Inst.serverList.ForEach(s => s.location = "127.0.0.1:" + GameServerStandIn.GameServer.FreePort());
        TestGame.Get<Login_ChooseServerVC>("chooseServer").OnClick_ChooseServer();
        TestGame.Wait(1);
        Assert.StartsWith("服务器维护中", TestGame.Message());
        Assert.Equal(GameStateEnum.Login, GameStateManager.Inst.curGameStateType);
    }

    [Fact]
    public void RepeatedTimeOutsReturnToTheLoginState()
    {
        // Port 0 lets the system pick a free port. Connections reach this listener, but nothing
        // ever replies, so requests time out instead of being refused.
        var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        silent.Start();
        try
        {
            TestGame.EnterGame();
            Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);
            NetConfigManager.Inst.logicServerInfo.location = "127.0.0.1:" + ((System.Net.IPEndPoint)silent.LocalEndpoint).Port;
            var handler = new NotifyHandler();
            // A 200 ms timeout lets all retries finish inside the one-second wait below.
            handler.request.Timeout = TimeSpan.FromMilliseconds(200);
            handler.func_Send_hx();
            TestGame.Wait(1);
            // Exactly three timeouts are logged before the client gives up, shows the timeout
            // message and returns to Login.
            Assert.Equal(3, log.Count(l => l == "Processing the request Timed Out!"));
            Assert.Equal("连接超时", TestGame.Message());
            Assert.Equal(GameStateEnum.Login, GameStateManager.Inst.curGameStateType);
        }
        finally { silent.Stop(); }
    }

    [Fact]
    public void CreatingThePlayerRefusesAnEmptyOrBannedNameAndEntersHome()
    {
        TestGame.EnterGame(TestGame.NewPlayer());
        var create = TestGame.Get<CreatePlayerVC>("CreatePlayerVC");
        // The suggested name starts with a surname taken from the name table's firstNames.
        Assert.Contains(create.nameIF.text.Substring(0, 1), ConfigManager.Inst.config_NameTable.firstNames);

        // Run drives the UI by script: set writes a component property at a path, call invokes a
        // method, and click presses a named button.
        TestGame.Run("set CreatePlayerVC/nameIF InputField.text \"\"", "call CreatePlayerVC CreatePlayerVC.OnClick_OK");
        Assert.Equal("名字不能为空", TestGame.Message());
        create.nameIF.text = "大坏蛋";
        create.OnClick_OK();
        Assert.Equal("名字中含有敏感字符", TestGame.Message());

        // Choosing the third head on the first tab sets the iconId stored with the new record.
        TestGame.Run("click buttonTab/tab1", "click head_3");
        create.nameIF.text = "李青云";
        create.OnClick_OK();
        TestGame.Wait(1);
        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);
        Assert.Equal("李青云", RecordManager.rec.recordName);
        Assert.Equal("head_3", RecordManager.rec.iconId);
    }

    [Fact]
    public void TheDeveloperLoginScreenLogsInAndEntersTheChosenServer()
    {
        TestGame.Boot();
        // debugMode brings up the developer login screen. The half-second wait lets it appear
        // before the script clicks start.
        NetConfigManager.Inst.debugMode = true;
        TestGame.Wait(0.5f);
        TestGame.Run("click startGameButton",
            "set LoginViewController/userName InputField.text alice",
            "set LoginViewController/password InputField.text secret1",
            "click loginButton", "wait 0.5");

        var dev = TestGame.Get<LoginViewController>("LoginViewController");
        Assert.Equal("登录成功", TestGame.Message());
        Assert.True(dev.chooseSever.activeSelf);
        // The dropdown offers four options, one for each server.
        Assert.Equal(4, dev.serverDropdown.options.Count);

        // Index 1 in the dropdown becomes currentServerIdx 1, an index into the list rather than a
        // server id.
        dev.serverDropdown.value = 1;
        TestGame.Run("click chooseServerButton", "wait 1");
        Assert.Equal(1, NetConfigManager.Inst.currentServerIdx);
        Assert.Equal("alice", RecordManager.rec.uid);
        Assert.Equal(GameStateEnum.Home, GameStateManager.Inst.curGameStateType);
    }
}
