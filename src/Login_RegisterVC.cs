/*
 * Checks the register form, registers the account, and on success logs in with the same account.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Login_RegisterVC : MonoBehaviour
{
	public InputField userName;
	public InputField password;
	public InputField passwordConfirm;

	public void OnClick_Register()
	{
		if (string.IsNullOrEmpty(userName.text))
		{
			MessageVC.Show("用户名不能为空");
			return;
		}
		if (string.IsNullOrEmpty(password.text))
		{
			MessageVC.Show("密码不能为空");
			return;
		}
		// Checks run in order and the first failure shows its message: empty name, empty password,
		// fewer than 6 characters, then mismatch.
		if (password.text.Length < 6)
		{
			MessageVC.Show("密码至少需要6个字符");
			return;
		}
		if (password.text != passwordConfirm.text)
		{
			MessageVC.Show("两次输入的密码不符");
			return;
		}

		RegisterHandler ret = new RegisterHandler(userName.text, password.text,
			(success) =>
		{
			if (success)
			{
				// The texts are read as arguments before the fields below are cleared.
				CommonObjects.Inst.loginVC.Component.DoLogin(userName.text, password.text);
				password.text = string.Empty;
				passwordConfirm.text = string.Empty;
			}
		});
        ret.func_Send_hx();
	}

	public void OnClick_Back()
	{
		gameObject.SetActive(false);
		CommonObjects.Inst.loginVC.Component.login.gameObject.SetActive(true);
	}
}
