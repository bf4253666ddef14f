/*
 * Welcome panel that copies saved debug settings into its toggles and then hides every button and
 * toggle.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Login_WelcomVC : MonoBehaviour
{
	public GameObject StartButton;
	public GameObject ChangeAccountButton;
	public Toggle localModeToggle;
	public Toggle unlockModuleToggle;
    public Toggle testTutorialToggle;
    void OnEnable()
	{
		localModeToggle.isOn = LocalSaveManager.Inst.localMode;
		unlockModuleToggle.isOn = (LocalSaveManager.Inst.GetInt(LocalSaveManager.UNLOCK_ALL_MODULES_KEY, 0) == 0) ? false : true;
        testTutorialToggle.isOn = LocalSaveManager.Inst.testTutorial;

		StartButton.SetActive(false);
		ChangeAccountButton.SetActive(false);
		localModeToggle.gameObject.SetActive(false);
		unlockModuleToggle.gameObject.SetActive(false);
        testTutorialToggle.gameObject.SetActive(false);
    }

	public void OnValueChanged_UnlockModule(bool isOn)
	{
		LocalSaveManager.Inst.SetInt(LocalSaveManager.UNLOCK_ALL_MODULES_KEY, isOn ? 1 : 0);
		// Only this setting calls Save. The local mode and tutorial-test handlers only set the
		// fields.
		LocalSaveManager.Inst.Save();
	}

	public void OnValueChanged_LocalMode(bool isOn)
	{
		LocalSaveManager.Inst.localMode = isOn;
		// Sets both the saved setting and NetConfigManager's copy.
		NetConfigManager.Inst.localMode = isOn;
	}

    public void OnValueChanged_TestTutorial(bool isOn)
    {
        LocalSaveManager.Inst.testTutorial = isOn;

    }

    public void OnClick_EnterGame()
	{
		gameObject.SetActive(false);
		// TryAutoLogin returns false, so the login panel always opens here.
		if (!CommonObjects.Inst.loginVC.Component.TryAutoLogin())
			CommonObjects.Inst.loginVC.Component.login.gameObject.SetActive(true);
	}

	public void OnClick_ChangeAccount()
	{
		gameObject.SetActive(false);
		CommonObjects.Inst.loginVC.Component.login.gameObject.SetActive(true);
	}
}
