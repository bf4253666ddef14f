/*
 * Offers one reward item for one wife: SetData records the wife and item ids and fills a lazily
 * created ItemVM, and OnClick_Use sends a reward request through WifeHandler and feeds the
 * returned stat gains into rewardRiser.
 */
using UnityEngine;
using M4u;
using XLua;

[Hotfix (HotfixFlag.Stateless)]
public class AwardWifeItemVC : M4uContextMonoBehaviour {
	/// <summary>
	/// Set by TryInit so the ItemVM is created once per component, however often SetData runs.
	/// </summary>
	bool inited;
	string wifeId = string.Empty;
	string itemId = string.Empty;

	public RewardRiser rewardRiser;

	public ItemVM Item { get; set; }

	public void TryInit () {
		if (!inited) {
			inited = true;
			Item = new ItemVM ();
		}
	}

	public void SetData (string _wifeId, string _itemId) {
		this.wifeId = _wifeId;
		this.itemId = _itemId;

		// TryInit must run before Item is touched, because Item stays null until the first call.
		TryInit ();
		Item.SetData (_itemId);
	}

	public void OnClick_Use () {
		// A request is sent only when the player holds at least one of this item; otherwise only a
		// message is shown.
		if (Item.InventoryNumber > 0) {
			var handler = new WifeHandler (WifeHandler.Module.reward, delegate(bool success, object retObj) {
				if (success) {
					var retData = (WifeHandler.class_RetBody_reward_hx)retObj;
					// Each entry in add can add an attraction line and an intimacy line; zero or
					// negative gains add nothing.
					foreach(var iter in retData.add) {
						if (iter.Value.attraction > 0) {
							rewardRiser.AddThing(TextRes.Get("WifePropName_Attraction"), iter.Value.attraction);
						}

						if (iter.Value.intimacy > 0) {
							rewardRiser.AddThing(TextRes.Get("WifePropName_Intimacy"), iter.Value.intimacy);
						}
					}

					// Rise is called only when IsRiseEnded reports true; otherwise this callback
					// does not call it.
					if (this.rewardRiser.IsRiseEnded ()) {
						this.rewardRiser.Rise ();
					}
				}
			}, wifeId, itemId, string.Empty);

			handler.func_Send_hx ();
		} else {
			MessageVC.Show ("缺少道具");
		}
	}
}
