/*
 * Lists the reward items for one wife: the item ids come once from the DF_WIFE_REWARD_PROPS
 * constant, and SetData refreshes the WifeVM, then hands each id to a pooled AwardWifeItemVC slot
 * taken from alloter.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using M4u;
using XLua;

[Hotfix (HotfixFlag.Stateless)]
public class AwardWifeVC : M4uContextMonoBehaviour {
	bool inited;
	public string[] awardItems;

	public UIItemAlloter alloter;

	public WifeVM Wife { get; set; }

	public void TryInit () {
		if (!inited) {
			inited = true;
			Wife = new WifeVM ();
			awardItems = ConstantConfigManager.Inst.GetValue<List<string>> ("DF_WIFE_REWARD_PROPS").ToArray ();
		}
	}

	public void SetData (string wifeId) {
		TryInit ();
		Wife.SetData (wifeId);

		// Resetting first makes the slots from a previous wife free for reuse.
		alloter.ResetAllItems ();
		for (int i = 0; i < awardItems.Length; i++) {
			var item = alloter.FindAvailableItem ();
			// When the alloter has no free slot left, that item id gets no slot.
			if (item != null) {
				item.SetActive (true);
				var wifeItem = item.GetComponent<AwardWifeItemVC> ();
				wifeItem.SetData (wifeId, awardItems [i]);
			}
		}
	}
}
