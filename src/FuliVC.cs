/*
 * Runs the welfare panel. It registers every child toggle with the toggle group once, and each
 * tab's value-change handler shows or hides the matching sub panel. On enable, outside the lobby,
 * it decides whether the mask covers the panel, hides the side panels, rebuilds the VIP navigation
 * buttons, updates the first-pay and sign-in notices and scrolls back to the left. The notices
 * also update on record changes from Start until destruction. Disabling resets the tab index and
 * turns every VIP toggle off.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using XLua;
using M4u;
using UnityEngine;
using UnityEngine.UI;

[Hotfix(HotfixFlag.Stateless)]
public class FuliVC : M4uContextMonoBehaviour {
	public DailySignVC dailySign;
	public SubscribeVC monthCard;
	public SubscribeVC yearCard;
    public SubscribeVC MiShu;
    public MiracleVC miracle;
	public RoleBonusVC roleBonus;
	public QQGroupVC qqGroup;
	public ToggleGroupEx tgx;
	public UIItemAlloter vipNavButtonAlloter;
	public ScrollRect scroll;
    public GameObject Mask;
	bool inited = false;
	int _initIdx;

    /// <summary>
    /// Thresholds and flag read from text resources in Awake; if GuanZhiLevel is empty, they stay 0
    /// and false.
    /// </summary>
    int a;
    int b;
    bool isxian;

    /// <summary>
    /// Setting the index also moves the toggle group's current tab.
    /// </summary>
    public int initIdx { get { return _initIdx; } set { _initIdx = value; tgx.currentTab = _initIdx; } }

	Toggle firstVIPButton;

	M4uProperty<bool> firstPayNotice = new M4uProperty<bool>();
	public bool FirstPayNotice { get { return firstPayNotice.Value; } set { firstPayNotice.Value = value; } }
	M4uProperty<bool> dailySignNotice= new M4uProperty<bool>();
	public bool DailySignNotice { get { return dailySignNotice.Value; } set { dailySignNotice.Value = value; } }

    private void TryInit()
	{
		if (!inited)
		{
			inited = true;
			Toggle[] toggles = GetComponentsInChildren<Toggle>();
			for (int i = 0; i < toggles.Length; i++)
			{
				tgx.RegisterToggle(toggles[i]);
			}
		}
	}
    private void Awake()
    {
        // Convert.ToInt32 throws a FormatException if either level text is not a number.
        if (!string.IsNullOrEmpty(TextRes.Get("GuanZhiLevel", null)))
        {

            a = Convert.ToInt32(TextRes.Get("GuanZhiLevel", null));
            b= Convert.ToInt32(TextRes.Get("VipLevel", null));
            isxian= TextRes.Get("IsXian", null).Equals("1") ? true : false;
        }      
    }
    void Start()
	{
		TryInit();

		RecordManager.Inst.onRecordChange += Refresh;
	}
	private void OnDestroy()
	{
		RecordManager.Inst.onRecordChange -= Refresh;
	}
	private void OnEnable()
	{
		// In the lobby the method returns at once, so none of the setup below runs.
		if (GameStateManager.Inst.curGameStateType == GameStateEnum.GSLobby)
		{
			return;
        }
         // When isxian is set, the mask is hidden; otherwise it covers the panel while either the
         // guanzhi level or the VIP level is below its threshold.
         if (isxian == true)
         {
             Mask.SetActive(false);
         }
         else
         {
             if (RecordManager.rec.guanzhiLevel < a || RecordManager.rec.vipLevel < b)
             {
                 Mask.SetActive(true);
             }
             else
             {
                 Mask.SetActive(false);
             }
         }
        TryInit();

        monthCard.gameObject.SetActive(false);
        yearCard.gameObject.SetActive(false);
        miracle.gameObject.SetActive(false);
        roleBonus.gameObject.SetActive(false);
        qqGroup.gameObject.SetActive(false);
        // The buttons are rebuilt before Refresh, so the VIP list matches the current maximum
        // visible level each time the panel opens.
        MakeVIPNavButtons();
        Refresh();
		//滑回到最左侧
		var pos = scroll.content.transform.localPosition;
		pos.x = 0;
		scroll.content.transform.localPosition = pos;



	}
	//由其他场景跳转到福利时，一次性操作
	public IEnumerator ToFirstVIPPage()
	{
		// Waits one fixed update step before touching the toggles.
		yield return new WaitForFixedUpdate();
		ActiveFirstVIPButton();
		tgx.DisableAllToggles();
	}
	private void OnDisable()
	{
		initIdx = 0;
		CancelAllVIPButtons();
	}

	private void Refresh()
	{
		FirstPayNotice = RecordManager.Inst.func_CheckFirstPayFuliAvailable_hx() == TaskStatus.Complete;
		DailySignNotice = DailySignItemVC.CheckDayInterval();
    }
   
	private void CancelAllVIPButtons()
	{
		List<GameObject> items = vipNavButtonAlloter.GetAvailableItems();
		for (int i = 0; i < items.Count; i++)
		{
			Toggle tog = items[i].GetComponent<Toggle>();
			tog.isOn = false;
		}
	}
	public void ActiveFirstVIPButton()
	{
		if (firstVIPButton != null)
		{
			firstVIPButton.isOn = true;
		}
		// Any other toggle in the group that is still on is switched off, leaving at most the
		// first VIP button selected.
		for (int i = 0; i < tgx.toggles.Count; i++)
		{
			if (tgx.toggles[i].isOn)
			{
				if (tgx.toggles[i] != firstVIPButton)
				{
					tgx.toggles[i].isOn = false;
				}
			}
		}
	}
	private void MakeVIPNavButtons()
	{
		firstVIPButton = null;
        vipNavButtonAlloter.ResetAllItems();
		var cfgArray = ConfigManager.Inst.config_VipList.array;
		int maxVisibleLevel = VIPHelper.GetMaxVisibleLevel();
		for (int i = 0; i < cfgArray.Length; i++)
		{
			// Levels above the visible maximum, and entries with both menke and wife empty, get no
			// button. The first button made is kept for ActiveFirstVIPButton.
			if(cfgArray[i].lv > maxVisibleLevel) { continue; }
			if (string.IsNullOrEmpty(cfgArray[i].menke) && string.IsNullOrEmpty(cfgArray[i].wife)) { continue; }
			var item_go = vipNavButtonAlloter.MakeNewItem();
			var item_vc = item_go.GetComponent<FuliVIPNavButtonVC>();
			item_vc.SetData(cfgArray[i].lv);
			if (firstVIPButton == null)
			{
				firstVIPButton = item_go.GetComponent<Toggle>();
			}
		}

	}

	public void OnValueChange_DailySign(bool enable)
	{
		dailySign.gameObject.SetActive(enable);
		// SetData runs whether the tab turns on or off, rebuilding the sign list each time.
		dailySign.SetData();
	}
    public void OnValueChange_MiShu(bool enable)
    {      
        MiShu.gameObject.SetActive(enable);
    }
    public void OnValueChange_MonthCard(bool enable)
	{
		monthCard.gameObject.SetActive(enable);
    }
	public void OnValueChange_YearCard(bool enable)
	{
		yearCard.gameObject.SetActive(enable);
	}
    public void OnValueChange_Miracle(bool enable)
    {
        miracle.gameObject.SetActive(enable);
    }
    public void OnValueChanged_FirstPay(bool enable)
	{
		roleBonus.SetData(RoleBonusVC.PayStyleEnum.FirstPay, 0);
		roleBonus.gameObject.SetActive(enable);
	}
	public void OnValueChanged_VIP(bool _enable)
	{
		// The first VIP toggle found on decides which level the bonus panel shows; if none is on,
		// the panel is hidden. A toggle without FuliVIPNavButtonVC ends the search and leaves the
		// panel as it is.
		List<GameObject> items = vipNavButtonAlloter.GetAvailableItems();
		for (int i = 0; i < items.Count; i++)
		{
			Toggle tog = items[i].GetComponent<Toggle>();
			if (tog.isOn)
			{
				FuliVIPNavButtonVC item_vc = items[i].GetComponent<FuliVIPNavButtonVC>();
				if (item_vc != null)
				{
					roleBonus.SetData(RoleBonusVC.PayStyleEnum.VIP, item_vc.VipLevel);
					roleBonus.gameObject.SetActive(true);
				}
				return;
			}
		}
		roleBonus.gameObject.SetActive(false);
	}
	public void OnValueChanged_QQGroup(bool _enable)
	{
		qqGroup.gameObject.SetActive(_enable);
	}
}
