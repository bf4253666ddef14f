/*
 * Drives the marriage screen: two tabs of the player's children, single and married, a detail
 * panel for the current child, and the sub-windows for matching, advertising, handling requests
 * and celebrating. Awake subscribes OnChange to record changes, so each change rechecks the
 * current child, rebuilds both lists and refreshes the detail view and match button. OnEnable
 * clears the current child, rebuilds, closes every sub-window, then plays queued celebrations and
 * marry-failed refunds. Update counts down the current child's match time and, at most once a
 * second, asks the server for the marry map when any match has run past its time. Other views
 * reach this object through CommonObjects to set the current child or close the windows.
 */
using System;
using System.Collections.Generic;
using M4u;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class MarryVC : M4uContextMonoBehaviour
{
    public UITab tab;

    public UIItemAlloter childListAlloter;
    public UIItemAlloter marriedChildListAlloter;
    public GameObject actionSelectorWindow;
    public ApplyMatchVC applyMatchWindow;
    public AdvertiseVC advertiseWindow;
    public ChooseMatchItemVC chooseMatchItemWindow;
    public MarryCelebrateVC celebrateWindow;
    public HandleApplyVC handleApplyWindow;
    public ChooseChildVC chooseChildWindow;
    public RewardRiser rewardRiser;
    /// <summary>
    /// Match duration read from the DF_MARRY_REFRENSH constant; the countdown and the overdue check
    /// both add it to a start time.
    /// </summary>
    private long cancelMatchTime;

    public M4uProperty<bool> isDetailVis = new M4uProperty<bool>();
    public M4uProperty<bool> showMathButton = new M4uProperty<bool>();
    public M4uProperty<bool> showCancelMathButton = new M4uProperty<bool>();
    public M4uProperty<string> countDown = new M4uProperty<string>();

    private bool inited = false;
    public ChildVM Child { get; set; }
    public OthersChildVM OChild { get; set; }
    
    public bool IsDetailVis
    {
        get
        {
            return isDetailVis.Value;
        }
        set
        {
            isDetailVis.Value = value;
        }
    }
    public bool ShowMathButton
    {
        get
        {
            return showMathButton.Value;
        }
        set
        {
            showMathButton.Value = value;
        }
    }
    public bool ShowCancelMathButton
    {
        get
        {
            return showCancelMathButton.Value;
        }
        set
        {
            showCancelMathButton.Value = value;
        }
    }
    public string CountDown
    {
        get
        {
            return countDown.Value;
        }
        set
        {
            countDown.Value = value;
        }
    }

    /// <summary>
    /// Id of the child shown in detail; empty means none, which hides the detail panel and the
    /// match button.
    /// </summary>
    private string currentChildId = string.Empty;

    /// <summary>
    /// Celebrations to show when the screen is enabled; the same list object is handed to the
    /// celebrate window.
    /// </summary>
    public List<MarryCelebrateVC.CelebrateInfo> needCelebrateChildren = new List<MarryCelebrateVC.CelebrateInfo>();

    private void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Child = new ChildVM();
            OChild = new OthersChildVM();

            // Paired with the removal in OnDestroy, so a destroyed screen is no longer called
            // back.
            RecordManager.Inst.onRecordChange += OnChange;
            cancelMatchTime = ConstantConfigManager.Inst.GetValue<long>("DF_MARRY_REFRENSH");
            tab.OnValueChanged = OnTabValueChanged;
        }
    }

    private void OnDestroy()
    {
        RecordManager.Inst.onRecordChange -= OnChange;
    }

    private void Awake()
    {
        TryInit();
    }

    /// <summary>
    /// Tab 0 is the single children list and tab 1 the married list; switching makes the first card
    /// of that list current, or clears the current child when the list is empty.
    /// </summary>
    private void OnTabValueChanged(int id)
    {
        if (id == 0)
        {
            var list = childListAlloter.GetAvailableItems();
            if (list.Count > 0)
            {
                var item = list[0].GetComponent<ChildListItemVC>();
                SetCurrentChild(item.childId);
            }
            else
            {
                SetCurrentChild(string.Empty);
            }
        }
        else if (id == 1)
        {
            var list = marriedChildListAlloter.GetAvailableItems();
            if (list.Count > 0)
            {
                var item = list[0].GetComponent<MarriedChildCardVC>();
                SetCurrentChild(item.childId);
            }
            else
            {
                SetCurrentChild(string.Empty);
            }
        }
    }

    /// <summary>
    /// Hides all seven sub-windows; ChooseChildCardVC also calls this after a successful match.
    /// </summary>
    public void CleanWindows()
    {
        actionSelectorWindow.SetActive(false);
        applyMatchWindow.gameObject.SetActive(false);
        advertiseWindow.gameObject.SetActive(false);
        chooseMatchItemWindow.gameObject.SetActive(false);
        celebrateWindow.gameObject.SetActive(false);
        handleApplyWindow.gameObject.SetActive(false);
        chooseChildWindow.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Clearing first lets RefreshChildList pick the first card of the active tab as the
        // current child.
        currentChildId = string.Empty;
        OnChange();
        CleanWindows();
        TryHandleApplySuccess();
        // Runs after OnChange has rebuilt the lists, because it finds the cards by child id.
        ShowMarryFailed();
    }

    /// <summary>
    /// The current child is validated before the rebuild, so an id that no longer resolves is
    /// dropped rather than kept; the match button shows whenever a child is current.
    /// </summary>
    private void OnChange()
    {
        CheckCurrentChildId();
        RefreshChildList();
        UpdateCurrentChild();
        ShowMathButton = currentChildId != string.Empty;
    }

    /// <summary>
    /// Available from the inspector's context menu; it records a 160 gold refund for the first
    /// single child, so the next ShowMarryFailed shows it.
    /// </summary>
    [ContextMenu("Test")]
    private void Test()
    {
        var list = childListAlloter.GetAvailableItems();
        if (list.Count > 0)
        {
            RecordManager.Inst.marryFailedChildren.Clear();
            var item = list[0].GetComponent<ChildListItemVC>();
            RecordManager.Inst.marryFailedChildren.Add(item.childId, 160);
        }
    }

    /// <summary>
    /// For each single-child card whose id is in marryFailedChildren, plays a gold rise of the
    /// mapped amount on that card's RewardRiser, then empties the map so each refund shows only
    /// once.
    /// </summary>
    private void ShowMarryFailed()
    {
        if (RecordManager.Inst.marryFailedChildren == null)
        {
            return;
        }
        var list = childListAlloter.GetAvailableItems();
        for (int i = 0; i < list.Count; i++)
        {
            var item = list[i].GetComponent<ChildListItemVC>();
            if (RecordManager.Inst.marryFailedChildren.ContainsKey(item.childId))
            {
                var riser = list[i].GetComponentInChildren<RewardRiser>();
                if (riser != null)
                {
                    riser.ClearItems();
                    riser.AddThing(new ThingGroup(ResourceType.gold, RecordManager.Inst.marryFailedChildren[item.childId]));
                    riser.Rise();
                }
            }
        }
        RecordManager.Inst.marryFailedChildren.Clear();
    }

    /// <summary>
    /// A missing record leaves both lists empty; children in any mode other than Single or Married
    /// get no card.
    /// </summary>
    private void RefreshChildList()
    {
        TryInit();
        childListAlloter.ResetAllItems();
        marriedChildListAlloter.ResetAllItems();
        if (RecordManager.rec == null)
        {
            return;
        }

        var childrenMap = RecordManager.rec.chidrenMap;
        if (childrenMap != null)
        {
            foreach (var pair in childrenMap)
            {
                if(pair.Value.childMode == ChildMode.Single)
                {
                    AddSingleChild(pair.Key);
                }
                else if (pair.Value.childMode == ChildMode.Married)
                {
                    AddMarriedChild(pair.Key);
                }
            }
        }
    }

    /// <summary>
    /// The first card added while tab 0 is active and no child is current becomes current; later
    /// cards leave it alone.
    /// </summary>
    private void AddSingleChild(string key)
    {
        var card = childListAlloter.MakeNewItem();
        if (card == null)
        {
            return;
        }
        var item = card.GetComponent<ChildListItemVC>();
        if (item == null)
        {
            return;
        }
        if (tab.currentTab == 0 && currentChildId == string.Empty)
        {
            SetCurrentChild(key);
        }
        item.SetData(key);
    }

    /// <summary>
    /// Same as AddSingleChild, for the married list and tab 1.
    /// </summary>
    private void AddMarriedChild(string key)
    {
        var card = marriedChildListAlloter.MakeNewItem();
        if (card == null)
        {
            return;
        }
        var item = card.GetComponent<MarriedChildCardVC>();
        if (item == null)
        {
            return;
        }
        if (tab.currentTab == 1 && currentChildId == string.Empty)
        {
            SetCurrentChild(key);
        }
        item.SetData(key);
    }

    /// <summary>
    /// Sets Selected on every card in both lists whose childId matches and clears it on the rest,
    /// so passing an empty id deselects everything; TryInit runs before UpdateCurrentChild needs
    /// Child and OChild.
    /// </summary>
    public void SetCurrentChild(string _childId)
    {
        var list = childListAlloter.GetAvailableItems();
        for (int i = 0; i < list.Count; i++)
        {
            var item = list[i].GetComponent<ChildListItemVC>();
            item.Selected = item.childId == _childId;
        }
        var list2 = marriedChildListAlloter.GetAvailableItems();
        for (int i = 0; i < list2.Count; i++)
        {
            var item = list2[i].GetComponent<MarriedChildCardVC>();
            item.Selected = item.childId == _childId;
        }

        TryInit();
        currentChildId = _childId;
        UpdateCurrentChild();
    }
    private void UpdateCurrentChild()
    {
        if (RecordManager.rec == null)
        {
            return;
        }
        Child.SetData(currentChildId);

        // The spouse view is filled only for married children; for any other child OChild keeps
        // what it last showed.
        if (Child.ChildMode == ChildMode.Married)
        {
            var rc_child = RecordManager.Inst.func_FindChild_hx(currentChildId);
            if (rc_child != null)
            {
                OChild.SetData(string.Empty, rc_child.marryInfo);
            }
        }

        IsDetailVis = currentChildId != string.Empty;
    }

    public void OnClick_SetName()
    {
        NameWindowVC.Show(delegate (bool yes, string _name) 
        {
            if (yes)
            {
                DoSetName(_name);
            }
        });
    }

    /// <summary>
    /// Sends the rename request for the current child; the callback ignores the result.
    /// </summary>
    private void DoSetName(string _name)
    {
        ChildHandler handler = new ChildHandler(ChildHandler.Module.renamed, delegate (bool sucess, object retObj)
        {
            
        }, currentChildId, _name);
        handler.func_Send_hx();
    }

    private void CheckCurrentChildId()
    {
        if (currentChildId != string.Empty)
        {
            // An id that func_FindChildSeat_hx no longer finds is cleared.
            var rc_child = RecordManager.Inst.func_FindChildSeat_hx(currentChildId);
            if (rc_child == null)
            {
                currentChildId = string.Empty;
            }
        }
    }

    public void OnClick_Match()
    {
        actionSelectorWindow.SetActive(true);
    }

    public void OnClick_StopMatch()
    {
        ConfirmWindowVC.Show("是否终止联姻", delegate (bool yes)
        {
            if (yes)
            {
                DoStopMatch();
            }
        }, ConfirmWindowVC.Style.YesAndNo);
    }

    /// <summary>
    /// Sends a cancel for the current child. On success, a gold refund is shown from
    /// resource["gold"]; otherwise, if props came back, one of the returned item is shown, taking
    /// the last key the props dictionary enumerates.
    /// </summary>
    private void DoStopMatch()
    {
        MarryHandler handler = new MarryHandler(MarryHandler.Module.cancel, currentChildId, string.Empty, 0, string.Empty, string.Empty, delegate(bool success, object retBody)
        {
            if (success)
            {
                MarryHandler.RetBody_Cancel body = (MarryHandler.RetBody_Cancel)retBody;
                if (body.add != null)
                {
                    if (body.add.resource != null)
                    {
                        rewardRiser.ClearItems();
                        // Reads the "gold" entry directly, so the resource map is expected to
                        // contain it.
                        rewardRiser.items.Add(new RiseItemDef(new ThingGroup("gold", body.add.resource["gold"])));
                        rewardRiser.Rise();
                        ConfirmWindowVC.Show(string.Format("终止成功，已返还 {0}+{1}", TextRes.Get("ResName_Gold", null), body.add.resource["gold"]), null, ConfirmWindowVC.Style.Yes);
                    }
                    else if (body.add.props != null)
                    {
                        string key = null;
                        foreach (var str in body.add.props.Keys)
                        {
                            key = str;
                        }
                        rewardRiser.ClearItems();
                        rewardRiser.AddThing(new ThingGroup(key, 1));
                        rewardRiser.Rise();
                        ConfirmWindowVC.Show(string.Format("终止成功，已返还 {0}+{1}", ConfigManager.Inst.config_ItemDict[key].name, 1), null, ConfirmWindowVC.Style.Yes);
                    }
                }
            }
        });
        handler.func_Send_hx();
    }

    public void OnClick_Apply()
    {
        applyMatchWindow.SetData(currentChildId);
        // The action selector closes before the apply window opens; OnClick_Advertise leaves it
        // open.
        actionSelectorWindow.SetActive(false); 
        applyMatchWindow.gameObject.SetActive(true);
    }

    public void OnClick_Advertise()
    {
        advertiseWindow.SetData(currentChildId);
        advertiseWindow.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Time.time of the last overdue check, used to run that check at most once a second.
    /// </summary>
    private float lastCheckTime;
    private void UpdateChildMarryFailed()
    {
        if (Time.time - lastCheckTime < 1.0f)
        {
            return;
        }
        lastCheckTime = Time.time;
        long simTime = NetConfigManager.Inst.SimServerTime;
        foreach (var pair in RecordManager.rec.chidrenMap)
        {
            // A match counts as overdue when the child is not idle and more than cancelMatchTime +
            // 1 has passed since marryTime; with 3600, a marryTime 3602 before now triggers it and
            // 3601 does not. One overdue child is enough, so the loop stops there.
            if(pair.Value.matchType != MatchTypeDef.idle && simTime - pair.Value.marryTime > cancelMatchTime + 1 )
            {
                RequestMarryMap();
                break;
            }
        }
    }

    public void Update()
    {
        // Child is created in TryInit, so nothing runs before Awake has initialised the view.
        if (Child == null)
        {
            return;
        }
        UpdateChildMarryFailed();
        long currentTime = NetConfigManager.Inst.SimServerTime;
        // Time left is the start time plus cancelMatchTime minus server time, shown as hours,
        // minutes and seconds; 3725 left gives 01:02:05, and hours do not wrap, so 90000 gives
        // 25:00:00.
        long endTime = Child.StartApplyTime + cancelMatchTime;
        long lead_sec = endTime - currentTime;
        if (lead_sec <= 0)
        {
            CountDown = "00:00:00";
        }
        else
        {
            int hour = (int)lead_sec / 3600;
            int minute = (int)(lead_sec % 3600) / 60;
            int sec = (int)lead_sec % 60;
            CountDown = string.Format("{0:00}:{1:00}:{2:00}", hour, minute, sec);
        }
    }

    public void OnClick_HandleApply()
    {
        handleApplyWindow.gameObject.SetActive(true);
    }
    /// <summary>
    /// Shows the queued celebrations, if there are any, through the celebrate window found via
    /// CommonObjects.
    /// </summary>
    public void TryHandleApplySuccess()
    {
        if (needCelebrateChildren.Count > 0)
        {
            CommonObjects.Inst.marry.Component.celebrateWindow.SetData(needCelebrateChildren);
            CommonObjects.Inst.marry.Component.celebrateWindow.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sends an enter request with empty fields; on success, ShowMarryFailed plays any refunds now
    /// held in marryFailedChildren.
    /// </summary>
    public void RequestMarryMap()
    {
        MarryHandler handler = new MarryHandler(MarryHandler.Module.enter, string.Empty, string.Empty, 0, string.Empty, string.Empty, delegate (bool success, object retObj)
        {
            if(success)
            {
                ShowMarryFailed();
            }
        });
        handler.func_Send_hx();
    }
}
