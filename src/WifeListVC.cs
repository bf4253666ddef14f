/*
 * Drives the wife list screen. It fills two card lists from the player's wife records, tracks an
 * energy counter that refills over time, and sends the one-key and random-call requests that spend
 * it. Record changes reach the view through OnChange, which copies energy, the limit and the
 * recovery start time from the player record. Update then adds recovered energy locally between
 * record updates and formats a countdown while energy is empty. A random call ends in FanPaiZi,
 * which scrolls to the chosen card and plays the reveal and then the follow-up scene while a mask
 * is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using M4u;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class WifeListVC : M4uContextMonoBehaviour {

    public UIItemAlloter availableAlloter;
    public UIItemAlloter unusableAlloter;
    public ScrollRect availableScroll;
    public GameObject fanpaiziMask;
    /// <summary>
    /// Length of one recovery step in server-clock units, read from config on first init. The
    /// countdown formatting treats these units as seconds.
    /// </summary>
    public int refreshDuration;
    public Toggle onekeyToggle;

    public M4uProperty<string> countDown = new M4uProperty<string>();
    public string CountDown {
        get { return countDown.Value; }
        set { countDown.Value = value; }
    }

    public M4uProperty<int> maxEnergy = new M4uProperty<int>();
    public int MaxEnergy
    {
        get { return maxEnergy.Value; }
        set { maxEnergy.Value = value; }
    }

    public M4uProperty<int> energy = new M4uProperty<int>();
    public int Energy
    {
        get { return energy.Value; }
        set { energy.Value = value; }
    }

    M4uProperty<bool> showOneKey = new M4uProperty<bool>();
    public bool ShowOneKey
    {
        get { return showOneKey.Value; }
        set { showOneKey.Value = value; }
    }

    M4uProperty<bool> oneKeySwitch = new M4uProperty<bool>();
    public bool OneKeySwitch
    {
        get { return oneKeySwitch.Value; }
        set { oneKeySwitch.Value = value; }
    }

    public PlayerVM Player { get; set; }

    bool inited = false;
    /// <summary>
    /// Subscribes to record changes and reads config once. It is called from both Awake and Update,
    /// and the flag keeps the handler from being added twice.
    /// </summary>
    void TryInit()
    {
        if(!inited)
        {
            inited = true;
            RecordManager.Inst.onRecordChange += OnChange;
            refreshDuration = ConstantConfigManager.Inst.GetValue<int>("DF_WIFE_REFRENSH");
            energyItemId = ConstantConfigManager.Inst.GetValue<string>("DF_WIFE_RESET_PROPS");
        }
    }
    void OnDestroy()
    {
        RecordManager.Inst.onRecordChange -= OnChange;
    }

    void Awake()
    {
        TryInit();
    }

    void OnEnable()
    {
        // Without a loaded record nothing is refreshed, and the mask and one-key state keep their
        // previous values.
        if (RecordManager.rec == null) return;
        RefreshWifelist();
        OnChange();
        fanpaiziMask.SetActive(false);

		// onekey
		ShowOneKey = RecordManager.rec.vipLevel >= 3;
		// One-key is offered from VIP level 3 up, and both the toggle and the switch start off
		// each time the screen opens.
		onekeyToggle.isOn = false;
		OneKeySwitch = false;
    }

	public void OnOneKeyToggleChanged(bool isOn)
	{
		OneKeySwitch = isOn;
	}

    string energyItemId = string.Empty;
    /// <summary>
    /// Start of the current recovery period as stored in the record. Update counts whole refresh
    /// periods from this point.
    /// </summary>
    long startRecoverTime;
    /// <summary>
    /// Time of the previous Update, so steps already counted up to this point are not added again.
    /// </summary>
    long lastUpdateTime;
    void OnChange()
    {
        if (RecordManager.Inst.playerRecord == null) return;
        RecordWifePaternityMap wpm = RecordManager.Inst.playerRecord.wifePaternityMap;

        Energy = wpm.times;
        MaxEnergy = wpm.limit;
        startRecoverTime = wpm.time;
        // Resets the step baseline so that energy the record already includes is not added a
        // second time by Update.
        lastUpdateTime = CommonFunctions.GetTimeStamp(true);
    }
    public void Update()
    {
        TryInit();
        long timeStamp = NetConfigManager.Inst.SimServerTime;
        long refreshTime = startRecoverTime + refreshDuration;
        long leftSeconds = refreshTime - timeStamp;

        // Steps are whole refresh periods since startRecoverTime. Example: with period 600, start
        // 1000, last update 1590 and now 1605, oldStep is 0 and newStep is 1. One energy is added,
        // then capped at MaxEnergy.
        int oldStep = (int)((lastUpdateTime - startRecoverTime) / refreshDuration);
        int newStep = (int)((timeStamp - startRecoverTime) / refreshDuration);
        if (newStep > oldStep && Energy < MaxEnergy)
        {
            Energy += newStep - oldStep;
            Energy = Mathf.Min(Energy, MaxEnergy);
        }

        lastUpdateTime = timeStamp;
        // The countdown is only rewritten while energy is empty. Example: leftSeconds 3725 gives
        // 01:02:05.
        if(Energy <= 0)
        {
            int hours = (int)(leftSeconds / 3600);
            int minutes = (int)((leftSeconds % 3600) / 60);
            int seconds = (int)(leftSeconds % 60);
            CountDown = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
        }
    }

    /// <summary>
    /// Orders keys by the config entry's id string. If either key has no config entry, the pair
    /// counts as equal.
    /// </summary>
    int SortWife(string a, string b) {
        Config_WifeTable.Entry wifeA = ConfigManager.Inst.FindWife(a);
        Config_WifeTable.Entry wifeB = ConfigManager.Inst.FindWife(b);
        if (wifeA == null || wifeB == null) return 0;

        int result = string.Compare(wifeA.id, wifeB.id);
        if (result < 0)
            return -1;
        else if (result > 0)
            return 1;
        return 0;
    }
    public void RefreshWifelist()
    {
        if (RecordManager.Inst.playerRecord == null) return;

        // Both alloters are reset before every card is re-added in sorted order.
        availableAlloter.ResetAllItems();
        unusableAlloter.ResetAllItems();
        Dictionary<string, Record_Wife> dict = RecordManager.Inst.playerRecord.wifeMap;

        List<string> keys = new List<string>(dict.Keys);
        keys.Sort(SortWife);
        for (int iLoop = 0; iLoop < keys.Count; iLoop++)
        {
            Record_Wife rec = dict[keys[iLoop]];
            // A record with islock equal to 1 goes to the available list; any other value goes to
            // the unusable list.
            AddWifeCard(keys[iLoop], rec.islock == 1);
        }
    }

    void AddWifeCard(string _wifeId, bool available)
    {
        GameObject card = null;
        if (available)
        {
            card = availableAlloter.FindAvailableItem();
        }
        else
        {
            card = unusableAlloter.FindAvailableItem();
        }

        // If the alloter returns no free item, that wife gets no card.
        if (card != null)
        {
            card.SetActive(true);
            M4uContextRoot cr = card.GetComponent<M4uContextRoot>();
            if (cr != null)
            {
                // A reused card keeps its WifeVM and only receives the new id; a fresh card gets a
                // new WifeVM.
                if (cr.Context == null)
                    cr.Context = new WifeVM();
                WifeVM wife = (WifeVM)cr.Context;
                wife.SetData(_wifeId);
            }
        }
    }

    public void OnClick_RestoreEnergy()
    {
        // The dialog opens only if the player holds at least one of the configured restore item.
        // The callback then acts only on a confirmed, positive amount.
        if (RecordManager.Inst.func_GetPropsNumber_hx(energyItemId) > 0)
        {
            UseItemSingleVC.Show(energyItemId, "恢复精力", delegate (bool yes, int useNumber) {
                if (yes && useNumber > 0)
                    TryUseEnergyItem(useNumber);
            });
        }
        else
        {
            MessageVC.Show("道具不足");
        }
    }

    public void TryUseEnergyItem(int number)
    {
        // The success callback does nothing here. Energy in this view changes only through
        // OnChange on a record change or through Update's recovery.
        WifeHandler handler = new WifeHandler(WifeHandler.Module.restore, delegate (bool success, object retBody) {
            if (success)
            {
            }
        });
        handler.func_Send_hx();
    }

    public void OnClick_OneKey()
    {
        // Nothing is sent while energy is empty, and unlike the random call, no message is shown.
        if (Energy > 0)
        {
            WifeHandler handler = new WifeHandler(WifeHandler.Module.onekey, delegate (bool success, object retBody) {
                if (success)
                {
                    WifeHandler.RetBody_random body = (WifeHandler.RetBody_random)retBody;
					CommonObjects.Inst.wives.Component.onekeyReport.SetData(body);
					CommonObjects.Inst.wives.Component.onekeyReport.gameObject.SetActive(true);
					// The notice is shown at most once, for the first entry with LuckReward above
					// 1.
					foreach (KeyValuePair<string, WifeHandler.RetBody_random.Add> pair in body.add)
					{
						if (pair.Value.LuckReward > 1)
						{
							CommonObjects.Inst.miracleNotice.Component.Show(class_Config_GodSign_hx.GodSignType.Wife);
							break;
						}
					}
				}
            });
            handler.func_Send_hx();
        }
    }

    public void OnClick_RandomCall()
    {
        if (Energy > 0)
        {
            WifeHandler handler = new WifeHandler(WifeHandler.Module.random, delegate (bool success, object retobj) {
                if (success)
                {
                    WifeHandler.RetBody_random body = (WifeHandler.RetBody_random)retobj;
                    
                    // only one pair in 'body.add'
					string baby = string.Empty;
					// If several child entries come back, the last one enumerated wins.
					if (body.get_child != null && body.get_child.Count > 0)
					{
						foreach (KeyValuePair<string, string> pair in body.get_child)
						{
							baby = pair.Value;
						}
					}
					// Only the first entry is handled because of the break, and intimacy is passed
					// as 0.
					foreach (KeyValuePair<string, WifeHandler.RetBody_random.Add> pair in body.add)
					{
						if (pair.Value.LuckReward > 1)
						{
							CommonObjects.Inst.miracleNotice.Component.Show(class_Config_GodSign_hx.GodSignType.Wife);
						}
						StartCoroutine(FanPaiZi(pair.Key, 0, pair.Value.exp, baby));
						break;
					}
                }
            });
            handler.func_Send_hx();
        }
        else
        {
            MessageVC.Show("精力不足");
        }
    }


    /// <summary>
    /// Searches only the available list and casts each card's context to WifeVM. Returns null when
    /// no card has the id.
    /// </summary>
    GameObject FindWifeCard(string wifeId)
    {
        List<GameObject> cards = availableAlloter.GetAvailableItems();
        for(int iLoop = 0;iLoop < cards.Count;iLoop++)
        {
            M4uContextRoot cr = cards[iLoop].GetComponent<M4uContextRoot>();
            WifeVM wife = (WifeVM)cr.Context;
            if (wife.wifeId == wifeId)
                return cards[iLoop];
        }
        return null;
    }

    /// <summary>
    /// Inspector context-menu action that logs the positions of the prefab and of each available
    /// card.
    /// </summary>
    [ContextMenu("Test")]
    public void Test()
    {
        GameObject card = availableAlloter.itemPrefab;
        Debug.Log(card.transform.localPosition.ToString());
        RectTransform rectTransform = card.GetComponent<RectTransform>();
        Debug.Log(rectTransform.anchoredPosition3D.ToString());

        List<GameObject> cards = availableAlloter.GetAvailableItems();
        for (int iLoop = 0; iLoop < cards.Count; iLoop++)
        {
            Debug.Log(cards[iLoop].transform.localPosition.ToString());
            rectTransform = cards[iLoop].GetComponent<RectTransform>();
            Debug.Log(rectTransform.anchoredPosition3D.ToString());
        }
    }
    IEnumerator FanPaiZi(string wifeId, int _intymacy, int _exp, string _babyIdc)
    {
        Debug.LogFormat("FanPaiZi: {0}", wifeId);
        fanpaiziMask.SetActive(true);
        GameObject card = FindWifeCard(wifeId);
        ScrollRect scroll = availableScroll;
        // With no card, the mask is lowered at once and nothing else runs.
        if(card == null) { fanpaiziMask.SetActive(false); yield break; }

        // Unrestricted movement stops the scroll view from pulling the content back while the
        // tween places it outside its bounds.
        scroll.movementType = ScrollRect.MovementType.Unrestricted;
        float duration = 0.5f;
        float t = 0;
        float x;
        float startX = scroll.content.localPosition.x;
        RectTransform cardRT = card.GetComponent<RectTransform>();
        // Shifts the content so that the card's local x lands at half the scroll rect's width.
        // Example: card x 900 and width 600 give targetX -600.
        float targetX = -(card.transform.localPosition.x - scroll.GetComponent<RectTransform>().rect.width/2);
        while (t <= duration)
        {
            t += Time.deltaTime;
            // Clamping t/duration to 1 makes the last frame land exactly on targetX even when t
            // overshoots the duration.
            x = Mathf.Lerp(startX, targetX, Mathf.Min(1, t / duration));
            Vector3 pos = scroll.content.localPosition;
            pos.x = x;
            scroll.content.localPosition = pos;
            yield return new WaitForEndOfFrame();
        }

        CommonObjects.Inst.wives.Component.ShowFanpaizi(card);

        yield return new WaitForSeconds(1.3f);

        CommonObjects.Inst.wives.Component.ShowDoLove(wifeId, _intymacy, _exp, _babyIdc);

        // Elastic movement is restored only after the follow-up scene has been shown.
        scroll.movementType = ScrollRect.MovementType.Elastic;

        fanpaiziMask.SetActive(false);

    }

    public void OnClick_Wife(M4uContextRoot cr)
    {
        WifeVM vm = (WifeVM)cr.Context;
		CommonObjects.Inst.wives.Component.ToWifeDetail(vm.wifeId);
    }



}
