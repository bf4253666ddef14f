/*
 * Shows a copy of a clicked card over the original so the copy can be animated apart from the
 * scroll list.
 */
using UnityEngine;
using M4u;
using UnityEngine.UI;
using XLua;

[Hotfix (HotfixFlag.Stateless)]
public class FanPaiZiVC : M4uContextMonoBehaviour {
	public Transform cardParent;

	public void Show (GameObject card) {
		// 先删掉上次的牌子
		Object.Destroy (cardParent.GetChild (0).gameObject);

		// 添加新的牌子
		var newCard = Object.Instantiate<GameObject> (card, cardParent);
		var sourceM4uRoot = card.GetComponent<M4uContextRoot> ();
		var targetM4uRoot = newCard.GetComponent<M4uContextRoot> ();
		var button = newCard.GetComponent<Button> ();
		// Sharing the source's M4u context makes the copy's bindings show the same data as the
		// original card.
		targetM4uRoot.Context = sourceM4uRoot.Context;

		// 设置牌子位置，使之重合
		newCard.transform.position = card.transform.position;

		// Disabling the button keeps the copy from taking clicks meant for the original.
		button.enabled = false;
	}

	public void AnimEnd () {
		gameObject.SetActive (false);
	}
}
