/*
 * Drives the campaign battle panel. Each enable rebuilds the enemy, both bars, the step markers
 * and the animator from the player record and battle config. A start click then sends a battle
 * request, and its callback HandlerDel sets the animator outcome and fills the reward list.
 * decreaseHP, ShowWin and ShowLose are public entry points that move the bars by hit ids 0 to 3
 * and show the result. With the auto-fight toggle on, ShowWin schedules OnClick_BattleEnd, which
 * starts the next fight on the same stage, so fights chain until the stage changes or a loss
 * clears isFight.
 */
using System.Collections.Generic;
using DG.Tweening;
using M4u;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class FightVC : M4uContextMonoBehaviour {
    public Text enemyName;
    public Image enemyImage;
    public Text enemyForce;
    public TextSlider enemySoldier;
    public FightAnimController fightAnim;
    public Button startFightButton;
    public Toggle fightToggle;
    public TextSlider playerSoldier;
    public GameObject enemyBark;
    public Text enemyBarkText;
    public Button closeButton;

    public GameObject winNode;
    public GameObject loseNode;
    public GameObject stepPointNode;

    public UIItemAlloter rewardAlloter;

    public bool IsShow = false;
    /// <summary>
    /// Outcome of the latest fight; decreaseHP picks its damage rates from it.
    /// </summary>
    bool win = true;
    private Animator animator;

    /// <summary>
    /// Set by InitTestEnemy and stays null while there is no player record, which UpdateEnemyBark
    /// checks.
    /// </summary>
    FightEnemy currentEnemy;

    public M4uProperty<string> stageName = new M4uProperty<string>();
    public PlayerVM Player { get; set; }

    public string StageName {
        get { return this.stageName.Value; }
        set { this.stageName.Value = value; }
    }

    private bool inited;

    private Button button;
    /// <summary>
    /// The body runs once, from whichever of Awake or OnEnable comes first. This adds the start
    /// listener only once and creates Player, fightAnim and animator before ResetFight uses them.
    /// fightAnim is replaced by the controller under the shared fight stage, overriding any value
    /// set in the inspector.
    /// </summary>
    void TryInit() {
        if (!inited) {
            inited = true;
            Player = new PlayerVM();
            startFightButton.onClick.AddListener(OnClick_Start);
            fightAnim = CommonObjects.Inst.fightStage.Inst.GetComponentInChildren<FightAnimController>();
            animator = fightAnim.GetComponent<Animator>();
        }
    }

    void Awake() {
        TryInit();
        closeButton.onClick.AddListener(OnClick_Close);
        // Button under the win node; ShowWin disables it during auto-fight, so the delayed
        // OnClick_BattleEnd is the only way on.
        button = winNode.GetComponentInChildren<Button>();
        fightToggle.onValueChanged.AddListener(onClick_fightToggle);
    }

    int enemyId;

    /// <summary>
    /// Turning the toggle on only takes effect when ProductMiShu is nonzero. Otherwise a confirm
    /// dialog offers to go to the Fuli state with initIdx 1, and the toggle is switched back off,
    /// which re-enters this handler with false.
    /// </summary>
    void onClick_fightToggle(bool isOn) {
        if (isOn) {
            if (RecordManager.rec.chargeMap.ProductMiShu != 0) {
                isFight = true;
            } else {
                ConfirmWindowVC.Show("尚未购买该功能，是否前往购买？", (yes) => {
                    if (yes) {
                        GameStateManager.Inst.ToState(GameStateEnum.Fuli);
                        CommonObjects.Inst.fuli.Component.initIdx = 1;
                    }
                }, ConfirmWindowVC.Style.Yes);
                fightToggle.isOn = false;
            }
        } else {
            isFight = false;
            // Turning auto-fight off re-enables the start button that ShowWin disabled.
            startFightButton.enabled = true;
        }
    }

    void InitTestEnemy() {
        if (RecordManager.Inst.playerRecord == null) {
            return;
        }
        // Enemy entries cycle with the battle step: for example, step 7 with 5 entries picks entry
        // 2.
        enemyId = RecordManager.Inst.playerRecord.battleMap.step % ConfigManager.Inst.config_CampaignEnemyTable.array.Length;
        if (enemyId >= ConfigManager.Inst.config_CampaignEnemyTable.array.Length) {
            enemyId = 0;
        }
        class_Config_CampaignEnemyEntry_hx entry = ConfigManager.Inst.config_CampaignEnemyTable.array[enemyId];

        this.currentEnemy = new FightEnemy();
        this.currentEnemy.name = entry.enemy_name;
        this.currentEnemy.image = entry.enemy_icon;
        this.currentEnemy.spriteSkin = entry.enemy_draw;

        var barks = new string[] { entry.enemy_text1, entry.enemy_text2, entry.enemy_text3, entry.enemy_text4 };
        // Random.Range with int bounds excludes the upper bound, so one of the four texts is
        // chosen.
        this.currentEnemy.bark = barks[UnityEngine.Random.Range(0, barks.Length)];

    }

    /// <summary>
    /// Must run after InitTestEnemy, since it reads the skin from currentEnemy.
    /// </summary>
    void InitFightAnimState()
    {
        if (RecordManager.Inst.playerRecord == null)
        {
            return;
        }

        fightAnim.animState.enemyHP = RecordManager.Inst.playerRecord.battleMap.soldiers;
        fightAnim.animState.enemySkin = this.currentEnemy.spriteSkin;
    }

    void OnEnable() {
        // Skips all setup while the game state machine is still in its invalid state.
        if (GameStateManager.Inst.curGameStateType == GameStateEnum.GSInvalid) {
            return;
        }

        startFightButton.enabled = true;
        TryInit();
        Player.OnChange();
        ResetFight();

        PlayBGM();

        // Resumes auto-fight only if it was on before and a fight has been started at least once
        // (iskai). isFight here is still the earlier value, because the toggle is resynced below.
        if ((isFight == true)&&(iskai == true))
        {
            this.OnClick_Start();
        }

        // The toggle is visible only when ProductMiShu is nonzero, and in that case auto-fight
        // defaults to on.
        if (RecordManager.rec.chargeMap.ProductMiShu != 0)
        {
            fightToggle.gameObject.SetActive(true);
            fightToggle.isOn = true;
            isFight = true;
        }
        else
        {
            fightToggle.gameObject.SetActive(false);
            fightToggle.isOn = false;
            isFight = false;
        }
    }
    /// <summary>
    /// Order matters: the enemy must exist before the anim state and bark use it, and UpdateEnemyUI
    /// sets the enemy bar maximum that UpdatePlayerUI copies. The animator goes back to fight_idle
    /// with start cleared, so the previous outcome does not replay.
    /// </summary>
    void ResetFight() {
        InitTestEnemy();
        InitFightAnimState();
        UpdateEnemyUI();
        UpdatePlayerUI();
        UpdateEnemyBark();
        UpdateStepPoint();
        fightAnim.InitAnim();
        fightAnim.gameObject.SetActive(true);
        startFightButton.gameObject.SetActive(true);
        animator.SetBool("start", false);
        animator.Play("fight_idle");
        
        winNode.SetActive(false);
        loseNode.SetActive(false);

        class_Config_StageEntry_hx stage = ConfigManager.Inst.FindCurrentStage();
        StageName = stage.level_name;
        closeButton.gameObject.SetActive(true);
    }

    public bool isFight;
    /// <summary>
    /// Set on the first start click and never cleared here; OnEnable needs it before auto-starting.
    /// </summary>
    private bool iskai;
    /// <summary>
    /// Stage index captured when a battle request is sent; OnClick_BattleEnd compares against it to
    /// tell whether the fight cleared the stage.
    /// </summary>
    int lastStage;

    void UpdateStepPoint() {
        if (RecordManager.Inst.playerRecord == null) {
            return;
        }
    
        // Shows one marker per completed step: with step 2 and five children, only children 0 and
        // 1 are active.
        int childCount = this.stepPointNode.transform.childCount;
        for (int i = 0; i < childCount; i++) { 
            bool enabled = false;
            if (i < RecordManager.Inst.playerRecord.battleMap.step) {
                enabled = true;
            }
            this.stepPointNode.transform.GetChild(i).gameObject.SetActive(enabled);
        }
    }

    void OnDisable() {
        if (GameStateManager.Inst.curGameStateType == GameStateEnum.GSInvalid) {
            return;
        }
        fightAnim.gameObject.SetActive(false);

        // Restores the clip remembered by PlayBGM in OnEnable.
        PlayPrevBGM();
    }

    void OnClick_Start()
    { 
      iskai = true;
        // Without a player record, the fight plays as a local win with no request and no rewards.
        if (RecordManager.Inst.playerRecord == null) {
            startFightButton.gameObject.SetActive(false);
            animator.SetBool("playerWin", true);
            animator.SetBool("start", true);
            win = true;
            afterEnemySoldier = 0;
        } else {
            if (RecordManager.Inst.playerRecord.soldier > 0) {
                lastStage = RecordManager.Inst.playerRecord.battleMap.stage;
                // The result comes back through HandlerDel.
                BattleHandler handler = new BattleHandler(new BattleHandler.BattleHandlerDelegate(this.HandlerDel));
                handler.func_Send_hx();
            } else {
                MessageVC.Show("你的灵力不足！");
            }
        }
    }
    private void MakeReward(string itemId, long itemNumber) {
        GameObject go = this.rewardAlloter.FindAvailableItem();
        if (go != null) {
            go.SetActive(true);
            ItemVC item = go.GetComponent<ItemVC>();
            if (item != null) {
                // Counts are narrowed to int for ItemVC.
                item.SetData(itemId, (int)itemNumber);
            }
        }
    }

    private void MakeRewardList(class_RewardRet_hx reward) {
        // Clears earlier rewards first, then lists props followed by resources.
        this.rewardAlloter.ResetAllItems();
        foreach (KeyValuePair<string, int> kv in reward.props) {
            MakeReward(kv.Key, kv.Value);
        }
        foreach (KeyValuePair<string, long> kv in reward.resource) {
            MakeReward(kv.Key, kv.Value);
        }
    }

    public void HandlerDel(int statusCode, bool _win, class_RewardRet_hx reward) {
        // The close button stays hidden until ResetFight shows it again.
        closeButton.gameObject.SetActive(false);

        if (_win) {
            startFightButton.gameObject.SetActive(false);
            animator.SetBool("playerWin", true);
            animator.SetBool("start", true);
            win = true;
            afterEnemySoldier = 0;
            MakeRewardList(reward);
        } else {
            startFightButton.gameObject.SetActive(false);
            animator.SetBool("playerWin", false);
            animator.SetBool("start", true);
            win = false;
            // afterEnemySoldier is the end value decreaseHP moves the enemy bar toward: 0 on a
            // win, the record's remaining enemy soldiers on a loss.
            afterEnemySoldier = RecordManager.Inst.playerRecord.battleMap.soldiers;
        }
    }
    /// <summary>
    /// Bar values captured by UpdateEnemyUI and UpdatePlayerUI at reset; decreaseHP interpolates
    /// from them.
    /// </summary>
    long beforeSoldier = 0;
    long beforeEnemySoldier = 0;
    long afterEnemySoldier =0;
    void UpdateEnemyUI() {
        if (RecordManager.Inst.playerRecord == null)
        {
            return;
        }

        RecordBattle bm = RecordManager.Inst.playerRecord.battleMap;
        // Record chapter, stage and step are each passed plus one. If no battle entry matches, the
        // bar maximum stays at 10000.
        class_Config_BattleEntry_hx battle = ConfigManager.Inst.FindBattle(bm.chapter + 1, bm.stage + 1, bm.step + 1);
        this.enemySoldier.maxValue = 10000;
        if (battle != null) {
            this.enemySoldier.maxValue = battle.hp;
        }

        this.enemyName.text = this.currentEnemy.name;
        this.enemyImage.sprite = ResourceManager.Inst.LoadSprite(
                string.Format("texture/chapter/se_icon/{0}", this.currentEnemy.image));
        this.enemyForce.text = RecordManager.Inst.playerRecord.battleMap.power.ToString();
        this.enemySoldier.Value = RecordManager.Inst.playerRecord.battleMap.soldiers;
        this.beforeEnemySoldier = RecordManager.Inst.playerRecord.battleMap.soldiers;
        this.enemySoldier.text.text = RecordManager.Inst.playerRecord.battleMap.soldiers.ToString();
    }
    

    void UpdatePlayerUI() {
        if (RecordManager.Inst.playerRecord == null)
        {
            return;
        }
        // Uses the enemy bar's maximum so both bars share one scale.
        this.playerSoldier.maxValue = enemySoldier.maxValue;
        this.playerSoldier.Value = RecordManager.Inst.playerRecord.soldier;
        this.beforeSoldier = RecordManager.Inst.playerRecord.soldier;
    }

    void UpdateEnemyBark() {
        if (this.currentEnemy != null) {
            enemyBark.gameObject.SetActive(true);
            enemyBarkText.text = currentEnemy.bark;
        }
    }

    void UpdateBattleEnd() {
        winNode.gameObject.SetActive(false);
    }

    void OnClick_Close() {
        CommonObjects.Inst.campaignVC.Component.UpdateUI();
    }

    public void OnClick_BattleEnd() {
        // Acts only when the enemy bar has reached 0.
        if (enemySoldier.Value == 0) {
            winNode.gameObject.SetActive(false);
            // A changed stage means this fight finished the stage, so the panel closes back to the
            // campaign view. Otherwise the next step is set up on this panel, and a new request is
            // sent first when auto-fight is on.
            if (lastStage != RecordManager.Inst.playerRecord.battleMap.stage) {
                gameObject.SetActive(false);
                CommonObjects.Inst.campaignVC.Component.UpdateUI();
                
                startFightButton.enabled = true;
            } else {
                if(isFight==true)
                {
                     this.OnClick_Start();
                }
                
                ResetFight();
            }
        }
    }

    public void onClick_Losr() {
        gameObject.SetActive(false);
        CommonObjects.Inst.campaignVC.Component.UpdateUI();
    }

    public void ShowWin() {
        winNode.SetActive(true);
        Debug.Log("CBisFight:" + this.isFight);
        // In auto-fight, the win buttons are disabled and OnClick_BattleEnd is invoked by name
        // after 1.5 seconds. fastBattle is saved in both branches.
        if (this.isFight == true)
        {
            this.button.enabled = false;
            startFightButton.enabled = false;
            LocalSaveManager.Inst.fastBattle = true;
            Debug.Log("调用");

            this.Invoke("OnClick_BattleEnd", 1.5f);
        }
        else
        {
            this.button.enabled = true;
            LocalSaveManager.Inst.fastBattle = false;
        }
    }

    public void ShowLose() {
        // A loss stops the auto-fight chain.
        this.isFight = false;
        loseNode.SetActive(true);
    }

    public void decreaseHP(int id) {
        if (RecordManager.Inst.playerRecord == null)
        {
            return;
        }

        // cRate is the cumulative share of the enemy's loss dealt by hits 0 through id. Win rates
        // add up to 1 by id 3, and lose rates reach 1 at id 2. For example, a win from 1000 to 0
        // at id 1 gives cRate 0.2 and a bar of 800. An id above 3 indexes past the arrays.
        float[] rate = new float[] { 0.1f, 0.1f, 0.2f, 0.6f };
        float[] rate2 = new float[] { 0.3f, 0.3f, 0.4f, 0.0f };

        long newEnemySoldier = beforeEnemySoldier;

        float cRate = 0.0f;
        for (int i = 0; i <= id; i++) {
            if (this.win)
            {
                cRate += rate[i];
            }
            else
            {
                cRate += rate2[i];
            }
        }
        newEnemySoldier -=(int)( (beforeEnemySoldier - afterEnemySoldier) *cRate);

        long newSoldier = beforeSoldier;

        // The last hit tweens both bars: the player's from its pre-fight value to the record's
        // current soldiers, and the enemy's from its current value to the computed end. Earlier
        // hits set the enemy bar directly.
        if (id == 3) {
            newSoldier = RecordManager.Inst.playerRecord.soldier;
            this.StartCoroutine(CommonFunctions.Inst.DecHPSlider(this.playerSoldier, beforeSoldier, newSoldier, 1));
            this.StartCoroutine(CommonFunctions.Inst.DecHPSlider(this.enemySoldier, (int)this.enemySoldier.Value, newEnemySoldier, 1));
        } else {
            this.enemySoldier.Value = newEnemySoldier;
        }
    }

    AudioClip prevBGMAC;
    public AudioClip bgmAC;
    void PlayBGM() {
        // Remembers the playing clip so OnDisable can restore it.
        prevBGMAC = UISoundHelper.Inst.bgmAudioSource.clip;
        UISoundHelper.Inst.TryPlayBGM(bgmAC);
    }

    void PlayPrevBGM() {
        UISoundHelper.Inst.TryPlayBGM(prevBGMAC);
    }
}
