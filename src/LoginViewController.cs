/*
 * Runs a single-screen login flow that moves between start, login and server-choice panels, with
 * debug toggles bound to saved settings. Login sends the typed credentials and keeps them in
 * NetConfigManager; on success it fills the server dropdown from the server list. Choosing a
 * server sends a server-login request with those stored credentials. After a successful server
 * login, the flow goes to player creation when the record lacks a name or icon. Otherwise it logs
 * in to chat and moves to Home, first sending Home's request when that state needs one. A cloud
 * image scrolls every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class LoginViewController : M4uContextMonoBehaviour
{
    public M4uProperty<bool> isQuickSDKLogin = new M4uProperty<bool>();
	public bool IsQuickSDKLogin
	{
		get { return isQuickSDKLogin.Value; }
		set { isQuickSDKLogin.Value = value; }
	}

	public M4uProperty<bool> isDebugMode = new M4uProperty<bool>();
	public bool IsDebugMode
	{
		get { return isDebugMode.Value; }
		set { isDebugMode.Value = value; }
	}

	public GameObject startGame;
	public GameObject login;
	public GameObject chooseSever;

	public Button startGameButton;
	public InputField userName;
	public InputField password;
	public Button loginButton;
	public Button registerButton;
	public Button chooseServerButton;
	public Dropdown serverDropdown;

	public RawImage cloud;
	public float cloudSpeed = 1.0f;

	/// <summary>
	/// Set only through SetState. QuickSDKLogin has no panel, so entering that state would hide all
	/// three panels.
	/// </summary>
	LoginState curState;
	enum LoginState
	{
		StartGame,
		Login,
		QuickSDKLogin,
		ChooseServer,
	}

	public Toggle quickSDKToggle;
	public Toggle localModeToggle;
	public Toggle unlockModuleToggle;

	string server_address;
	GameStateEnum targetState = GameStateEnum.None;

	void Awake()
	{
		if (startGameButton)
			startGameButton.onClick.AddListener(OnClick_StartGame);
		if (loginButton)
			loginButton.onClick.AddListener(OnClick_Login);
		if (registerButton)
			registerButton.onClick.AddListener(OnClick_Register);
		if (chooseServerButton)
			chooseServerButton.onClick.AddListener(OnClick_ChooseServer);

		if (quickSDKToggle)
			quickSDKToggle.onValueChanged.AddListener(OnValueChanged_QuickSDK);
		if (localModeToggle)
			localModeToggle.onValueChanged.AddListener(OnValueChanged_LocalMode);
		if (unlockModuleToggle)
			unlockModuleToggle.onValueChanged.AddListener(OnValueChanged_UnlockModule);

		// Setting isOn after the listeners are added raises OnValueChanged_LocalMode whenever the
		// saved value differs from the toggle's current one.
		userName.text = LocalSaveManager.Inst.accountName;
		localModeToggle.isOn = LocalSaveManager.Inst.localMode;
	}

	void Start()
	{
		SetState(LoginState.StartGame);
	}

	void OnEnable()
	{
		NetConfigManager.Inst.online = true;
		OnChange();
	}

	void SetState(LoginState newState)
	{
		curState = newState;
		// Exactly one panel is active for StartGame, Login or ChooseServer, and none for
		// QuickSDKLogin.
		startGame.gameObject.SetActive(newState == LoginState.StartGame);
		login.gameObject.SetActive(newState == LoginState.Login);
		chooseSever.gameObject.SetActive(newState == LoginState.ChooseServer);
	}

	void ScrollCloud()
	{
		if (cloud != null)
		{
			Rect rect = cloud.uvRect;
			rect.y += cloudSpeed * Time.deltaTime;
			// Keeps the offset below 1 by dropping the whole part: 1.3 becomes 0.3.
			if (rect.y > 1.0f)
				rect.y -= (int)rect.y;
			cloud.uvRect = rect;
		}
	}

	void Update()
	{
		ScrollCloud();
	}

	void OnClick_StartGame()
	{
		// In quick SDK mode the click does nothing; otherwise the login panel opens.
		if (IsQuickSDKLogin)
		{
		}
		else {
			SetState(LoginState.Login);
		}
	}

	void LoginWithACPW(string ac, string pw)
	{
        LoginHandler loginHandler = new LoginHandler(ac, pw, OnRequestFinished_Login);
        loginHandler.func_Send_hx();
	}

	public void QuickSDKLoginFailed()
	{
		Debug.Log(new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name);
	}

	void InitServerListDropDown(List<ServerInfo> serverList)
	{
		List<string> list = new List<string>();
		// Names are added in list order, so dropdown index i matches serverList[i].
		for (int i = 0; i < serverList.Count; ++i)
		{
			list.Add(serverList[i].name);
		}
		serverDropdown.ClearOptions();
		serverDropdown.AddOptions(list);
	}

	void OnClick_Register()
	{
		RegisterHandler registerHandler = new RegisterHandler(userName.text, password.text, null);
        registerHandler.func_Send_hx();
	}

	void OnClick_Login()
	{
		// Kept here because OnClick_ChooseServer sends these values with the server-login request.
		NetConfigManager.Inst.ac = userName.text;
		NetConfigManager.Inst.pw = password.text;

		LoginHandler loginHandler = new LoginHandler(userName.text, password.text, OnRequestFinished_Login);
        loginHandler.func_Send_hx();
	}

	void OnRequestFinished_Login(bool success, int statusCode, object retObj)
	{
		string message = string.Empty;
		// Statuses not listed leave the message empty, and the empty message is still shown.
		switch (statusCode)
		{
			case 1001:
				message = "登录失败";
				break;
			case 1005:
				message = "密码错误";
				break;
			case 1006:
				message = "用户不存在";
				break;
			case 1000:
				message = "登录成功";
				break;
		}
		MessageVC.Show(message);

		if (statusCode == (int)ReturnCode.EnumSuccess)
		{
			InitServerListDropDown(NetConfigManager.Inst.serverList);
			SetState(LoginState.ChooseServer);
			/////////// 账号登录成功才将账号名保存做下次默认登录账号
			LocalSaveManager.Inst.accountName = userName.text;
		}
	}

	void OnClick_ChooseServer()
	{
		// The dropdown index is used directly as the list index. The options must therefore stay
		// in the order InitServerListDropDown built them.
		NetConfigManager.Inst.logicServerInfo = NetConfigManager.Inst.serverList[serverDropdown.value];
		NetConfigManager.Inst.currentServerIdx = NetConfigManager.Inst.serverList[serverDropdown.value].id;
		LoginServerHandler loginServerHandler = new LoginServerHandler(NetConfigManager.Inst.ac, NetConfigManager.Inst.pw, NetConfigManager.Inst.currentServerIdx, OnRequestFinished_ChooseServer);
        loginServerHandler.func_Send_hx();
	}

	void OnRequestFinished_ChooseServer(int statusCode)
	{
		if (statusCode == (int)ReturnCode.EnumSuccess)
		{
			// An empty name or icon id means no player has been created yet.
			if (RecordManager.Inst.playerRecord.recordName == string.Empty || RecordManager.Inst.playerRecord.iconId == string.Empty)
			{
				CommonObjects.Inst.createPlayer.Component.Style = CreatePlayerVC.EStyle.NewPlayer;
				GameStateManager.Inst.ToState(GameStateEnum.CreatePlayer);
			}
			else
			{
				MonoSingleton<ChatManager>.instance.Login();
				GameState gs = GameStateManager.Inst.func_FindState_hx(GameStateEnum.Home);
				if (gs.needRequest)
				{
					// Remembered so that OnRequestDone can switch to it once Home's request
					// finishes.
					targetState = GameStateEnum.Home;
					gs.onRequestDone = OnRequestDone;
					gs.SendRequest();
				}
				else
				{
					GameStateManager.Inst.ToState(GameStateEnum.Home);
				}
			}
		}
	}

	void OnRequestDone(bool enable)
	{
		GameStateManager.Inst.ToState(targetState);
	}

	void OnChange()
	{
		IsQuickSDKLogin = LocalSaveManager.Inst.quickSDKLogin;
		IsDebugMode = NetConfigManager.Inst.debugMode;
		// Any nonzero saved value turns the toggle on.
		unlockModuleToggle.isOn = (LocalSaveManager.Inst.GetInt(LocalSaveManager.UNLOCK_ALL_MODULES_KEY, 0) == 0) ? false : true;
	}

	public void OnValueChanged_QuickSDK(bool isOn)
	{
		LocalSaveManager.Inst.quickSDKLogin = isOn;
		LocalSaveManager.Inst.Save();
		OnChange();
	}

	public void OnValueChanged_UnlockModule(bool isOn)
	{
		LocalSaveManager.Inst.SetInt(LocalSaveManager.UNLOCK_ALL_MODULES_KEY, isOn ? 1 : 0);
		LocalSaveManager.Inst.Save();
	}

	public void OnValueChanged_LocalMode(bool isOn)
	{
		LocalSaveManager.Inst.localMode = isOn;
		// Unlike the quick SDK and unlock handlers, this one does not call Save.
		NetConfigManager.Inst.localMode = isOn;
		OnChange();
	}

	public void OnClick_BackToStart()
	{
		SetState(LoginState.StartGame);
	}
}
