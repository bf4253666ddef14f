/*
 * Account-login panel. Login goes through the SDK, Register and Back swap this panel for the
 * register or welcome panel, and a successful one-key sign-up opens the fast-register report.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Login_LoginVC : MonoBehaviour
{
	public InputField userName;
	public InputField password;
	
	public void OnClick_Register()
	{
		gameObject.SetActive(false);
		CommonObjects.Inst.loginVC.Component.register.gameObject.SetActive(true);
	}

	void Start()
	{
	}

	public void OnClick_Login()
	{
		SDkManager.Inst.login();
	}

	public void OnClick_FastRegister()
	{
		// On failure the panel stays open.
		OneKeySign ret = new OneKeySign((success) =>
		{
			if (success)
			{
				gameObject.SetActive(false);
				CommonObjects.Inst.loginVC.Component.fastRegisterReport.gameObject.SetActive(true);
			}
		});
        ret.func_Send_hx();


	}

	public void OnClick_Back()
	{
		gameObject.SetActive(false);
		CommonObjects.Inst.loginVC.Component.welcome.gameObject.SetActive(true);
	}
}
