/*
 * Runs the hero detail screen. SetData makes a hero current in RecordManager, then fills the book
 * cards, elite badge, skill cards and halo list, and sets the experience slider. Upgrades go
 * through DoUpgrade, which sends a request; on success it refreshes the final-max flag and
 * animates the slider in a coroutine. The auto-upgrade toggle turns single upgrades into a
 * repeating Invoke every half second. Cancel clears the toggle and stops that repetition, and it
 * runs when the screen closes or is disabled, when copper runs out, when a book card is opened and
 * when the hero hits its level cap. Awake creates the view models lazily, before any SetData call.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using M4u;

[XLua.Hotfix]
public class HeroDetailVC : M4uContextMonoBehaviour
{
    public Transform bookParent;
    /// <summary>
    /// Bound flag, recomputed by Refresh, that is true once the hero's level reaches the configured
    /// final maximum level.
    /// </summary>
    M4uProperty<bool> reachFinalMaxLevel = new M4uProperty<bool>();
    /// <summary>
    /// Indexed by levelLimit - 1 in UpdateElite. The empty first entry hides the badge at limit 1,
    /// and any limit above the array length also hides it.
    /// </summary>
    private string[] eliteImageDef = new string[] { string.Empty, "Elite_1" };
    
    public Image elite; 
    public HeroSkillVC skillCard_learn, skillcard_debate;
    public BookUpgradeVM bookUpgrade;
    public HeroPromotionVC heroPromotion;
	public HeroPromotionReportVC promotionReport;
	public HaloListVC haloList;
    public GameObject propDetailWindow;
    public Button upgradeButton;
    public UIItemAlloter bookCardAlloter;
    public ToggleGroupEx tge;
    public Toggle shengToggle;
    /// <summary>
    /// Lets Update cancel auto-upgrade only once after the hero reaches its cap. It becomes true
    /// again on enable and whenever the auto toggle is switched on.
    /// </summary>
    private bool iskai = true;
    private bool inited = false;
    private string heroId;
    /// <summary>
    /// True while the auto toggle is on and the feature is owned. OnClick_Upgrade then starts
    /// repeating upgrades instead of one.
    /// </summary>
    private bool isSheng;

    public PlayerVM Player
    {
        get;
        set;
    }

    public HeroVM Hero
    {
        get;
        set;
    }

    public bool ReachFinalMaxLevel {
        get {
            return this.reachFinalMaxLevel.Value;
        }
        set {
            this.reachFinalMaxLevel.Value = value;
        }
    }

    /// <summary>
    /// Creates Player and Hero once. Awake calls it, so both exist before SetData dereferences
    /// them.
    /// </summary>
    private void TryInit() {
        if (!this.inited) {
            this.inited = true;
            this.Player = new PlayerVM();
			this.Hero = new HeroVM(string.Empty);
        }
    }
    private void Awake()
    {
        this.TryInit();
        // The listener also runs when code sets shengToggle.isOn, which is how Cancel and the
        // purchase prompt reach the off branch.
        shengToggle.onValueChanged.AddListener(onClick_shengToggle);
    }
    /// <summary>
    /// Stops auto-upgrade before the parent hero screen switches back to the list and rebuilds it.
    /// </summary>
    public void OnClick_Close()
    {
        Cancel();
        CommonObjects.Inst.heroes.Component.ToList();
    }

    /// <summary>
    /// The order matters. The current hero must be set in RecordManager before SetBooksData,
    /// UpdateElite, PlayeHeroAudio-style lookups and the slider read currentHeroConfig and
    /// currentHeroRecord.
    /// </summary>
    public void SetData(string _heroId){
        Player.OnChange();
        Hero.UpdateWithHeroId(_heroId);
        heroId = _heroId;
        RecordManager.Inst.func_SetCurrentHero_hx(_heroId);
        SetBooksData();
        UpdateElite();
        this.InitSkillCards();
        this.skillCard_learn.SetData(heroId, HeroSkillType.learn);
        this.skillcard_debate.SetData(heroId, HeroSkillType.debate);
		haloList.SetData(heroId);
		// The cast applies to levelUpCost, so this is float division: a cost of 30 against a price
		// of 120 gives 0.25.
		this.expSlider.value =(float) RecordManager.Inst.currentHeroRecord.levelUpCost/Hero.UpgradePrice;
		this.Refresh();
    }

    private void Refresh() {
        // Crossing the final max level also stops any running auto-upgrade.
        this.ReachFinalMaxLevel = this.Hero.rec.level >= ConfigManager.Inst.config_LevelLimitTable.finalMaxLevel;
        if (this.ReachFinalMaxLevel) {
            this.Cancel();
        }
    }

    /// <summary>
    /// Builds one card for each book id in the current hero's config. A recycled item keeps its
    /// existing BookVM context and only gets new data; a fresh one gets a new BookVM first.
    /// </summary>
    private void SetBooksData(){
        bookCardAlloter.ResetAllItems();
        string[] bookList = RecordManager.Inst.currentHeroConfig.member_book_list;
        for(int i = 0; i < bookList.Length; ++i){
            GameObject obj = bookCardAlloter.MakeNewItem();
            M4uContextRoot itemContextRoot = obj.GetComponent<M4uContextRoot>();
            if (itemContextRoot.Context == null) {
                itemContextRoot.Context = new BookVM();
            }
            BookVM itemContext = (BookVM)itemContextRoot.Context;
            itemContext.SetData(heroId, bookList[i]);
        }
    }

    /// <summary>
    /// Linear search that returns the first talent whose id matches, or null when none does or the
    /// array is empty.
    /// </summary>
    class_Record_HeroTalent_hx FindTalentFromMap(class_Record_HeroTalent_hx[] talentMap, string id)
    {
        for(int i=0; i<talentMap.Length; ++i)
        {
            if (talentMap[i].id == id)
            {
                return talentMap[i];
            }
        }
        return null;
    }

    private void InitSkillCards() {
        this.skillCard_learn.GetComponent<SkillCardVC>().Init(heroId, HeroSkillType.learn);
        this.skillcard_debate.GetComponent<SkillCardVC>().Init(heroId, HeroSkillType.debate);
    }

    /// <summary>
    /// Public because HeroVC.ToDetail calls it directly after showing the panel. It hides every
    /// sub-window, restarts the level-up effect as off, re-enables the upgrade button and selects
    /// the first tab.
    /// </summary>
    public void OnEnable() {
         iskai = true;
        this.PlayeHeroAudio();
		CommonFunctions.Hide(bookUpgrade.gameObject);
		CommonFunctions.Hide(heroPromotion.gameObject);
		CommonFunctions.Hide(propDetailWindow);
		levelUpSFX.SetActive(false);
		CommonFunctions.Hide(promotionReport.gameObject);
        this.upgradeButton.interactable = true;
         tge.activateFirstToggle();
    }
    void OnDisable() {
        Cancel();
    }


    /// <summary>
    /// Does nothing when there is no current hero config or the clip is not found under the hero
    /// sound path.
    /// </summary>
    void PlayeHeroAudio() {
        if (RecordManager.Inst.currentHeroConfig != null) {
            string path = PathDef.MakePath(PathDef.heroSoundPath, RecordManager.Inst.currentHeroConfig.member_sound);
            AudioClip clip = Resources.Load<AudioClip>(path);
            if (clip != null) {
                CommonObjects.Inst.mainAudioSource.PlayOneShot(clip);
            }
        }
    }

    /// <summary>
    /// Example: levelLimit 2 selects "Elite_1" and shows the badge. levelLimit 1 selects the empty
    /// entry and hides it. levelLimit 3 exceeds the array length of 2, so the badge is hidden.
    /// </summary>
    void UpdateElite() {
        int levelLimit = RecordManager.Inst.currentHeroRecord.levelLimit;
        string image = string.Empty;
        if (levelLimit <= this.eliteImageDef.Length) {
            image = this.eliteImageDef[levelLimit - 1];
        }
        if (image == string.Empty) {
            this.elite.gameObject.SetActive(false);
        } else {
            this.elite.gameObject.SetActive(true);
            this.elite.sprite = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.heroEliteImagePath, image));
        }
    }

    /// <summary>
    /// Any auto-upgrade stops first. The book window opens only if the clicked card carries a
    /// BookVM context.
    /// </summary>
    public void OnClick_BookCard(GameObject go){
        Cancel ();
        BookVM ctx = go.GetComponent<M4uContextRoot>().Context as BookVM;
        if(ctx != null){
            CommonFunctions.Show(bookUpgrade.gameObject);
            bookUpgrade.UpdateWithBook(ctx.heroId, ctx.bookId);
        }
    }
    public GameObject levelUpSFX;

    /// <summary>
    /// Polled every frame; iskai limits it to one Cancel per time the hero reaches its cap.
    /// </summary>
    private void Update() {
        if (Hero.IsLevelMax && iskai) {
            Cancel();
            iskai = false;
        }
    }
    /// <summary>
    /// Setting isOn to false fires the toggle listener only if it was on. CancelInvoke here covers
    /// the case where it was already off.
    /// </summary>
    public void Cancel() {
        shengToggle.isOn = false;
        this.CancelInvoke("Upgrade");
    }
    /// <summary>
    /// In auto mode the first upgrade fires after 0.5 s and then every 0.5 s. The button component
    /// stays disabled until the toggle is turned off.
    /// </summary>
    public void OnClick_Upgrade()
    {
        if (isSheng)
        {
            InvokeRepeating("Upgrade", 0.5f, 0.5f);
            upgradeButton.enabled = false;
        }
        else
        {
            Upgrade();
        }
    }
    /// <summary>
    /// Only checks that copper is above zero, not that it covers the price. With no copper it
    /// offers a trip to the shop and stops auto mode.
    /// </summary>
    void Upgrade()
    {
        if (Player.Copper > 0)
        {
            this.DoUpgrade();
        }
        else
        {
            ConfirmWindowVC.Show(string.Format("{0}不足，是否到商城购买？", TextRes.Get("ResName_Copper")), (yes) => {
                if(yes){
                    // If the shop state needs a request first, navigation waits for that request's
                    // callback.
                    GameState gs = GameStateManager.Inst.func_FindState_hx(GameStateEnum.Shop);
                    if (gs.needRequest)
                    {
                        gs.onRequestDone = (yes1) => GameStateManager.Inst.ToState(GameStateEnum.Shop);
                        gs.SendRequest();
                    }
                    else 
                        GameStateManager.Inst.ToState(GameStateEnum.Shop);
                }
            }, ConfirmWindowVC.Style.Yes);
            Cancel();
        }
    }

    /// <summary>
    /// Turning the toggle on requires ProductMiShu to be nonzero in the charge record. Otherwise a
    /// prompt offers the Fuli state, opened at initIdx 1, and the toggle is forced back off, which
    /// re-enters this handler with false.
    /// </summary>
    void onClick_shengToggle(bool isOn) {
        if (isOn)
        {
            if (RecordManager.rec.chargeMap.ProductMiShu != 0)
            {
                isSheng = true;
                iskai = true;
            }
            else
            {
                ConfirmWindowVC.Show("尚未购买该功能，是否前往购买？", (yes) => {
                    if (yes){
                        GameStateManager.Inst.ToState(GameStateEnum.Fuli);
                        CommonObjects.Inst.fuli.Component.initIdx = 1;
                    }
                }, ConfirmWindowVC.Style.Yes);
                shengToggle.isOn = false;
            }
        }
        else
        {
            // Undoes OnClick_Upgrade's disabling of the button and stops the repeating upgrade.
            upgradeButton.enabled = true;
            isSheng = false;
            CancelInvoke("Upgrade");
        }
    }
    void PlayUpgradSFX()
    {
        // Skipped silently when the clip cannot be loaded.
        AudioClip uplevelClip = ResourceManager.Inst.Load<AudioClip>("sound/common/get");
        if (uplevelClip != null)
        {
            UISoundHelper.Inst.PlaySE(uplevelClip);
        }
    }

    /// <summary>
    /// On success, a LuckReward above 1 shows the miracle notice. A null heroMap animates the
    /// slider to levelUpCost / UpgradePrice. Otherwise the full-bar level-up effect plays, three
    /// times in a row when LuckReward is above 1.
    /// </summary>
    private void DoUpgrade(){
        HeroHandler h = new HeroHandler(HeroModule.mk_up, this.heroId, string.Empty, (success, retBody) => {
            if(success){
                this.Refresh();
                HeroHandler.RetBody_Upgrade body = (HeroHandler.RetBody_Upgrade)retBody;
                if (body.LuckReward > 1){
                    CommonObjects.Inst.miracleNotice.Component.Show(class_Config_GodSign_hx.GodSignType.Hero);
                }
                if (body.heroMap == null){
                    float value = (float)body.levelUpCost/this.Hero.UpgradePrice;
                    StartCoroutine(LevelUpSFX(value));
                }
                else {
                    if (body.LuckReward > 1){
                        StartCoroutine(LevelUpVFX_3Times());
                    }
                    else {
                        StartCoroutine(LevelUpSFX(1));
                    }
                }
            }
        });
        h.func_Send_hx();
    }

    void UpgradeDel()
    {
      
    }

	/// <summary>
	/// Opens the promotion window for the hero currently shown.
	/// </summary>
	public void OnClick_Promotion(){
		CommonFunctions.Show (heroPromotion.gameObject);
		heroPromotion.SetData (heroId);
	}
    /// <summary>
    /// Each run waits for the previous one to finish, because StartCoroutine's result is yielded.
    /// </summary>
    private IEnumerator LevelUpVFX_3Times()
    {
        for (int i = 0; i < 3; ++i)
        {
            yield return StartCoroutine(LevelUpSFX(1));
        }
    }

    /// <summary>
    /// Linearly moves the slider from its current value to toValue over 0.5 s, with the button
    /// non-interactable throughout. From 0.25 to 1, at t = 0.25 the value is 0.25 + 0.5 × 0.75 =
    /// 0.625.
    /// </summary>
    private IEnumerator LevelUpSFX(float toValue)
    {
        float duration = 0.5f;
        float t = 0;
        float start = expSlider.value;
        upgradeButton.interactable = false;
        if (toValue == 1)
        {
            // Turning the effect off then on restarts it even if it was still active.
            levelUpSFX.SetActive(false);
            levelUpSFX.SetActive(true);
            PlayUpgradSFX();
        } 

        while (t <= duration)
        {
           
            expSlider.value = start + (t / duration) * (toValue - start);
            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        upgradeButton.interactable = true;
        // A full bar means a level was gained, so the slider restarts from empty.
        if (toValue == 1) expSlider.value =0;
    }
	public void OnClick_PropDetail(){
        CommonFunctions.Show(propDetailWindow);
	}
    public Slider expSlider;
}
