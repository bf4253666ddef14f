/*
 * Hides the target object when the Button on this object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class CloseButtonVC : MonoBehaviour
{
	public GameObject target;

	void Awake()
	{
		var button = GetComponent<Button>();
		// Without a Button on this object nothing is wired and clicks do nothing.
		if(button != null)
		{
			button.onClick.AddListener(OnClick);
		}
	}

	void OnClick()
	{
		if(target != null && target.activeSelf)
		{
			target.SetActive(false);
		}
	}
}
