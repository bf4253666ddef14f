/*
 * Drives the main base screen. Each time it is enabled outside loading, it recenters the scroll
 * view and chooses the first-pay or VIP showcase. It then moves chat to the server channel, plays
 * at most one of the initial story or a wife-unlock dialogue, and may start the tutorial. Finally
 * it recomputes its bound flags and subscribes Refresh to record changes until OnDisable removes
 * it. Refresh turns the player record into M4u-bound booleans and fires one-off unlock tutorials,
 * each guarded by a LocalSaveManager flag that it clears and saves. SetData calls TryInit, which
 * builds the hero and wife view models and parses the first-pay bonus only once.
 */
using System.Collections.Generic;
using M4u;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 基地界面控制器
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class HomeVC : M4uContextMonoBehaviour
{
    /// <summary>
    /// Set in Awake to the first ScrollRect found among the children; ScrollToLeft moves its
    /// content.
    /// </summary>
    private ScrollRect scroll;
    public GameObject dialogueParent;
    public DialogueVC dialogue;
    public MainMissionNotice mainMissionNotice;
    public ActivityBarVC activityBar;
    public HomeInfoHandler homeInfoHandler;
    /// <summary>
    /// Shown and hidden in turn by StartVFX on the repeating timer set up in Start.
    /// </summary>
    public GameObject firstchargevfx;

    /// <summary>
    /// Last VIP level read from the record by VipShow; the showcase uses this value plus one.
    /// </summary>
    private int level;

    /// <summary>
    /// vip配置表
    /// </summary>
    private class_Config_VipList_hx.class_Entry_hx vipcfg;

    private void Awake()
    {
        scroll = GetComponentInChildren<ScrollRect>();
    }

    /// <summary>
    /// Flips the first-charge effect between shown and hidden. Start calls this by name after 1
    /// second and then every 5 seconds, so the effect alternates in 5-second spans.
    /// </summary>
    public void StartVFX()
    {
        if (firstchargevfx.activeSelf)
        {
            firstchargevfx.SetActive(false);
        }
        else
        {
            firstchargevfx.SetActive(true);
        }
    }

    private void Start()
    {
        // Shows a one-line message when the record manager flags a recharge that has arrived.
        if (RecordManager.Inst.isShow)
        {
            MessageVC.Show("您有一笔充值已到账");
        }
        // The string must match StartVFX exactly, because InvokeRepeating finds the method by
        // name.
        InvokeRepeating("StartVFX", 1f, 5f);
    }

    /// <summary>
    /// Recomputes every bound flag from the player record. It is called from OnEnable and on each
    /// onRecordChange while the screen is enabled. It returns at once, with all flags unchanged,
    /// when no record is loaded.
    /// </summary>
    public void Refresh()
    {
        if (RecordManager.rec == null)
        {
            return;
        }

        // Turns true as soon as any wife entry has islock equal to 1; an empty map leaves it
        // false.
        WifeEnable = false;
        foreach (KeyValuePair<string, Record_Wife> pair in RecordManager.rec.wifeMap)
        {
            if (pair.Value.islock == 1)
            {
                WifeEnable = true;
                break;
            }
        }
        ShowShiYin();

        // Children count as enabled even with an empty map when the newChild flag is set.
        ChildEnable = RecordManager.rec.chidrenMap.Count > 0 || RecordManager.Inst.newChild;
        // Each one-off tutorial below follows the same pattern: show its index, clear its flag and
        // save at once, so it does not fire again, even after a restart. OnEnable arms all of
        // these flags on the first run.
        if (ChildEnable && LocalSaveManager.Inst.isChild)
        {
            CommonObjects.Inst.unlockNewHero.Component.TutorDoShow(2);
            LocalSaveManager.Inst.isChild = false;
            LocalSaveManager.Inst.Save();
        }

        MarryEnable = false;
        foreach (KeyValuePair<string, class_Record_Child_hx> pair in RecordManager.rec.chidrenMap)
        {
            if (pair.Value.childMode == ChildMode.Married || pair.Value.childMode == ChildMode.Single)
            {
                MarryEnable = true;
                break;
            }
        }
        if (MarryEnable && LocalSaveManager.Inst.isMarry)
        {
            CommonObjects.Inst.unlockNewHero.Component.TutorDoShow(3);
            LocalSaveManager.Inst.isMarry = false;
            LocalSaveManager.Inst.Save();
        }

        // This uses exact equality, so it fires only while the level is exactly 5, not at any
        // higher level.
        if (RecordManager.rec.guanzhiLevel == 5 && LocalSaveManager.Inst.isDu)
        {
            CommonObjects.Inst.unlockNewHero.Component.TutorDoShow(4);
            LocalSaveManager.Inst.isDu = false;
            LocalSaveManager.Inst.Save();
        }

        if (RecordManager.rec.guanzhiLevel == 6 && LocalSaveManager.Inst.isUnion)
        {
            CommonObjects.Inst.unlockNewHero.Component.TutorDoShow(5);
            LocalSaveManager.Inst.isUnion = false;
            LocalSaveManager.Inst.Save();
        }

        // Fires only while the hero count is exactly 15.
        if (RecordManager.rec.heroMap.Count == 15 && LocalSaveManager.Inst.isYamen)
        {
            CommonObjects.Inst.unlockNewHero.Component.TutorDoShow(6);
            LocalSaveManager.Inst.isYamen = false;
            LocalSaveManager.Inst.Save();
        }

        if (RecordManager.rec.guanzhiLevel == 3 && LocalSaveManager.Inst.isVisit)
        {
            CommonObjects.Inst.unlockNewHero.Component.TutorDoShow(7);
            LocalSaveManager.Inst.isVisit = false;
            LocalSaveManager.Inst.Save();
        }

        // The manage badge is on when any of the three production counters is above zero; the
        // chain stops at the first positive one.
        if (RecordManager.rec.produceMap.business.times > 0)
        {
            ManageMsg = true;
        }
        else if (RecordManager.rec.produceMap.agriculture.times > 0)
        {
            ManageMsg = true;
        }
        else if (RecordManager.rec.produceMap.soldiers.times > 0)
        {
            ManageMsg = true;
        }
        else
        {
            ManageMsg = false;
        }

        AffairMsg = RecordManager.rec.masterMap.times > 0;
        WifeMsg = RecordManager.rec.wifePaternityMap.times > 0;

        // A pending new child turns the badge on without scanning the seats; otherwise any seat
        // with remaining times turns it on.
        ChildMsg = false;
        if (RecordManager.Inst.newChild)
        {
            ChildMsg = true;
        }
        else
        {
            foreach (KeyValuePair<string, class_Record_ChildSeatMap_hx.class_Record_ChildSeat_hx> pair in RecordManager.rec.chidrenSeatMap.map)
            {
                if (pair.Value.times > 0)
                {
                    ChildMsg = true;
                    break;
                }
            }
        }

        // Either a pending marriage request or a finished match lights the badge.
        MarryMsg = RecordManager.rec.marryMap.marryReq.Count > 0 || RecordManager.rec.marryMap.marrySuc.Count > 0;
        // The activity bar refreshes on the same record change.
        activityBar.func_Refresh_hx();
    }

    /// <summary>
    /// Resets the tutorial, marks it as running and runs its current step. Because doTutorial is
    /// then true, OnEnable skips showing the notify panel.
    /// </summary>
    private void StartTutorial()
    {
        TutorialMgr.instance.InitTutorial();
        TutorialMgr.instance.doTutorial = true;
        TutorialMgr.instance.TryRunCurrentItem();
    }

    /// <summary>
    /// Sets the content x to half its width minus 540, leaving y and z as they are. For content
    /// 3000 wide this gives 1500 - 540 = 960.
    /// </summary>
    private void ScrollToLeft()
    {
        Vector3 pos = scroll.content.localPosition;
        pos.x = scroll.content.rect.width / 2 - 540f;
        scroll.content.localPosition = pos;
    }

    /// <summary>
    /// Each property below wraps an M4uProperty, so setting it updates the views bound through M4u;
    /// the getter returns the current value.
    /// </summary>
    public bool ShiyinEnable
    {
        get
        {
            return shiyinEnable.Value;
        }
        set
        {
            shiyinEnable.Value = value;
        }
    }

    public bool WifeEnable
    {
        get
        {
            return wifeEnable.Value;
        }
        set
        {
            wifeEnable.Value = value;
        }
    }

    public bool ChildEnable
    {
        get
        {
            return childEnable.Value;
        }
        set
        {
            childEnable.Value = value;
        }
    }

    public bool MarryEnable
    {
        get
        {
            return marryEnable.Value;
        }
        set
        {
            marryEnable.Value = value;
        }
    }

    public bool ManageMsg
    {
        get
        {
            return manageMsg.Value;
        }
        set
        {
            manageMsg.Value = value;
        }
    }

    public bool AffairMsg
    {
        get
        {
            return affairMsg.Value;
        }
        set
        {
            affairMsg.Value = value;
        }
    }

    public bool WifeMsg
    {
        get
        {
            return wifeMsg.Value;
        }
        set
        {
            wifeMsg.Value = value;
        }
    }

    public bool ChildMsg
    {
        get
        {
            return childMsg.Value;
        }
        set
        {
            childMsg.Value = value;
        }
    }

    public bool MarryMsg
    {
        get
        {
            return marryMsg.Value;
        }
        set
        {
            marryMsg.Value = value;
        }
    }

    /// <summary>
    /// Reads the hero record with id mk001 and enables the related entry only while that record has
    /// no Cloth set.
    /// </summary>
    public void ShowShiYin()
    {
        class_Record_Hero_hx hero = RecordManager.Inst.func_FindHeroRecord_hx("mk001");
        if (string.IsNullOrEmpty(hero.Cloth))
        {
            ShiyinEnable = true;
        }
        else
        {
            ShiyinEnable = false;
        }
    }

    /// <summary>
    /// Backing stores for the bool properties above; they stay false until Refresh or ShowShiYin
    /// sets them.
    /// </summary>
    private M4uProperty<bool> wifeEnable = new M4uProperty<bool>();
    private M4uProperty<bool> childEnable = new M4uProperty<bool>();
    private M4uProperty<bool> marryEnable = new M4uProperty<bool>();
    private M4uProperty<bool> manageMsg = new M4uProperty<bool>();
    private M4uProperty<bool> affairMsg = new M4uProperty<bool>();
    private M4uProperty<bool> wifeMsg = new M4uProperty<bool>();
    private M4uProperty<bool> childMsg = new M4uProperty<bool>();
    private M4uProperty<bool> marryMsg = new M4uProperty<bool>();
    private M4uProperty<bool> shiyinEnable = new M4uProperty<bool>();

    /// <summary>
    /// VIP显示方式
    /// </summary>
    private M4uProperty<PayStyleEnum> payStyle = new M4uProperty<PayStyleEnum>();

    /// <summary>
    /// 展示的格格类型 ：武将 或者 妃格格
    /// </summary>
    private M4uProperty<RoleStyleEnum> roleStyle = new M4uProperty<RoleStyleEnum>();

    /// <summary>
    /// VIP等级
    /// </summary>
    private M4uProperty<int> vipLevel = new M4uProperty<int>();

    /// <summary>
    /// 武将数据模型
    /// </summary>
    public HeroVM Hero { get; set; }

    /// <summary>
    /// 妃格格数据模型
    /// </summary>
    public WifeVM Wife { get; set; }

    /// <summary>
    /// 首冲阶段
    /// </summary>
    public PayStyleEnum PayStyle
    {
        get
        {
            return payStyle.Value;
        }

        set
        {
            payStyle.Value = value;
        }
    }

    public RoleStyleEnum RoleStyle
    {
        get
        {
            return roleStyle.Value;
        }

        set
        {
            roleStyle.Value = value;
        }
    }

    /// <summary>
    /// VIP等级
    /// </summary>
    public int VipLevel
    {
        get
        {
            return vipLevel.Value;
        }

        set
        {
            vipLevel.Value = value;
        }
    }

    /// <summary>
    /// Guards TryInit so the view models and the first-pay bonus are built once per component.
    /// </summary>
    private bool inited = false;

    /// <summary>
    /// Later calls do nothing. SetData calls this first, so Hero, Wife and firstPayBonus exist
    /// before they are used.
    /// </summary>
    public void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Hero = new HeroVM();
            Wife = new WifeVM();
            firstPayBonus = ParseFirstPayBonus();
        }
    }

    /// <summary>
    /// 设置首冲/VIP信息
    /// </summary>
    /// <param name="_payStyle"></param>
    /// <param name="_vipLevel"></param>
    public void SetData(PayStyleEnum _payStyle, int _vipLevel = 0)
    {
        TryInit();
        PayStyle = _payStyle;
        string itemId = string.Empty;
        // First-pay always shows the hero taken from the parsed bonus.
        if (PayStyle == PayStyleEnum.FirstPay)
        {
            itemId = firstPayBonus.heroId;
            RoleStyle = RoleStyleEnum.Hero;
        }
        else
        {
            // On the VIP path, the config for the requested level names either a hero in menke or
            // a wife; the hero wins when both are set.
            vipcfg = ConfigManager.Inst.config_VipList.Find(_vipLevel);

            // If neither field is set, itemId stays empty and RoleStyle keeps its previous value,
            // so that role's model receives an empty id.
            if (!string.IsNullOrEmpty(vipcfg.menke))
            {
                RoleStyle = RoleStyleEnum.Hero;
                itemId = vipcfg.menke;
            }
            else if (!string.IsNullOrEmpty(vipcfg.wife))
            {
                RoleStyle = RoleStyleEnum.Wife;
                itemId = vipcfg.wife;
            }

            // VipLevel is updated only on the VIP path; first-pay leaves the last level shown.
            VipLevel = _vipLevel;
        }

        // Only the model that matches RoleStyle is updated; the other keeps its old data.
        if (RoleStyle == RoleStyleEnum.Hero)
        {
            Hero.SetData(itemId);
        }
        else if (RoleStyle == RoleStyleEnum.Wife)
        {
            Wife.SetData(itemId);
        }
    }

    public enum PayStyleEnum
    {
        FirstPay,
        VIP
    }

    public enum RoleStyleEnum
    {
        Hero,
        Wife,
    }

    /// <summary>
    /// Parsed first-pay reward: the hero id plus up to three item rewards.
    /// </summary>
    public class FirstPayBonus
    {
        public string heroId = string.Empty;
        public string Wifec = string.Empty;
        public List<ThingGroup> rewards = new List<ThingGroup>();
    }

    private FirstPayBonus firstPayBonus;

    /// <summary>
    /// Evaluates expression strings through ConstantConfigManager. Element 1 of the reward table is
    /// the hero id, and elements 2 to 4 are each a pair of item id and count. For i = 3 the strings
    /// are return DF_FULI_FIST_PAY_REWARD[3][1] and return DF_FULI_FIST_PAY_REWARD[3][2].
    /// </summary>
    private FirstPayBonus ParseFirstPayBonus()
    {
        FirstPayBonus payBonus = new FirstPayBonus();
        string check_code = string.Format("return {0}[1]", "DF_FULI_FIST_PAY_REWARD");
        payBonus.heroId = ConstantConfigManager.Inst.DoString<string>(check_code);

        for (int i = 2; i <= 4; i++)
        {
            string check_code1 = string.Format("return {0}[{1}][1]", "DF_FULI_FIST_PAY_REWARD", i);
            string check_code2 = string.Format("return {0}[{1}][2]", "DF_FULI_FIST_PAY_REWARD", i);
            string itemId = ConstantConfigManager.Inst.DoString<string>(check_code1);
            // Entries with an empty id are skipped and their count is not read, so rewards can
            // hold fewer than three groups.
            if (!string.IsNullOrEmpty(itemId))
            {
                long res_count = ConstantConfigManager.Inst.DoString<long>(check_code2);
                payBonus.rewards.Add(new ThingGroup(itemId, res_count));
            }           
        }

        return payBonus;
    }

    /// <summary>
    /// Undoes the subscription made at the end of OnEnable. If OnEnable returned early during
    /// loading, removing the handler that was never added does nothing.
    /// </summary>
    private void OnDisable()
    {
        RecordManager.Inst.onRecordChange -= Refresh;
    }

    /// <summary>
    /// Shows the notify panel once: the flag is cleared before the panel is activated.
    /// </summary>
    private void CheckNotify()
    {
        if (RecordManager.Inst.needShowNotify)
        {
            RecordManager.Inst.needShowNotify = false;
            CommonObjects.Inst.notify.Inst.SetActive(true);
        }
    }

    /// <summary>
    /// Fetches union base data only when the player belongs to a union, that is, when the id is not
    /// 0. On success the reply is cast and stored on the record manager; a failed request leaves
    /// the old data in place.
    /// </summary>
    private void GetUnionInfo()
    {
        if (RecordManager.rec != null && RecordManager.rec.LMMap.id != 0)
        {
            //联盟ID， 类型
            UnionHandler.Extension_UnionId unionIdInfo = new UnionHandler.Extension_UnionId();
            unionIdInfo.unionId = RecordManager.rec.LMMap.id;
            UnionHandler union = new UnionHandler(UnionHandler.Module.@_base, unionIdInfo, (success, retBody) =>
            {
                if (success)
                {
                    RecordManager.Inst.unionBaseData = (class_Record_UnionBase_hx)retBody;
                }
            });
            union.func_Send_hx();
        }
    }

    /// <summary>
    /// 对话结束
    /// </summary>
    private void OnDialogueEnd()
    {
        // Hides the dialogue and clears it, so the next unlock starts from an empty list.
        dialogueParent.SetActive(false);
        dialogue.ClearDialogue();
    }

    /// <summary>
    /// While the game is loading, all setup is skipped and Refresh is not subscribed either.
    /// </summary>
    private void OnEnable()
    {
        if (GameManager.Inst.isLoading)
        {
            return;
        }

        ScrollToLeft();
        VipShow();
        dialogueParent.SetActive(false);

        //重新进入主界面并且与聊天平台连接已成功的话,切换房间至:世界频道
        if (ChatManager.instance.serverStatus == ChatManager.LoginStatus.Success)
        {
            // Logs into the server channel when no channel is open or a different one is current;
            // nothing happens unless the chat server login succeeded.
            if (ChatManager.instance.channelStatus == ChatManager.LoginStatus.Unlogin ||
                ChatManager.instance.currentChannel != ChatManager.ChatChannel.ServerChannel)
            {
                ChatManager.instance.LoginChannel(ChatManager.ChatChannel.ServerChannel);
            }
        }

        if (RecordManager.rec != null)
        {
            // First run: arms every one-off unlock tutorial flag so Refresh can fire each one
            // later, and clears needPlayInitialStory so the story plays only once.
            if (LocalSaveManager.Inst.needPlayInitialStory)
            {
                LocalSaveManager.Inst.isChild = true;
                LocalSaveManager.Inst.isDu = true;
                LocalSaveManager.Inst.isLian = true;
                LocalSaveManager.Inst.isMarry = true;
                LocalSaveManager.Inst.isWife = true;
                LocalSaveManager.Inst.isVisit = true;
                LocalSaveManager.Inst.isYamen = true;
                LocalSaveManager.Inst.isUnion = true;
                LocalSaveManager.Inst.Save();
                LocalSaveManager.Inst.needPlayInitialStory = false;

                CommonObjects.Inst.story.Component.gameObject.SetActive(true);
                // A pending tutorial is deferred to the story's end callback, and needTutorial is
                // cleared so the block below does not start it at once.
                if (RecordManager.Inst.needTutorial)
                {
                    CommonObjects.Inst.story.Component.PlayInitialStory(() => { StartTutorial(); });
                }
                else
                {
                    CommonObjects.Inst.story.Component.PlayInitialStory(null);
                }

                RecordManager.Inst.needTutorial = false;
            }
            else if (!string.IsNullOrEmpty(LocalSaveManager.Inst.unlockWife))
            {
                // Otherwise a pending wife unlock plays its plot dialogue once. The list is
                // cleared first so old lines are dropped, and a wife with no plot entry gives an
                // empty dialogue.
                dialogue.dialogueList.Clear();
                class_Config_WifePlotTable_hx.Entry wifePlot = ConfigManager.Inst.FindWifePlot(LocalSaveManager.Inst.unlockWife);
                if (wifePlot != null)
                {
                    dialogue.dialogueList.AddRange(wifePlot.dialogues);
                }

                dialogueParent.SetActive(true);
                dialogue.StartDialogue();
                dialogue.onDialogueEnd = OnDialogueEnd;
                // Clearing the id makes this dialogue play on this enable only.
                LocalSaveManager.Inst.unlockWife = string.Empty;
            }
            else
            {
                dialogueParent.SetActive(false);
            }

            // needTutorial can still be set here only when the story branch did not run.
            if (RecordManager.Inst.needTutorial)
            {
                StartTutorial();
                RecordManager.Inst.needTutorial = false;
            }

            // The notify panel waits while a tutorial runs or the story is visible.
            if (!TutorialMgr.instance.doTutorial && !CommonObjects.Inst.story.Inst.activeSelf)
            {
                CheckNotify();
            }

            // When the config of the main mission reward has type 57, union info is fetched.
            if (RecordManager.rec.taskMap.ManTaskReward != string.Empty)
            {
                class_Config_MainMissionTable_hx.Entry config = ConfigManager.Inst.config_MainMissionTable.Find(RecordManager.rec.taskMap.ManTaskReward);
                if (config != null && config.type == 57)
                {
                    GetUnionInfo();
                }
            }

            // Refresh runs last so the bound flags include the flags changed above.
            Refresh();
        }

        // Subscribed even when no record exists yet, so the first record change fills the flags.
        RecordManager.Inst.onRecordChange += Refresh;
    }

    /// <summary>Opens the daily tasks and the liveness chests.</summary>
    public void OnClick_DailyTask()
    {
        CommonObjects.Inst.dailyTaskVC.Inst.SetActive(true);
    }

    /// <summary>
    /// VIP显示
    /// </summary>
    public void VipShow()
    {
        // Chooses the showcase. With no payment yet (paySn 0 or less) it shows first-pay;
        // otherwise it shows the next VIP level, clamped to 2..10. Level 0 gives 2, level 4 gives
        // 5, and level 10 gives 11, clamped to 10.
        level = RecordManager.rec.vipLevel;

        if (RecordManager.rec.chargeMap.paySn <= 0)
        {
            // 首冲
            SetData(PayStyleEnum.FirstPay);
        }
        else
        {
            // VIP
            SetData(PayStyleEnum.VIP, Mathf.Clamp(level + 1, 2, 10));
        }
    }
}
