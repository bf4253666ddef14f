/*
 * Holds one scene-wide instance that owns a UI root transform, a main audio source and one loader
 * field per shared screen. Inst finds or creates that instance, and its Awake builds the root
 * first and then every loader with that root and a prefab path under UI. Until that Awake has run,
 * every loader field is null. Other code reaches screens through Inst, as FightAnimController does
 * with fightVC.Component while the fight stage plays.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shared screens and windows, each loaded on first use from its prefab and mounted under one UI
/// root.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CommonObjects : MonoBehaviour
{
    /// <summary>Every screen object made by a loader.</summary>
    public static List<GameObject> allObjects = new List<GameObject>();

    /// <summary>
    /// Cached instance; Awake writes it, so whichever CommonObjects wakes last holds it.
    /// </summary>
    private static CommonObjects _sInst = null;
    public static CommonObjects Inst
    {
        get
        {
            // Unity's overloaded null check is also true for a destroyed instance, so a destroyed
            // one is looked up again or replaced rather than returned.
            if (_sInst == null)
            {
                // The scene search only runs while the cache is empty; it picks up an instance
                // placed in the scene.
                _sInst = FindObjectOfType(typeof(CommonObjects)) as CommonObjects;
            }
            if (_sInst == null)
            {
                // With no instance anywhere a new GameObject is made; AddComponent runs Awake at
                // once on an active object, so the returned instance already has its root, audio
                // source and loaders.
                _sInst = new GameObject("CommonObjects").AddComponent<CommonObjects>();
            }
            return _sInst;
        }
    }

    /// <summary>
    /// Handed to every loader in Awake; it is a child of this object, so deactivating or destroying
    /// this object takes the root along with it.
    /// </summary>
    public Transform uiRoot;
    /// <summary>
    /// An AudioSource component added to this same GameObject in Awake, so it lives and dies with
    /// the instance.
    /// </summary>
    public AudioSource mainAudioSource;

    /// <summary>
    /// Each loader field is assigned in Awake, which overwrites any value it held before; nothing
    /// else here assigns them.
    /// </summary>
    public ObjectLoader<LoginVC> loginVC;
    public ObjectLoader<LoginViewController> loginViewController;
    /// <summary>
    /// Four loaders, loadingUI, chat, iapLoading and chargeReward, are typed by RectTransform
    /// instead of a screen class.
    /// </summary>
    public ObjectLoader<RectTransform> loadingUI;
    public ObjectLoader<MessageVC> message;
    public ObjectLoader<AlertVC> alert;
    public ObjectLoader<ConfirmWindowVC> confirm;
    public ObjectLoader<CreatePlayerVC> createPlayer;
    public ObjectLoader<NotifyVC> notify;
    public ObjectLoader<HomeVC> homeUI;
    public ObjectLoader<CityVC> cityUI;
    public ObjectLoader<StoryVC> story;
    public ObjectLoader<MainMissionWindowVC> mainMissionWindow;
    public ObjectLoader<ItemDetailVC> itemDetail;
    public ObjectLoader<UnlockNewHeroVC> unlockNewHero;
    public ObjectLoader<UseItemSingleVC> useItemSingle;
    public ObjectLoader<UseItemMultipleVC> useItemMultiple;
    public ObjectLoader<SettingVC> setting;
    public ObjectLoader<NameWindowVC> nameWindow;
    public ObjectLoader<RuleVC> rule;
    public ObjectLoader<MiracleNoticeVC> miracleNotice;
    public ObjectLoader<MailMainVC> mailbox;
    public ObjectLoader<RectTransform> chat;
    public ObjectLoader<PlotVC> plot;
    public ObjectLoader<ManageVC> manageVC;
    public ObjectLoader<YamenVC> yamen;
    public ObjectLoader<BattleHeroListVC> battleHerolist;
    public ObjectLoader<FuliVC> fuli;
    public ObjectLoader<HeroVC> heroes;
    public ObjectLoader<UnionRootVC> union;
    public ObjectLoader<OtherPlayerInfoVC> otherPlayer;
    public ObjectLoader<HeroListVC> heroList;
    public ObjectLoader<ChildVC> child;
    public ObjectLoader<MarryVC> marry;
    public ObjectLoader<CampaignVC> campaignVC;
    public ObjectLoader<FightVC> fightVC;
    /// <summary>
    /// Built under the same root as fightVC; FightAnimController calls back into fightVC through
    /// Inst, so both must belong to the same CommonObjects instance.
    /// </summary>
    public ObjectLoader<FightAnimController> fightStage;
    public ObjectLoader<BossVC> bossVC;
    public ObjectLoader<MasterVC> master;
    public ObjectLoader<CollegeVC> college;
    public ObjectLoader<JailVC> jail;
    public ObjectLoader<PartyRootVC> partyRoot;
    public ObjectLoader<ActivityVC> activity;
    public ObjectLoader<ActivityTaskVC> activityTask;
    public ObjectLoader<ActivityExchangeVC> activityExchange;
    public ObjectLoader<DailyTaskVC> dailyTaskVC;
    public ObjectLoader<WifeRootVC> wives;
    public ObjectLoader<VisitVC> visit;
    public ObjectLoader<YamenActivityVC> yamenActivity;
    public ObjectLoader<PlayerInfoVC> playerInfo;
    public ObjectLoader<InventoryVC> inventory;
    public ObjectLoader<RankVC> rank;
    public ObjectLoader<PalaceVC> palace;
    public ObjectLoader<ShopVC> shop;
    public ObjectLoader<IAPVC> iap;
    public ObjectLoader<RectTransform> iapLoading;
    public ObjectLoader<RectTransform> chargeReward;

    /// <summary>
    /// The order inside matters: uiRoot must exist before the loaders, since each loader is
    /// constructed with it.
    /// </summary>
    void Awake()
    {
        // Setting the cache here lets Inst return this instance without a scene search, and lets a
        // later instance take over the slot.
        _sInst = this;
        // A new GameObject starts at the world origin, and SetParent keeps that world position, so
        // the root's local offset depends on where this object sits.
        uiRoot = new GameObject("UIRoot").transform;
        uiRoot.SetParent(transform);
        mainAudioSource = gameObject.AddComponent<AudioSource>();

        // Paths are passed as given and nothing here checks that a prefab exists at them.
        loginVC = new ObjectLoader<LoginVC>(uiRoot, "UI/LoginVC");
        loginViewController = new ObjectLoader<LoginViewController>(uiRoot, "UI/LoginViewController");
        loadingUI = new ObjectLoader<RectTransform>(uiRoot, "UI/LoadingUI");
        message = new ObjectLoader<MessageVC>(uiRoot, "UI/MessageVC");
        alert = new ObjectLoader<AlertVC>(uiRoot, "UI/AlertVC");
        confirm = new ObjectLoader<ConfirmWindowVC>(uiRoot, "UI/ConfirmWindowVC");
        createPlayer = new ObjectLoader<CreatePlayerVC>(uiRoot, "UI/CreatePlayerVC");
        notify = new ObjectLoader<NotifyVC>(uiRoot, "UI/NotifyVC");
        homeUI = new ObjectLoader<HomeVC>(uiRoot, "UI/HomeVC");
        cityUI = new ObjectLoader<CityVC>(uiRoot, "UI/CityVC");
        story = new ObjectLoader<StoryVC>(uiRoot, "UI/StoryVC");
        mainMissionWindow = new ObjectLoader<MainMissionWindowVC>(uiRoot, "UI/MainMissionWindowVC");
        itemDetail = new ObjectLoader<ItemDetailVC>(uiRoot, "UI/ItemDetailVC");
        unlockNewHero = new ObjectLoader<UnlockNewHeroVC>(uiRoot, "UI/UnlockNewHeroVC");
        useItemSingle = new ObjectLoader<UseItemSingleVC>(uiRoot, "UI/UseItemSingleVC");
        useItemMultiple = new ObjectLoader<UseItemMultipleVC>(uiRoot, "UI/UseItemMultipleVC");
        setting = new ObjectLoader<SettingVC>(uiRoot, "UI/SettingVC");
        nameWindow = new ObjectLoader<NameWindowVC>(uiRoot, "UI/NameWindowVC");
        rule = new ObjectLoader<RuleVC>(uiRoot, "UI/RuleVC");
        miracleNotice = new ObjectLoader<MiracleNoticeVC>(uiRoot, "UI/MiracleNoticeVC");
        mailbox = new ObjectLoader<MailMainVC>(uiRoot, "UI/MailMainVC");
        // Paths do not always match field names: chat uses ChatWindow, fightStage uses FightStage
        // and iapLoading uses IAPLoadingUI.
        chat = new ObjectLoader<RectTransform>(uiRoot, "UI/ChatWindow");
        plot = new ObjectLoader<PlotVC>(uiRoot, "UI/PlotVC");
        manageVC = new ObjectLoader<ManageVC>(uiRoot, "UI/ManageVC");
        yamen = new ObjectLoader<YamenVC>(uiRoot, "UI/YamenVC");
        battleHerolist = new ObjectLoader<BattleHeroListVC>(uiRoot, "UI/BattleHeroListVC");
        fuli = new ObjectLoader<FuliVC>(uiRoot, "UI/FuliVC");
        heroes = new ObjectLoader<HeroVC>(uiRoot, "UI/HeroVC");
        union = new ObjectLoader<UnionRootVC>(uiRoot, "UI/UnionRootVC");
        otherPlayer = new ObjectLoader<OtherPlayerInfoVC>(uiRoot, "UI/OtherPlayerInfoVC");
        heroList = new ObjectLoader<HeroListVC>(uiRoot, "UI/HeroListVC");
        child = new ObjectLoader<ChildVC>(uiRoot, "UI/ChildVC");
        marry = new ObjectLoader<MarryVC>(uiRoot, "UI/MarryVC");
        campaignVC = new ObjectLoader<CampaignVC>(uiRoot, "UI/CampaignVC");
        fightVC = new ObjectLoader<FightVC>(uiRoot, "UI/FightVC");
        fightStage = new ObjectLoader<FightAnimController>(uiRoot, "UI/FightStage");
        bossVC = new ObjectLoader<BossVC>(uiRoot, "UI/BossVC");
        master = new ObjectLoader<MasterVC>(uiRoot, "UI/MasterVC");
        college = new ObjectLoader<CollegeVC>(uiRoot, "UI/CollegeVC");
        jail = new ObjectLoader<JailVC>(uiRoot, "UI/JailVC");
        partyRoot = new ObjectLoader<PartyRootVC>(uiRoot, "UI/PartyRootVC");
        activity = new ObjectLoader<ActivityVC>(uiRoot, "UI/ActivityVC");
        activityTask = new ObjectLoader<ActivityTaskVC>(uiRoot, "UI/ActivityTaskVC");
        activityExchange = new ObjectLoader<ActivityExchangeVC>(uiRoot, "UI/ActivityExchangeVC");
        dailyTaskVC = new ObjectLoader<DailyTaskVC>(uiRoot, "UI/DailyTaskVC");
        wives = new ObjectLoader<WifeRootVC>(uiRoot, "UI/WifeRootVC");
        visit = new ObjectLoader<VisitVC>(uiRoot, "UI/VisitVC");
        yamenActivity = new ObjectLoader<YamenActivityVC>(uiRoot, "UI/YamenActivityVC");
        playerInfo = new ObjectLoader<PlayerInfoVC>(uiRoot, "UI/PlayerInfoVC");
        inventory = new ObjectLoader<InventoryVC>(uiRoot, "UI/InventoryVC");
        rank = new ObjectLoader<RankVC>(uiRoot, "UI/RankVC");
        palace = new ObjectLoader<PalaceVC>(uiRoot, "UI/PalaceVC");
        shop = new ObjectLoader<ShopVC>(uiRoot, "UI/ShopVC");
        iap = new ObjectLoader<IAPVC>(uiRoot, "UI/IAPVC");
        iapLoading = new ObjectLoader<RectTransform>(uiRoot, "UI/IAPLoadingUI");
        // Nothing in Awake touches allObjects; it only holds what loaders add to it.
        chargeReward = new ObjectLoader<RectTransform>(uiRoot, "UI/ChargeReward");
    }
}
