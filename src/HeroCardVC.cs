/*
 * Card for one hero: InitWithHeroId fills a HeroVM and sets an upgrade flag when a skill or talent
 * upgrade is available, and a click opens the heroes detail view for that hero.
 */
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class HeroCardVC : M4uContextMonoBehaviour {
    public HeroVM Hero { get; set; }
    public string heroId;
    private M4uProperty<bool> isUpgradeAvailable = new M4uProperty<bool>();
    public bool IsUpgradeAvailable {
        get { return this.isUpgradeAvailable.Value; }
        set { this.isUpgradeAvailable.Value = value; }
    }

    private bool inited;

    /// <summary>
    /// Lets InitWithHeroId run before Awake without a null Hero.
    /// </summary>
    void TryInit() {
        if (!inited) {
            inited = true;
            Hero = new HeroVM();
        }
    }

    void Awake() {
        TryInit();
    }

    public void InitWithHeroId(string _heroId) {
        TryInit();
        heroId = _heroId;
        Hero.SetData(_heroId);
        IsUpgradeAvailable = Hero.IsSkillUpgradeAvailable || Hero.IsTalentUpgradeAvailable;
    }

    public void OnClick()
    {
        CommonObjects.Inst.heroes.Component.ToDetail();
        CommonObjects.Inst.heroes.Component.heroDetail.SetData(heroId);
    }
}
