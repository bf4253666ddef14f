/*
 * Shows a text message in a popup. The static Show routes through the shared alert instance,
 * ShowText puts the text in the input field and activates the popup, and a click on the button
 * hides it again.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class AlertVC : MonoBehaviour {
    public Button button;
    public InputField inputField;

	// Use this for initialization
	void Awake () {
		// The button is optional; without it, nothing here hides the popup.
		if(button != null)
        {
            button.onClick.AddListener(OnClick);
        }
	}

    public static void Show(string str)
    {
        if (CommonObjects.Inst.alert.Component != null)
        {
            CommonObjects.Inst.alert.Component.ShowText(str);
        }
    }

    public void ShowText(string str)
    {
        inputField.text = str;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 确定
    /// </summary>
    void OnClick()
    {
        gameObject.SetActive(false);
    }
}
