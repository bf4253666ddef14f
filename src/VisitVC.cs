/*
 * Drives the visit screen. OnChange copies the visit record (times, limit, luck, recovery start)
 * and config constants into bound properties, and Update advances the visit count and countdown on
 * a fixed refresh interval. Visits go out as single meet or one-key requests with an extension
 * built from locally saved auto-relieve settings. A meet result picks a building to pan to in the
 * scroll view, then shows the meeting window. Relief actions spend copper, food or gold to raise
 * luck, and show the gain through luckRewardRiser.
 */
using DG.Tweening;
using M4u;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class VisitVC : M4uContextMonoBehaviour {
	public M4uProperty<int> luckIconNumber = new M4uProperty<int>();
	public M4uProperty<string> countDown = new M4uProperty<string>();
	public M4uProperty<int> times = new M4uProperty<int>();
	public M4uProperty<int> maxTimes = new M4uProperty<int>();
	public M4uProperty<int> cost = new M4uProperty<int>();
	public M4uProperty<int> luck = new M4uProperty<int>();
	public M4uProperty<int> autoRelieveLuck = new M4uProperty<int>();
	public M4uProperty<bool> autoUseCopper = new M4uProperty<bool>();
	public M4uProperty<bool> autoUseFood = new M4uProperty<bool>();
	public M4uProperty<int> relieveCopperNumber = new M4uProperty<int>();
	public M4uProperty<int> relieveFoodNumber = new M4uProperty<int>();
	public M4uProperty<int> relieveGoldNumber = new M4uProperty<int>();
	public M4uProperty<int> copperRelieveLuck = new M4uProperty<int>();
	public M4uProperty<int> foodRelieveLuck = new M4uProperty<int>();
	public M4uProperty<int> goldRelieveLuck = new M4uProperty<int>();
	public M4uProperty<int> vipLimit = new M4uProperty<int>();
	public M4uProperty<int> freeTimes = new M4uProperty<int>();
	public M4uProperty<bool> showButtons = new M4uProperty<bool>();
	M4uProperty<bool> showOneKey = new M4uProperty<bool>();
	M4uProperty<bool> usingOneKey = new M4uProperty<bool>();
	/// <summary>
	/// Filled from the VIP config row for the current VIP level.
	/// </summary>
	M4uProperty<int> freeLuckPerDay = new M4uProperty<int>();	// 每日免费提高运势 免费转运次数

	public MeetingWindowVC meetingWindow;
	public GameObject relieveWindow;
	public BuildingInfoVC buildingInfo;
	public Toggle onekeyToggle;
	public VisitOneKeyReportVC onkeyReport;
	public GameObject buttonMask;
	public RewardRiser luckRewardRiser;
	/// <summary>
	/// Length of one visit recovery interval in seconds; Update divides by it, so it must be
	/// positive.
	/// </summary>
	int refreshTime;
	string restoreItemId;
	bool inited;
	/// <summary>
	/// Start of the recovery timeline, taken from the visit record; intervals are counted from
	/// here.
	/// </summary>
	long startRecoverTime;
	/// <summary>
	/// Time of the previous Update or OnChange, compared against now to detect a crossed interval
	/// boundary.
	/// </summary>
	long lastUpdateTime;
	public ScrollRect scroll;
	public FanFangZiVC fanFangZi;

	public PlayerVM Player { get; set; }
	public int VipLimit {
		get{
			return vipLimit.Value;
		}
		set{
			vipLimit.Value = value;
		}
	}
	public int LuckIconNumber {
		get{
			return luckIconNumber.Value;
		}
		set{
			luckIconNumber.Value = value;
		}
	}
	public string CountDown {
		get{
			return countDown.Value;
		}
		set{
			countDown.Value = value;
		}
	}
	public int Times {
		get{
			return times.Value;
		}
		set{
			times.Value = value;
		}
	}
	public int MaxTimes {
		get{
			return maxTimes.Value;
		}
		set{
			maxTimes.Value = value;
		}
	}
	public int Cost {
		get{
			return cost.Value;
		}
		set{
			cost.Value = value;
		}
	}
	public int Luck {
		get{
			return luck.Value;
		}
		set{
			luck.Value = value;
		}
	}
	public int AutoRelieveLuck {
		get{
			return autoRelieveLuck.Value;
		}
		set{
			autoRelieveLuck.Value = value;
		}
	}
	public bool AutoUseCopper {
		get{
			return autoUseCopper.Value;
		}
		set{
			autoUseCopper.Value = value;
		}
	}
	public bool AutoUseFood {
		get{
			return autoUseFood.Value;
		}
		set{
			autoUseFood.Value = value;
		}
	}
	public int RelieveCopperNumber {
		get{
			return relieveCopperNumber.Value;
		}
		set{
			relieveCopperNumber.Value = value;
		}
	}
	public int RelieveFoodNumber {
		get{
			return relieveFoodNumber.Value;
		}
		set{
			relieveFoodNumber.Value = value;
		}
	}
	public int RelieveGoldNumber {
		get{
			return relieveGoldNumber.Value;
		}
		set{
			relieveGoldNumber.Value = value;
		}
	}
	public int CopperRelieveLuck {
		get{
			return copperRelieveLuck.Value;
		}
		set{
			copperRelieveLuck.Value = value;
		}
	}
	public int FoodRelieveLuck {
		get{
			return foodRelieveLuck.Value;
		}
		set{
			foodRelieveLuck.Value = value;
		}
	}
	public int GoldRelieveLuck {
		get{
			return goldRelieveLuck.Value;
		}
		set{
			goldRelieveLuck.Value = value;
		}
	}
	public int FreeTimes {
		get{
			return freeTimes.Value;
		}
		set{
			freeTimes.Value = value;
		}
	}
	public bool ShowButtons {
		get{
			return showButtons.Value;
		}
		set{
			showButtons.Value = value;
		}
	}
	public bool ShowOneKey {
		get {
			return showOneKey.Value;
		}
		set {
			showOneKey.Value = value;
		}
	}
	public bool UsingOneKey {
		get {
			return usingOneKey.Value;
		}
		set {
			usingOneKey.Value = value;
		}
	}
	public int FreeLuckPerDay {
		get {
			return freeLuckPerDay.Value;
		}
		set {
			freeLuckPerDay.Value = value;
		}
	}
    public Transform buildingParent;

	/// <summary>
	/// Lazy set-up, called from Update: subscribes OnChange to record changes, which OnDestroy
	/// removes, and reads the restore item id and refresh interval from constants.
	/// </summary>
	void TryInit () {
		if (!inited) {
			Player = new PlayerVM ();
			inited = true;
			RecordManager.Inst.onRecordChange += OnChange;
			restoreItemId = ConstantConfigManager.Inst.GetValue<string>("DF_VISIT_RESET_PROPS");
			refreshTime = ConstantConfigManager.Inst.GetValue<int>("DF_VISIT_REFRENSH");
		}
	}

	void OnDestroy () {
		RecordManager.Inst.onRecordChange -= OnChange;
	}

	/// <summary>
	/// Each time the screen opens, every pop-up window is closed, values are refreshed from the
	/// record, and one-key mode is reset to off.
	/// </summary>
	void OnEnable () {
		this.meetingWindow.gameObject.SetActive (false);
		this.relieveWindow.SetActive (false);
		this.fanFangZi.gameObject.SetActive (false);
		this.buildingInfo.gameObject.SetActive (false);

		this.onkeyReport.gameObject.SetActive(true);

		OnChange ();
        ShowButtons = true;
		// The one-key option is shown from VIP level 2 up.
		ShowOneKey = RecordManager.rec.vipLevel >= 2;
		onekeyToggle.isOn = false;
		UsingOneKey = false;

		buttonMask.SetActive (false);
	}

	void OnChange () {
		
		// Record changes can arrive before a record exists; nothing is updated then.
		if (RecordManager.rec == null){
			return;
		}
			
		var visitMap = RecordManager.rec.visitMap;

		Times = visitMap.times;
		MaxTimes = visitMap.limit;
		Luck = visitMap.luck;
		// One icon per ten points, rounded up: luck 45 gives 4.5, which shows as 5 icons, and luck
		// 0 shows none.
		LuckIconNumber = Mathf.CeilToInt (Luck / 10.0f);
		RelieveCopperNumber = Cost;
		RelieveFoodNumber = Cost;
		startRecoverTime = visitMap.time;
		// Gold relief cost rises with luck: up to 60 costs 10, 61 to 80 costs 30, above 80 costs
		// 50.
		if (Luck <= 60) {
			RelieveGoldNumber = 10;
		} else if (Luck <= 80) {
			RelieveGoldNumber = 30;
		} else {
			RelieveGoldNumber = 50;
		}
		CopperRelieveLuck = ConstantConfigManager.Inst.GetValue<int> ("DF_VISIT_ANGEL_NUM");
		FoodRelieveLuck = ConstantConfigManager.Inst.GetValue<int> ("DF_VISIT_ANGEL_NUM");
		GoldRelieveLuck = ConstantConfigManager.Inst.GetValue<int> ("DF_VISIT_LUCK_NUM");
		VipLimit = ConstantConfigManager.Inst.GetValue<int> ("DF_VISIT_UNLOCK_ONEKEY");

		// Free gold relief counts come from the VIP meet record; without one, FreeTimes is 0.
		if (RecordManager.rec.VipMap != null && RecordManager.rec.VipMap.meet != null)
			FreeTimes = RecordManager.rec.VipMap.meet.luck_less;
		else
			FreeTimes = 0;

		var vip = ConfigManager.Inst.config_VipList.Find (RecordManager.rec.vipLevel);
		if (vip != null) {
			FreeLuckPerDay = vip.luck;
		}

		lastUpdateTime = CommonFunctions.GetTimeStamp (true);
	}

	public void Update () {
		TryInit ();
		var now = NetConfigManager.Inst.SimServerTime;

		var start = startRecoverTime;
		// Seconds to the next boundary after startRecoverTime: with start 1000, interval 600 and
		// now 2300, 1300 / 600 is 2, so the next boundary is 1000 + 3 * 600 = 2800 and countTime
		// is 500.
		var countTime = start + ((now - start) / refreshTime + 1) * refreshTime - now;
		int lastDelta = (int)((lastUpdateTime - startRecoverTime) / refreshTime);
		int nowDelta = (int)((now - startRecoverTime) / refreshTime);
		// One visit is added when now has crossed a boundary since the last update, up to
		// MaxTimes; for example, lastUpdateTime 2150 gives 1 interval and now 2300 gives 2.
		if (nowDelta > lastDelta && Times < MaxTimes) {
			Times++;
		}

		lastUpdateTime = now;
		// The countdown text changes only while no visits are left. countTime counts down to the
		// next interval after startRecoverTime, so 3725 s shows as 01:02:05.
		if (Times <= 0){
			var h = (int)countTime / 3600;
			var m = (int)(countTime % 3600) / 60;
			var s = (int)countTime % 60;
			CountDown = string.Format("{0:00}:{1:00}:{2:00}",h,m,s);
		}
	}

	public void OnClick_Restore () {
		// The confirm dialog opens only when the player holds the restore item.
		if (RecordManager.Inst.func_GetPropsNumber_hx (restoreItemId) > 0) {
			UseItemSingleVC.Show (restoreItemId, "恢复体力", delegate(bool yes, int number) {
				if (yes) {
					DoRestore ();
				}
			});
		} else {
			MessageVC.Show ("道具不足");
		}
	}

	void DoRestore () {
		var handler = new VisitHandler (VisitHandler.Module.restore, delegate(bool success, object retBody) {
			if (success) {
				MessageVC.Show ("恢复成功");
			}
		});
		handler.func_Send_hx ();
	}

	public void OnClick_Visit () {
		// The toggle picks the request type: off sends a single meet, on sends one-key.
		if (!onekeyToggle.isOn) {
			DoVisit ();
		} else {
			DoOneKey ();
		}
	}

	public void OnToggleChanged_OneKey (bool isOn) {
		UsingOneKey = isOn;
	}

	void DoVisit () {
		// With no visits left, nothing is sent.
		if (Times > 0) {
			var visitHandler = new VisitHandler (VisitHandler.Module.meet, delegate(bool success, object retObj) {
				if (success) {
					ShoowMeetingWindow ((VisitHandler.RetBody_meet)retObj);
				}
			}, MakeExtension());

			visitHandler.func_Send_hx ();
		}
	}

	VisitHandler.PostBody.Extension MakeExtension () {
		var extension = new VisitHandler.PostBody.Extension ();
		// When nothing is saved, up defaults to 90.
		extension.up = LocalSaveManager.Inst.GetInt (LocalSaveManager.AUTO_RELIEVE_VALUE, 90);

		bool relieveCopper = LocalSaveManager.Inst.GetBool (LocalSaveManager.AUTO_RELIEVE_COPPER, false);
		bool relieveFood = LocalSaveManager.Inst.GetBool (LocalSaveManager.AUTO_RELIEVE_FOOD, false);

		// The key names the resources saved for auto relief: both give all, one gives its own
		// name, and none gives an empty string.
		if (relieveCopper && relieveFood) {
			extension.key = "all";
		} else if (relieveCopper) {
			extension.key = "copper";
		} else if (relieveFood) {
			extension.key = "food";
		} else {
			extension.key = string.Empty;
		}

		return extension;
	}

	void DoOneKey () {
		if (Times > 0) {
			var visitHandler = new VisitHandler (VisitHandler.Module.onekey, delegate(bool success, object retBody) {
				if (success) {
					var retData = (VisitHandler.RetBody_meet)retBody;
					// After the one-key report, each wife met is shown in turn by the coroutine.
					onkeyReport.ShowReport (retData, delegate {
						StartCoroutine(ShowWifeMeetingWindow1By1(retData));
					});
				}
			}, MakeExtension ());

			visitHandler.func_Send_hx ();
		}
	}

	public int FoundRoleByResource (int change) {
		return 0;
	}

	// 以弹“纸条”的方式显示相遇的内容
	public void ShoowMeetingWindow(VisitHandler.RetBody_meet meet) {
		// 如果有解锁的美女，则单独显示该美女的纸条
		if (meet.add.wife.Count > 0) {
			foreach (var wife in meet.add.wife) {
				meetingWindow.SetDataWithWife (wife.Key, wife.Value.intimacy, wife.Value.meet);
				var wifeCfg = ConfigManager.Inst.FindWife (wife.Key);
				StartCoroutine (FanFangZi (wifeCfg.build));
				break;
			}
		}
		// 否则显示获得的奖励
		else if(meet.add.record.Count > 0){
			foreach (var resource in meet.add.record) {
				// Enum.Parse throws when the key names no ResourceType member.
				ResourceType type = (ResourceType)System.Enum.Parse (typeof(ResourceType), resource.Key);
				var number =(int)resource.Value;
				var buildingId = meetingWindow.SetDataWithResource (type, number);
				StartCoroutine (FanFangZi (buildingId));
				break;
			}
		} else if (meet.unlock_wife.Count > 0) {
			// With no break here, every unlocked wife calls SetDataWithWife and starts its own
			// FanFangZi coroutine.
			foreach (var item in meet.unlock_wife) {
				meetingWindow.SetDataWithWife(item.Key, 0, 0);
				var cfgWife = ConfigManager.Inst.FindWife (item.Key);
				StartCoroutine (FanFangZi (cfgWife.build));
			}
		} else {
			// With nothing gained, the window is filled for soldier with a count of 0 so a
			// building can still be chosen.
			var buildingId = meetingWindow.SetDataWithResource (ResourceType.soldier, 0);
			StartCoroutine (FanFangZi (buildingId));
		}
	}

	IEnumerator ShowWifeMeetingWindow1By1 (VisitHandler.RetBody_meet data) {
		foreach (var iter in data.add.wife) {
			// Only entries with a meet value above zero are shown, each for 2 seconds, one after
			// another.
			if (iter.Value.meet > 0) {
				meetingWindow.SetDataWithWife (iter.Key, 0, 0);
				meetingWindow.gameObject.SetActive (true);
				yield return new WaitForSeconds (2.0f);
				meetingWindow.gameObject.SetActive (false);
			}
		}
	}

	public void OnClick_AddLuck () {
		relieveWindow.SetActive (true);
	}

	public void OnClick_ManualRelieve_Copper () {
		// Copper relief is refused at luck 90 or more; when copper is short, the player is offered
		// a jump to the shop.
		if (Luck >= 90) {
			MessageVC.Show("运势大于90，无法赈灾");
		} else if (Player.Copper < RelieveCopperNumber) {
			ConfirmWindowVC.Show(string.Format("{0}不足，是否到商城购买？", TextRes.Get("ResName_Copper")),
				delegate(bool yes) {
					if (yes) {
						var shopState = GameStateManager.Inst.func_FindState_hx(GameStateEnum.Shop);
						// 这里的判断不严谨，可能跳转到的页面非铜钱
						if (shopState.needRequest) {
							shopState.onRequestDone = delegate(bool yes1) {
								GameStateManager.Inst.ToState(GameStateEnum.Shop);
							};
							shopState.SendRequest();
						} else {
							GameStateManager.Inst.ToState(GameStateEnum.Shop);
						}
					}
				}, ConfirmWindowVC.Style.Yes);
		} else {
			DoRelieve (ResourceType.copper);
		}
	}

	public void OnClick_ManualRelieve_Food () {
		if (Luck >= 90) {
			MessageVC.Show("运势大于90，无法赈灾");
		} else if (Player.Food < RelieveFoodNumber) {
			MessageVC.Show("粮食不足");
		} else {
			DoRelieve (ResourceType.food);
		}
	}

	public void OnClick_ManualRelieve_Gold () {
		// Gold relief is refused only at luck 100 or more, and skips the cost dialog while free
		// relief counts remain.
		if (Luck >= 100) {
			MessageVC.Show("运势已满");
		} else if (FreeTimes > 0) {
			DoRelieve (ResourceType.gold);
		} else {
			UseItemSingleVC.Show (ResourceType.gold, RelieveGoldNumber, "逆天转运", delegate(bool yes, int useNumber) {
				if (yes) {
					DoRelieve (ResourceType.gold);
				}
			});
		}
	}

	void DoRelieve (ResourceType resType) {
		// Any type other than copper or food falls to the luck module with the gold luck amount.
		int number = 0;
		VisitHandler.Module module = VisitHandler.Module.copper;
		if (resType == ResourceType.copper) {
			module = VisitHandler.Module.copper;
			number = CopperRelieveLuck;
		} else if (resType == ResourceType.food) {
			module = VisitHandler.Module.food;
			number = FoodRelieveLuck;
		} else {
			module = VisitHandler.Module.luck;
			number = GoldRelieveLuck;
		}
	
		var getHandler = new VisitHandler (module, delegate(bool success, object retObj) {
			if (success) {
				MessageVC.Show("赈灾成功");
				this.luckRewardRiser.ClearItems();
				// number is captured when the request is made, so the riser shows the luck gain
				// configured at that time.
				this.luckRewardRiser.AddThing(string.Empty, number);
				this.luckRewardRiser.Rise();
			}
		});
		getHandler.func_Send_hx ();
	}

	/// <summary>
	/// Finds the building image under buildingParent whose sprite name equals the config's bg
	/// value; null when none matches.
	/// </summary>
	GameObject FindBuilding(string buildingId) {
		var cfg = ConfigManager.Inst.config_buildingTable.FindBuilding (buildingId);
		var images = buildingParent.GetComponentsInChildren<Image> ();
		for (int i = 0; i < images.Length; i++) {
			var item = images [i];
			if (item.sprite.name == cfg.bg) {
				return item.gameObject;
			}
		}
		return null;
	}

	IEnumerator FanFangZi (string buildingId) {
		var card = FindBuilding (buildingId);
		// With no matching building, the coroutine ends before the mask or scroll are touched.
		if (card == null) {
			yield break;
		}

		// The mask and the disabled scroll block input while the view pans.
		buttonMask.SetActive (true);

		scroll.enabled = false;

		float duration = 0.5f;
		float t = 0.0f;
		float startX = scroll.content.localPosition.x;
		// Negating the card's local x moves the content so that the card ends up at the view's
		// origin.
		float targetX = -card.transform.localPosition.x;
		var x = startX;
		while (t <= duration) {
			t += Time.deltaTime;
			// Clamping t / duration at 1 makes the last frame land exactly on targetX, even when t
			// overshoots 0.5 s.
			x = Mathf.Lerp (startX, targetX, Mathf.Min(1.0f, t / duration));
			var pos = scroll.content.localPosition;
			pos.x = x;
			scroll.content.localPosition = pos;
			yield return new WaitForEndOfFrame ();
		}

		var dot = card.GetComponent<DOTweenAnimation> ();
		if (dot != null) {
			dot.DORestart (false);
		}

		// This wait lets the building's tween play before the meeting window appears.
		yield return new WaitForSeconds (1.3f);

		meetingWindow.gameObject.SetActive (true);
		scroll.enabled = true;
		buttonMask.SetActive (false);
	}

	public void ShowBuildingInfo (string buildingId) {
		buildingInfo.SetData (buildingId);
		buildingInfo.gameObject.SetActive (true);
	}
}
