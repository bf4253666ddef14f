/*
 * Fills the result panel shown after a successful patronize request. SetData lists the positive
 * intimacy and exp gains in rewardRiser and picks a random line from the wife's config, and
 * OnClick_Close opens the baby panel when a baby id was passed.
 */
using UnityEngine;
using XLua;
using M4u;

[Hotfix (HotfixFlag.Stateless)]
public class DoLoveVC : M4uContextMonoBehaviour {
	bool inited;
	string babyIdc;

	public RewardRiser rewardRiser;

	public M4uProperty<string> speak = new M4uProperty<string> ();
	public string Speak {
		get {
			return speak.Value;
		}

		set {
			speak.Value = value;
		}
	}

	public WifeVM Wife { get; set; }

	public void TryInit () {
		if (!inited) {
			inited = true;
			Wife = new WifeVM ();
		}
	}

	public void SetData (string wifeId, int _intymacy, int _exp, string _babyIdc) {
		TryInit ();

		Debug.LogFormat ("DoLoveVC: {0}", wifeId);

		Wife.SetData (wifeId);
		var wifeRec = RecordManager.Inst.FindWife (wifeId);
		var cfg = ConfigManager.Inst.FindWife (wifeId);

		// Clearing first keeps gains from an earlier visit out of this list.
		rewardRiser.items.Clear ();
		if (_intymacy > 0) {
			rewardRiser.items.Add (new RiseItemDef (TextRes.Get ("WifePropName_Intimacy"), _intymacy));
		}
		if (_exp > 0) {
			rewardRiser.items.Add (new RiseItemDef (TextRes.Get ("WifePropName_Exp"), _exp));
		}

		// wife speak randomly
		Speak = cfg.wifeSpeakArray[Random.Range(0, cfg.wifeSpeakArray.Length)];
		babyIdc = _babyIdc;
	}

	public void OnClick_Close () {
		// Only a value other than string.Empty opens the baby panel; the caller passes
		// string.Empty when no child was returned.
		if (babyIdc != string.Empty) {
			CommonObjects.Inst.wives.Component.ShowHaveBaby (babyIdc);
		}
		gameObject.SetActive(false);
	}
}
