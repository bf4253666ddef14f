/*
 * Drives the login screen's child panels and its SDK login flow. Awake sets a flag once the SDK
 * reports a successful init. OnEnable shows only the asset-bundle panel. It then starts an SDK
 * login right away if that flag is set, or after a one-second delay if not. The SDK passes a user
 * id and token to OnloginSucceed, which stores them as the saved account name and password and
 * sends the login request. Success opens server selection; failure starts the SDK login again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using M4u;
using System;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class LoginVC : M4uContextMonoBehaviour
{
	/// <summary>
	/// Backs Version, the version text bound to the view.
	/// </summary>
	M4uProperty<string> version = new M4uProperty<string>();
	public string Version
	{
		get { return version.Value; }
		set { version.Value = value; }
	}

	public Login_AssetBundleVC assetbundle;
	public Login_WelcomVC welcome;
	public Login_LoginVC login;
	public Login_RegisterVC register;
	public Login_FastRegisterReportVC fastRegisterReport;
	public Login_ChooseServerVC chooseServer;
	public Login_LoadingVC loading;
	public Login_RecentAccountsVC recentAccounts;

	public static bool autoLogin = true;

    bool BT185 = false;

    void Awake()
    {
        // Only a flag is set here. OnEnable reads it to choose between an immediate SDK login and
        // the delayed coroutine.
        BT185SDKManager.OnInitSuccCb = () =>{
            BT185 = true;
        }; 
    }

    void  Start ()
	{
	}

	 Coroutine coroutine;
	 public void OnloginSucceed(string userId,string token){
		// Stops the delayed login so the SDK login is not started a second time after this
		// callback has run.
		StopCoroutine(coroutine);
		LocalSaveManager.Inst.accountName = userId; //账户名
		LocalSaveManager.Inst.password = token;//登陆密码
		LoginHandler loginHandler = new LoginHandler(userId,token, (success, statusCode, obj) =>
			{
				if (success)
				{
					chooseServer.gameObject.SetActive(true);
				}
				else {
					// Passes this same method as the callback, so each failed request starts the
					// SDK login again, repeating until a request succeeds.
					BT185SDKManager.instance.Login(OnloginSucceed);
				}
			});
			loginHandler.func_Send_hx();
	}
	void OnEnable()
	{
		assetbundle.gameObject.SetActive(true);
		welcome.gameObject.SetActive(false);
		login.gameObject.SetActive(false);
		register.gameObject.SetActive(false);
		fastRegisterReport.gameObject.SetActive(false);
		chooseServer.gameObject.SetActive(false);
		loading.gameObject.SetActive(false);
		CommonFunctions.Hide(recentAccounts.gameObject);

        if (BT185)
        {
            BT185SDKManager.instance.Login(OnloginSucceed);
        }
        else {

            coroutine=  StartCoroutine(BT185login());
        }
		
		// Versions above 1000 are read in thousandths and the rest in hundredths: 1234 gives
		// "1.23" and 150 gives "1.50".
		if (NetConfigManager.Inst.client_version > 1000)
		{
			Version = string.Format("{0:0.00}", NetConfigManager.Inst.client_version / 1000.0f);
		}
		else {
			Version = string.Format("{0:0.00}", NetConfigManager.Inst.client_version / 100.0f);
		}
	}

    IEnumerator BT185login() {
        yield return  new WaitForSeconds(1f);
        BT185SDKManager.instance.Login(OnloginSucceed);
    }
	/// 尝试自动登录
	public bool TryAutoLogin()
	{
        //暂时作废
		string ac = LocalSaveManager.Inst.accountName;
		string pw = LocalSaveManager.Inst.password;
		if (string.IsNullOrEmpty(ac) || string.IsNullOrEmpty(pw))
		{
			return false;
		}
      
			// Returns false in every case, even with both values saved, so callers always take
			// their fallback path.
			return false;
	}

	public void QuickLogin(string ac, string pw)
	{
		LocalSaveManager.Inst.accountName = ac;
		LocalSaveManager.Inst.password = pw;

		LoginHandler loginHandler = new LoginHandler("QC", ac, pw, (success, statusCode, obj) =>
		{
			if (success)
			{
				welcome.gameObject.SetActive(false);
				login.gameObject.SetActive(false);
				register.gameObject.SetActive(false);
				fastRegisterReport.gameObject.SetActive(false);
				loading.gameObject.SetActive(false);
				chooseServer.gameObject.SetActive(true);
			}
			else
			{
			}
		});
		loginHandler.func_Send_hx();
	}

	public void DoLogin(string ac, string pw)
	{
		LoginHandler loginHandler = new LoginHandler(ac, pw, (success, statusCode, obj) =>
		 {
			 // Credentials are stored and written with Save only on a success status. Other
			 // statuses leave the saved values and the panels unchanged.
			 if (statusCode == (int)ReturnCode.EnumSuccess)
			 {
				 LocalSaveManager.Inst.accountName = ac;
				 LocalSaveManager.Inst.password = pw;
				 LocalSaveManager.Inst.Save();

				 welcome.gameObject.SetActive(false);
				 login.gameObject.SetActive(false);
				 register.gameObject.SetActive(false);
				 fastRegisterReport.gameObject.SetActive(false);
				 loading.gameObject.SetActive(false);
				 chooseServer.gameObject.SetActive(true);
			 }
		 });
        loginHandler.func_Send_hx();
	}

    public void Callback() {
            login.gameObject.SetActive(false);
            welcome.gameObject.SetActive(false);
            login.gameObject.SetActive(false);
            register.gameObject.SetActive(false);
            fastRegisterReport.gameObject.SetActive(false);
            loading.gameObject.SetActive(false);
            chooseServer.gameObject.SetActive(true);
    }
	public void OnClick_ShowRecentAccoutns()
	{
		recentAccounts.SetData(LocalSaveManager.Inst.getRecentAccounts());
		CommonFunctions.Show(recentAccounts.gameObject);
	}
}
