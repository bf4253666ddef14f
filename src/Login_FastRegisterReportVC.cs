/*
 * Shows the saved account name and password after quick registration. OK logs in with the saved
 * values, not the field text, so edits in the fields are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Login_FastRegisterReportVC : MonoBehaviour
{
	public InputField userName;
	public InputField password;

	private void OnEnable()
	{
		userName.text = LocalSaveManager.Inst.accountName;
		password.text = LocalSaveManager.Inst.password;
	}

	public void OnClick_OK()
	{
		CommonObjects.Inst.loginVC.Component.DoLogin(LocalSaveManager.Inst.accountName, LocalSaveManager.Inst.password);
	}
}
