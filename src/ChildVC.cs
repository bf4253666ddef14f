/*
 * Drives the children screen: it lists every occupied seat plus empty placeholders, shows the
 * selected child through a ChildVM, and turns button clicks into ChildHandler requests. Awake runs
 * TryInit, which creates Child and subscribes OnChange to RecordManager.onRecordChange, and
 * OnDestroy removes that subscription. OnChange runs on enable, on each record change and after
 * the slider animation. It validates currentChildId, rebuilds the list, recomputes the button
 * flags and seat counts, then the one-key flags. The bring-up flow snapshots the attributes,
 * animates the experience slider in a coroutine and then refreshes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using Random = UnityEngine.Random;

[Hotfix(HotfixFlag.Stateless)]
public class ChildVC : M4uContextMonoBehaviour
{
    /// <summary>
    /// Pool of list entries; each item carries a ChildListItemVC, filled for an occupied seat or
    /// given an empty id for a free one.
    /// </summary>
    public UIItemAlloter childListAlloter;
    /// <summary>
    /// Pool of energy pips rebuilt in UpdateCurrentChild, one EnergyPointVC per point of
    /// Child.MaxEnergy.
    /// </summary>
    public UIItemAlloter energyPointAlloter;
    /// <summary>
    /// Exam result panel; hidden on enable and shown by ShowExam after a successful exam request.
    /// </summary>
    public GameObject exam;
    /// <summary>
    /// Guards TryInit so the subscription and the ChildVM creation happen once, even though several
    /// entry points call it.
    /// </summary>
    bool inited;

    /// <summary>
    /// Bindable flags behind the public properties below. UpdateCurrentChild sets the four button
    /// flags so that at most one of name, bring-up, restore or exam is true.
    /// </summary>
    public M4uProperty<bool> isChildDetailVis = new M4uProperty<bool>();
    public M4uProperty<bool> isNameButtonVis = new M4uProperty<bool>();
    public M4uProperty<bool> isBringUpButtonVis = new M4uProperty<bool>();
    public M4uProperty<bool> isRestoreButtonVis = new M4uProperty<bool>();
    public M4uProperty<bool> isExamButtonVis = new M4uProperty<bool>();
    public M4uProperty<int> seatNumber = new M4uProperty<int>();
    public M4uProperty<int> maxSeatNumber = new M4uProperty<int>();
    public M4uProperty<bool> isAddSeatVis = new M4uProperty<bool>();
    public M4uProperty<int> usedSeatNumber = new M4uProperty<int>();

    /// <summary>
    /// Flags for the one-key buttons and the empty-list tip, set by UpdateOneKey and
    /// RefreshChildList.
    /// </summary>
    M4uProperty<bool> oneKeyBringupEnable = new M4uProperty<bool>();
    M4uProperty<bool> oneKeyRestoreEnable = new M4uProperty<bool>();
    M4uProperty<bool> showOneKey = new M4uProperty<bool>();
    M4uProperty<bool> showNoChildTip = new M4uProperty<bool>();

    /// <summary>
    /// Selected child's id. Empty means nothing is selected, which makes RefreshChildList pick the
    /// first listed child.
    /// </summary>
    string currentChildId = string.Empty;
    /// <summary>
    /// Item id used by both restore actions, read once from constant config in TryInit.
    /// </summary>
    string restoreItemId = string.Empty;
    /// <summary>
    /// View model for the selected child, created in TryInit; Update checks it for null because it
    /// is unset before that.
    /// </summary>
    public ChildVM Child { get; set; }
    public Button upgradeButton;
    public GameObject levelUpSFX;
    public RewardRiser rewardRiser;
    public Slider expSlider;

    public bool IsChildDetailVis
    {
        get
        {
            return isChildDetailVis.Value;
        }
        set
        {
            isChildDetailVis.Value = value;
        }
    }

    public bool IsNameButtonVis
    {
        get
        {
            return isNameButtonVis.Value;
        }
        set
        {
            isNameButtonVis.Value = value;
        }
    }

    public bool IsBringUpButtonVis
    {
        get
        {
            return isBringUpButtonVis.Value;
        }
        set
        {
            isBringUpButtonVis.Value = value;
        }
    }

    public bool IsRestoreButtonVis
    {
        get
        {
            return isRestoreButtonVis.Value;
        }
        set
        {
            isRestoreButtonVis.Value = value;
        }
    }

    public bool IsExamButtonVis
    {
        get
        {
            return isExamButtonVis.Value;
        }
        set
        {
            isExamButtonVis.Value = value;
        }
    }

    public int SeatNumber
    {
        get
        {
            return seatNumber.Value;
        }
        set
        {
            seatNumber.Value = value;
        }
    }

    public int MaxSeatNumber
    {
        get
        {
            return maxSeatNumber.Value;
        }
        set
        {
            maxSeatNumber.Value = value;
        }
    }

    public bool IsAddSeatVis
    {
        get
        {
            return isAddSeatVis.Value;
        }
        set
        {
            isAddSeatVis.Value = value;
        }
    }

    public int UsedSeatNumber
    {
        get
        {
            return usedSeatNumber.Value;
        }
        set
        {
            usedSeatNumber.Value = value;
        }
    }

    public bool OneKeyBringupEnable
    {
        get
        {
            return oneKeyBringupEnable.Value;
        }
        set
        {
            oneKeyBringupEnable.Value = value;
        }
    }

    public bool OneKeyRestoreEnable
    {
        get
        {
            return oneKeyRestoreEnable.Value;
        }
        set
        {
            oneKeyRestoreEnable.Value = value;
        }
    }

    public bool ShowOneKey
    {
        get
        {
            return showOneKey.Value;
        }
        set
        {
            showOneKey.Value = value;
        }
    }

    public bool ShowNoChildTip
    {
        get
        {
            return showNoChildTip.Value;
        }
        set
        {
            showNoChildTip.Value = value;
        }
    }

    #region 内部方法
    /// <summary>
    /// Runs once: creates Child, subscribes OnChange to record changes and loads the restore item
    /// id. RefreshChildList and SetCurrentChild also call it, so they work even if reached before
    /// Awake.
    /// </summary>
    void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Child = new ChildVM();
            RecordManager.Inst.onRecordChange += OnChange;
            restoreItemId = ConstantConfigManager.Inst.GetValue<string>("DF_CHIDREN_RESET_PROPS");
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

    /// <summary>
    /// Clearing currentChildId before OnChange makes each opening select the first child again. The
    /// upgrade button and effect are reset because disabling the object stops a running LevelUpSFX
    /// coroutine, which could otherwise leave the button non-interactable.
    /// </summary>
    void OnEnable()
    {
        currentChildId = string.Empty;
        OnChange();
        exam.SetActive(false);
        RecordManager.Inst.newChild = false;
        UpdateOneKey();
        levelUpSFX.SetActive(false);
        upgradeButton.interactable = true;
    }

    /// <summary>
    /// Computes one-key availability from every seat, ignoring children at their level limit and
    /// children that have a record but no name. Bring-up is enabled if any counted seat has times
    /// above zero. Restore is enabled if any has times below its up value, but bring-up wins, so
    /// the two are never enabled together. Example: counted seats with times 2 and 0 give bring-up
    /// on and restore off.
    /// </summary>
    void UpdateOneKey()
    {
        // The one-key buttons appear only once there are at least five seats.
        ShowOneKey = SeatNumber >= 5;
        bool bringupEnable = false;
        bool restoreEnable = false;
        foreach(var v in RecordManager.rec.chidrenSeatMap.map )
        {
            class_Record_Child_hx record = null;
            RecordManager.rec.chidrenMap.TryGetValue(v.Key, out record);
            // A seat without any child record is not skipped here; only a found record with an
            // empty name is.
            if (record != null && string.IsNullOrEmpty(record.name))     //没起名字的孩子不参与计算
                continue;
            if (v.Value.level >= v.Value.levelLimit)        //满级的孩子不参与计算
                continue;
            if (!bringupEnable && v.Value.times > 0)
                bringupEnable = true;
            if (!restoreEnable && v.Value.times < v.Value.up)
                restoreEnable = true;
        }
        if (bringupEnable)
            restoreEnable = false;
        OneKeyBringupEnable = bringupEnable;
        OneKeyRestoreEnable = restoreEnable;
    }

    /// <summary>
    /// Order matters: the current id is dropped first if its seat is gone, so the list rebuild can
    /// select a replacement before the detail pane and the one-key flags read it.
    /// </summary>
    void OnChange()
    {
        CheckCurrentChildId();
        RefreshChildList();
        UpdateCurrentChild();
        UpdateOneKey();
    }

    /// <summary>
    /// Rebuilds the list from the seat map: one item per occupied seat, then empty-id placeholders
    /// up to the seat count sn. Example: sn 4 with two children gives two filled items and two
    /// placeholders; with as many children as sn or more, no placeholders are added.
    /// </summary>
    void RefreshChildList()
    {
        TryInit();
        childListAlloter.ResetAllItems();
        // With no record loaded the list stays empty and the tip flag keeps its previous value.
        if (RecordManager.rec == null)
            return;
        // 记录数据
        var recData = RecordManager.rec.chidrenSeatMap;

        ShowNoChildTip = recData.map.Count == 0;
        foreach (var kvp in recData.map)
        {
            var go = childListAlloter.MakeNewItem();
            if (go == null)
                continue;
            var vc = go.GetComponent<ChildListItemVC>();
            if (vc == null)
                continue;
            vc.SetData(kvp.Key);
            // When nothing is selected, the first item reached is selected; later items pass this
            // check only if the stored id is still empty.
            if (currentChildId == string.Empty)
            {
                SetCurrentChild(vc);
            }
        }
        // 檢查有沒有缺少
        if(recData.map.Count < recData.sn)
        {
            int c = recData.map.Count;
            for(int i = 0; i < recData.sn - c; i++)
            {
                var go = childListAlloter.MakeNewItem();
                if (go == null)
                    continue;
                var vc = go.GetComponent<ChildListItemVC>();
                if (vc == null)
                    continue;
                vc.SetData(string.Empty);
            }
        }
    }

    /// <summary>
    /// Stores the item's childId, refreshes the detail pane, marks this item Selected and every
    /// other pooled item unselected, then sets the slider from Child's experience.
    /// </summary>
    public void SetCurrentChild(ChildListItemVC item)
    {
        TryInit();
        currentChildId = item.childId;
        UpdateCurrentChild();
        var items = childListAlloter.GetAvailableItems();
        for (int i = 0; i < items.Count; i++)
        {
            var vc = items[i].GetComponent<ChildListItemVC>();
            vc.Selected = vc == item;
        }
        UpdateExpSlider();
    }

    /// <summary>
    /// Recomputes the detail pane. An empty id hides the detail and every action button. The seat
    /// counters come from the seat map and the DF_CHIDREN_SATE_UP constant, and add-seat shows
    /// while sn is below that maximum.
    /// </summary>
    void UpdateCurrentChild()
    {
        Child.SetData(currentChildId);
        IsChildDetailVis = !string.IsNullOrEmpty(currentChildId);
        IsNameButtonVis = currentChildId != string.Empty && Child.Name == string.Empty;
        IsBringUpButtonVis = currentChildId != string.Empty && Child.Name != string.Empty && Child.Level < Child.MaxLevel && Child.Energy > 0;
        IsRestoreButtonVis = currentChildId != string.Empty && Child.Name != string.Empty && Child.Level < Child.MaxLevel && Child.Energy == 0;
        IsExamButtonVis = currentChildId != string.Empty && Child.Name != string.Empty && Child.Level == Child.MaxLevel;

        SeatNumber = RecordManager.rec.chidrenSeatMap.sn;
        MaxSeatNumber = ConstantConfigManager.Inst.GetValue<int>("DF_CHIDREN_SATE_UP");
        IsAddSeatVis = SeatNumber < MaxSeatNumber;
        UsedSeatNumber = RecordManager.rec.chidrenSeatMap.map.Count;

        // Pips are rebuilt each time, and the first Energy of MaxEnergy are lit: Energy 1 of 3
        // gives on, off, off.
        energyPointAlloter.ResetAllItems();
        for (int i = 0; i < Child.MaxEnergy; i++)
        {
            var go = energyPointAlloter.MakeNewItem();
            var vc = go.GetComponent<EnergyPointVC>();
            vc.IsOn = i < Child.Energy;
        }
        energyPointAlloter.ClearInValidItems();
    }
    /// <summary>
    /// Multiplying by 1.0f forces float division, so Exp 30 and MaxExp 120 give 0.25 rather than
    /// the integer result 0.
    /// </summary>
    void UpdateExpSlider()
    {
        expSlider.value = 1.0f * Child.Exp / Child.MaxExp;
    }
    #endregion

    /// <summary>
    /// Opens the name dialog and renames the current child only when it returns yes.
    /// </summary>
    public void OnClick_SetName()
    {
        NameWindowVC.Show((bool yes, string _name) =>
        {
            if (yes)
            {
                DoSetName(_name);
            }
        });
    }

    /// <summary>
    /// Sends a rename request for the current child with an empty callback, so nothing here reacts
    /// to its result.
    /// </summary>
    void DoSetName(string _name)
    {
        var handler = new ChildHandler(ChildHandler.Module.renamed, (bool sucess, object retObj) =>
        {
        }, currentChildId, _name);
        handler.func_Send_hx();
    }

    /// <summary>
    /// Stopping coroutines cancels an unfinished slider animation. The slider is then snapped to
    /// the current ratio, so the next animation starts from a settled value.
    /// </summary>
    public void OnClick_BringUp()
    {
        StopAllCoroutines();
        expSlider.value = 1.0f * Child.Exp / Child.MaxExp;

        // Snapshot of the four attributes taken before the request. ShowPropRiser later subtracts
        // these values from Child.rec to show the gains.
        PropValue[] oldProps = new PropValue[] {
            new PropValue() {
                name = TextRes.Get("PropName_Force"),
                value = Child.rec.force
            },
            new PropValue() {
                name = TextRes.Get("PropName_Intelligence"),
                value = Child.rec.intelligence
            },
            new PropValue() {
                name = TextRes.Get("PropName_Political"),
                value = Child.rec.political
            },
            new PropValue() {
                name = TextRes.Get("PropName_Charm"),
                value = Child.rec.charm
            } };
        var handler = new ChildHandler(ChildHandler.Module.bringup, (bool success, object retBody) =>
        {
            if (success)
            {
                var body = (ChildHandler.class_RetBody_bringup_hx)retBody;
                // A LuckReward above 1 triggers the child miracle notice.
                if (body.LuckReward > 1)
                {
                    CommonObjects.Inst.miracleNotice.Component.Show(
                        class_Config_GodSign_hx.GodSignType.Child);
                }
                // A non-null property in the reply drives the bar to full, which LevelUpSFX treats
                // as a level-up. Otherwise the bar animates to the ratio Child holds when the
                // reply arrives.
                if (body.property != null)
                {
                    StartCoroutine(LevelUpSFX(1.0f, oldProps));
                }
                else
                {
                    float v = 1.0f * Child.Exp / Child.MaxExp;
                    StartCoroutine(LevelUpSFX(v, oldProps));
                }
            }
        }, currentChildId, string.Empty);
        handler.func_Send_hx();
    }

    /// <summary>
    /// Expects the four entries in the order OnClick_BringUp builds them: force, intelligence,
    /// political, charm. Each shown value is new minus old, so force 120 against 100 shows 20.
    /// </summary>
    void ShowPropRiser(PropValue[] _oldProps)
    {
        rewardRiser.ClearItems();
        rewardRiser.AddThing(_oldProps[0].name, Child.rec.force - _oldProps[0].value);
        rewardRiser.AddThing(_oldProps[1].name, Child.rec.intelligence - _oldProps[1].value);
        rewardRiser.AddThing(_oldProps[2].name, Child.rec.political - _oldProps[2].value);
        rewardRiser.AddThing(_oldProps[3].name, Child.rec.charm - _oldProps[3].value);
        rewardRiser.Rise();
    }

    /// <summary>
    /// Attribute snapshot: a localized name plus its value.
    /// </summary>
    struct PropValue
    {
        public string name;
        public long value;
    }

    /// <summary>
    /// Animates the slider linearly from its current value to toValue over 0.5 seconds while the
    /// upgrade button is disabled; for example, start 0.25 and toValue 1 give 0.625 at t 0.25. A
    /// toValue of exactly 1 also plays the level-up effect and the attribute rise at the start, and
    /// resets the slider to 0 at the end. OnChange runs last, refreshing the pane after the
    /// animation.
    /// </summary>
    IEnumerator LevelUpSFX(float toValue, PropValue[] _oldProps)
    {
        float duration = 0.5f;
        float t = 0;
        var start = expSlider.value;
        Debug.LogFormat("start={0}", start);
        upgradeButton.interactable = false;
        if (toValue == 1)
        {
            levelUpSFX.SetActive(false);
            // Deactivating before activating restarts the effect even if it is still active from a
            // previous level-up.
            levelUpSFX.SetActive(true);
            ShowPropRiser(_oldProps);
        }
        while (t <= duration)
        {
            expSlider.value = start + (t / duration)*(toValue-start);
            Debug.LogFormat("value={0}", expSlider.value);
            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        upgradeButton.interactable = true;
        if (toValue == 1)
        {
            expSlider.value = 0;
        }
        OnChange();
    }

    /// <summary>
    /// Sends a one-key bring-up for every seated child as a comma-joined id list. A non-empty
    /// LuckReward list shows the miracle notice.
    /// </summary>
    public void OnClick_OneKeyBringUp()
    {
        var handler = new ChildHandler(ChildHandler.Module.onekey, (bool success, object retBody) =>
        {
            if (success)
            {
                var body = (ChildHandler.class_RetBody_onekey_hx)retBody;
                if (body.LuckReward != null && body.LuckReward.Count > 0)
                {
                    CommonObjects.Inst.miracleNotice.Component.Show(
                        class_Config_GodSign_hx.GodSignType.Child);
                }
            }
        }, MakeAllChildId(), string.Empty);
        handler.func_Send_hx();
    }

    /// <summary>
    /// Asks for one restore item per seat at zero times and below its level limit, then restores
    /// all only if at least that many were used; three seats with two such children need 2. Unlike
    /// UpdateOneKey, this count includes unnamed children.
    /// </summary>
    public void OnClick_OneKeyRestore()
    {
        int needNumber = 0;
        foreach (var v in RecordManager.rec.chidrenSeatMap.map)
        {
            if (v.Value.times == 0 && v.Value.level < v.Value.levelLimit)
                needNumber++;
        }
        string str = string.Format("恢复{0}", TextRes.Get("ChildPropName_HuoLi"));
        UseItemSingleVC.Show(restoreItemId, needNumber, str,
             (bool use, int usedNumber) =>
               {
                   if (use && usedNumber >= needNumber)
                   {
                       DoOneKeyRestore();
                   }
               });
    }

    /// <summary>
    /// Joins the seat map keys with commas in enumeration order, such as a,b,c, and returns empty
    /// when no seat is occupied.
    /// </summary>
    string MakeAllChildId()
    {
        string s = string.Empty;
        foreach (var kvp in RecordManager.rec.chidrenSeatMap.map)
        {
            if (s != string.Empty)
                s += ",";
            s += kvp.Key;
        }
        return s;
    }
    void DoOneKeyRestore()
    {
        var handler = new ChildHandler(ChildHandler.Module.restoreAll, (bool success, object retBody) =>
        {
            if (success)
            {
                MessageVC.Show("恢复成功！");
            }
        }, MakeAllChildId(), string.Empty);
        handler.func_Send_hx();
    }

    /// <summary>
    /// Prices the next seat in gold from the seat table at SeatNumber + 1; only the yes flag is
    /// checked before DoAddSeat.
    /// </summary>
    public void OnClick_AddSeat()
    {
        int cost = ConfigManager.Inst.config_childSeatTable.GetCostByTargetNumber(SeatNumber + 1);
        UseItemSingleVC.Show(ResourceType.gold, cost, "增加席位",
            (bool yes, int useNumber) =>
            {
                if (yes)
                {
                    DoAddSeat();
                }
            });
    }

    /// <summary>
    /// Single-child restore: offers the restore item and, on yes, restores the current child.
    /// </summary>
    public void OnClick_Restore()
    {
        UseItemSingleVC.Show(restoreItemId, "恢复活力", (bool yes, int useNumber) =>
        {
            if(yes )
            {
                DoRestore();
            }
        });
    }

    void DoRestore()
    {
        var handler = new ChildHandler(ChildHandler.Module.restore, (bool success, object retBody) =>
        {
            if (success)
            {
                MessageVC.Show("恢复成功！");
            }
        }, currentChildId, string.Empty);
        handler.func_Send_hx();
    }

    /// <summary>
    /// Drops the selection when RecordManager no longer finds a seat for it, so a removed child is
    /// not shown in the detail pane.
    /// </summary>
    void CheckCurrentChildId()
    {
        if (!string.IsNullOrEmpty(currentChildId))
        {
            var _childRec = RecordManager.Inst.func_FindChildSeat_hx(currentChildId);
            if (_childRec == null)
            {
                currentChildId = string.Empty;
            }
        }
    }

    public void OnClick_Exam()
    {
        // The id is copied so the callback shows the examined child even if the selection changes
        // before the reply.
        string examChildId = currentChildId;
        var handler = new ChildHandler(ChildHandler.Module.exam, (bool success, object retBody) =>
        {
            if (success)
            {
                ShowExam(examChildId);
                OnChange();
            }
        }, examChildId, string.Empty);
        handler.func_Send_hx();
    }

    /// <summary>
    /// Shows the exam panel bound to the given child. It reuses the ChildVM already on the panel's
    /// M4uContextRoot or creates one on first use; an existing context must be a ChildVM or the
    /// cast throws.
    /// </summary>
    void ShowExam(string childId)
    {
        exam.SetActive(true);
        var root = exam.GetComponentInParent<M4uContextRoot>();
        ChildVM vm = null;
        if (root.Context == null)
        {
            vm = new ChildVM();
            root.Context = vm;
        }
        else
        {
            vm = (ChildVM)root.Context;
        }
        vm.SetData(childId);
    }

    void DoAddSeat()
    {
        // Seat creation uses the create module with empty ids and no callback.
        var handler = new ChildHandler(ChildHandler.Module.create, null, string.Empty, string.Empty);
        handler.func_Send_hx();
    }

    /// <summary>
    /// Ticks the selected child's energy recovery and countdown each frame.
    /// </summary>
    void Update()
    {
        if(Child != null)
            Child.UpdateCountDown();
    }
}
