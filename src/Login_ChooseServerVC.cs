/*
 * Shows the chosen game server and logs in to it with the saved account name and password. On
 * enable it picks the last used server, or else a recommended one. It also hides the
 * change-account button and the server list, and shows the bulletin once. A successful server
 * login triggers a notice request. If that succeeds, the loading panel's next state is set to
 * player creation or Home, that panel is shown and this one is hidden.
 */
using M4u;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Login_ChooseServerVC : M4uContextMonoBehaviour
{
	public ServerListWindowVC serverList;

	GameStateEnum targetState = GameStateEnum.None;

	/// <summary>
	/// Stays -1 until a server is set. InitServerData can leave it unchanged when no server
	/// matches.
	/// </summary>
	int serverIdx = -1;
	M4uProperty<string> serverName = new M4uProperty<string>();
	public string ServerName
	{
		get { return serverName.Value; }
		set { serverName.Value = value; }
	}

    /// <summary>
    /// Cleared after the first display, so this instance shows the bulletin at most once.
    /// </summary>
    bool isbullet = true;

    void OnEnable()
    {
        InitServerData();
        transform.Find("ChangeAccountButton").gameObject.SetActive(false);
        if(RecordManager.Inst.bulletin != null && isbullet)
        {
            isbullet = false;
            CommonObjects.Inst.notify.Inst.SetActive(true);
        }
      
        CommonFunctions.Hide(serverList.gameObject);
    }

	void InitServerData()
	{
		var list = NetConfigManager.Inst.serverList;
		for (int i = 0; i < list.Count; ++i)
		{
			// Ids are compared as strings against the saved last-used id. The first match wins and
			// skips the recommended search.
			if (list[i].id.ToString() == NetConfigManager.Inst.lastUsedServerId)
			{
				SetCurrentServer(list[i].id);
				return;
			}
		}

		// There is no break here, so with several recommended servers the last one in the list is
		// chosen.
		for (int i = 0; i < NetConfigManager.Inst.serverList.Count; ++i)
		{
			if (NetConfigManager.Inst.serverList[i].state == EServerStatus.Recommend)
			{
				SetCurrentServer(NetConfigManager.Inst.serverList[i].id);
			}
		}
	}

	public void OnClick_ChooseServer()
	{
		ServerInfo s = NetConfigManager.Inst.FindServerById(serverIdx);
		// A server in maintenance stops here with a message and sends no request.
		if (s.state == EServerStatus.Maintain)
		{
			MessageVC.Show("服务器维护中...请稍后登陆...");
			return;
		}

		NetConfigManager.Inst.logicServerInfo = NetConfigManager.Inst.FindServerById(serverIdx);
		NetConfigManager.Inst.currentServerIdx = serverIdx;
		LoginServerHandler loginServerHandler = new LoginServerHandler(LocalSaveManager.Inst.accountName, LocalSaveManager.Inst.password, serverIdx, OnRequestFinished_ChooseServer);
        loginServerHandler.func_Send_hx();
	}

    void GetNotice()
    {
        NotifyHandler loginServerHandler = new NotifyHandler((obj) => {
            if (obj)
            {
                if (RecordManager.Inst.playerRecord.recordName == string.Empty || RecordManager.Inst.playerRecord.iconId == string.Empty)
                {
                    CommonObjects.Inst.createPlayer.Component.Style = CreatePlayerVC.EStyle.NewPlayer;
                    CommonObjects.Inst.loginVC.Component.loading.nextState = GameStateEnum.CreatePlayer;
                    CommonObjects.Inst.loginVC.Component.loading.gameObject.SetActive(true);
                    gameObject.SetActive(false);
                }
                else
                {

                    // Copies the saved tutorial-test setting into the record before entering Home.
                    if (LocalSaveManager.Inst.testTutorial)
                    {
                        RecordManager.Inst.needTutorial = true;
                    }
                    else {
                        
                        RecordManager.Inst.needTutorial = false;
                    }
                    
                        MonoSingleton<ChatManager>.instance.Login();
                    GameState gs = GameStateManager.Inst.func_FindState_hx(GameStateEnum.Home);
                    // When Home needs data, the loading panel opens only from OnRequestDone, after
                    // that request finishes.
                    if (gs.needRequest)
                    {
                        targetState = GameStateEnum.Home;
                        gs.onRequestDone = OnRequestDone;
                        gs.SendRequest();
                    }
                    else
                    {
                        CommonObjects.Inst.loginVC.Component.loading.nextState = GameStateEnum.Home;
                        CommonObjects.Inst.loginVC.Component.loading.gameObject.SetActive(true);
                        gameObject.SetActive(false);
                    }
                }
            }
           
        });
        loginServerHandler.func_Send_hx();

    }

    void OnRequestFinished_ChooseServer(int statusCode)
	{
		if (statusCode == (int)ReturnCode.EnumSuccess)
		{
            GetNotice();
            
		}
	}
    void OnRequestDone(bool enable)
    {
        // Uses the state remembered before the request, which the shown code only ever sets to
        // Home.
        CommonObjects.Inst.loginVC.Component.loading.nextState = targetState;
        CommonObjects.Inst.loginVC.Component.loading.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    public void OnClick_OpenServerListWindow()
	{
        CommonFunctions.Show(serverList.gameObject);
	}

	public void SetCurrentServer(int _idx)
	{
		Debug.LogFormat("setCurrentServer: {0}", _idx);
		serverIdx = _idx;
		ServerName = NetConfigManager.Inst.FindServerById(_idx).name;
	}

	public void OnClick_ChangeAccount()
	{
		gameObject.SetActive(false);
		CommonObjects.Inst.loginVC.Component.login.gameObject.SetActive(true);
	}
}
