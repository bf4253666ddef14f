/*
 * Holds the bound child id for the baby panel and plays babyAC, when it is set, each time the
 * panel is enabled.
 */
using UnityEngine;
using XLua;
using M4u;

[Hotfix (HotfixFlag.Stateless)]
public class HaveBabyVC : M4uContextMonoBehaviour {
	public M4uProperty<string> childIDC = new M4uProperty<string> ();
	public string ChildIDC {
		get {
			return childIDC.Value;
		}

		set {
			childIDC.Value = value;
		}
	}

	public AudioClip babyAC;

	public void OnEnable () {
		if (babyAC != null) {
			UISoundHelper.Inst.PlaySE (babyAC);
		}
	}
}
