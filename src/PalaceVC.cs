/*
 * Runs the palace screen: one nav tab per king-flagged entry of the king table, a bust and speech
 * for the selected king, a salary claim and a detail panel. Tab changes arrive through
 * ToggleGroupEx and select the king at the same index in the record's king list, whose entry must
 * already be in kingList. The Next and Prev buttons wrap around the tabs. The selected king id is
 * what OnClick_King opens.
 */
using M4u;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using XLua;

///皇宫 数据生成器
[Hotfix]
public class PalaceVC : M4uContextMonoBehaviour {
    public UIItemAlloter navAlloter;
    public BustVC kingBust;
    public ToggleGroupEx toggleGroupEx;
    public RewardRiser rewardRiser;
    public KingDetailVC kingDetail;
    public GameObject speakNode;

    /// <summary>
    /// TryInit runs once per component; currentTab holds the last tab index seen and is used to
    /// work out the move direction.
    /// </summary>
    bool inited = false;
    int currentTab = 0;

    public M4uProperty<int> salary = new M4uProperty<int> ();
    public M4uProperty<bool> salaryAvailable = new M4uProperty<bool> ();
    public M4uProperty<string> kingSpeak = new M4uProperty<string> ();

    private M4uProperty<string> playerName = new M4uProperty<string> ();
    private M4uProperty<string> kingTitle = new M4uProperty<string> ();

    public Dictionary<string, PalaceHandler.RetBody_List.KingEntry> kingList = new Dictionary<string, PalaceHandler.RetBody_List.KingEntry> ();
    private string currentKingId = string.Empty;

    PlayerVM Player { get; set; }

    public int Salary {
        get { return salary.Value; }
        set { salary.Value = value; }
    }

    public bool SalaryAvailable {
        get { return salaryAvailable.Value; }
        set { salaryAvailable.Value = value; }
    }

    public string KingSpeak {
        get { return kingSpeak.Value; }
        set { kingSpeak.Value = value; }
    }

    public string PlayerName {
        get { return playerName.Value; }
        set { playerName.Value = value; }
    }

    public string KingTitle {
        get { return kingTitle.Value; }
        set { kingTitle.Value = value; }
    }

    void TryInit () {
        if (!inited) {
            inited = true;
            currentTab = toggleGroupEx.currentTab;
            toggleGroupEx.OnValueChanged = OnNavTabValueChanged;
            Player = new PlayerVM ();
        }
    }

    void OnEnable () {
        // During the war state the whole refresh is skipped, including the salary and the detail
        // panel reset.
        if (GameStateManager.Inst.curGameStateType == GameStateEnum.WAR) {
            return;
        }
        TryInit ();
        // Nav toggles are rebuilt and registered before the first one is activated.
        RefreshNavList ();
        toggleGroupEx.activateFirstToggle ();

        Salary = ConfigManager.Inst.config_PlayerLevelTable.func_Findsalary_hx (RecordManager.rec.guanzhiLevel);
        kingDetail.gameObject.SetActive (false);
    }

    void OnNavTabValueChanged (int newTabId) {
        int move = 0;
        // left
        if (newTabId > currentTab) {
            move = 1;
        }
        // right
        else if (newTabId < currentTab) {
            move = -1;
        }

        // The tab index is used directly as an index into the record's king list, so the tab order
        // must match that list; a tab beyond it changes no king but still becomes currentTab.
        if (newTabId < RecordManager.Inst.KingList.Count) {
            SetCurrentKing (RecordManager.Inst.KingList[newTabId].id, move);
            KingTitle = RecordManager.Inst.KingList[newTabId].name;
        }

        currentTab = newTabId;
    }

    //刷新左右选择的部分
    void RefreshNavList () {
        navAlloter.ResetAllItems ();
        toggleGroupEx.UnregisterAllToggles ();

        foreach (class_Config_KingTable_hx.class_Entry_hx king in ConfigManager.Inst.config_KingTable.array) {
            if (!king.isKing) {
                continue;
            }
            GameObject item = navAlloter.MakeNewItem ();
            PalaceNavItemVC itemVm = item.GetComponent<PalaceNavItemVC> ();
            itemVm.SetData (king.id);

            Toggle itemToggle = item.GetComponent<Toggle> ();
            toggleGroupEx.RegisterToggle (itemToggle);
        }
    }

    public void SetCurrentKing (string kingId, int move) {
        // The indexer throws when kingId has no entry, so kingList must hold every king that can
        // be selected.
        PalaceHandler.RetBody_List.KingEntry kingEntry = kingList[kingId];
        currentKingId = kingId;

        // A null entry, or one with an empty id, hides the bust and speech and clears the name,
        // while currentKingId still changes.
        if (kingEntry != null && !string.IsNullOrEmpty (kingEntry.id)) {
            kingBust.gameObject.SetActive (true);
            kingBust.SetData (kingEntry.iconId, kingEntry.lev, kingId);

            KingSpeak = kingEntry.speak;
            speakNode.SetActive (true);

            PlayerName = kingEntry.name;
        } else {
            kingBust.gameObject.SetActive (false);
            speakNode.SetActive (false);
            PlayerName = string.Empty;
        }
    }

    //点击了下一个
    public void OnClick_Next () {
        // Wraps around: with four tabs, Next on tab 3 goes to tab 0.
        if (toggleGroupEx.currentTab == toggleGroupEx.toggles.Count - 1) {
            toggleGroupEx.activateFirstToggle ();
        } else {
            toggleGroupEx.activateNextToggle ();
        }
    }

    //点击了上一个
    public void OnClick_Prev () {
        // Prev on tab 0 wraps to the last tab.
        if (toggleGroupEx.currentTab == 0) {
            toggleGroupEx.activateLastToggle ();
        } else {
            toggleGroupEx.activatePrevToggle ();
        }
    }

    public void OnClick_Salary () {
        PalaceHandler handler = new PalaceHandler (PalaceHandler.Module.salary, (bool success, object retBody) => {
            if (success) {
                if (rewardRiser != null) {
                    rewardRiser.items.Clear ();
                    // The riser shows the current Salary as a single gold item, replacing anything
                    // already queued.
                    rewardRiser.items.Add (new RiseItemDef (new ThingGroup (ResourceType.gold, Salary)));
                    rewardRiser.Rise ();

                    SalaryAvailable = false;
                }
            }
        });
        handler.func_Send_hx();
    }

    //显示王的详细
    public void OnClick_King () {
        // Opens the detail for the last king chosen through SetCurrentKing; like that method, it
        // needs the id to be in kingList.
        kingDetail.SetData (kingList[currentKingId], currentKingId);
        kingDetail.gameObject.SetActive (true);
    }

}
