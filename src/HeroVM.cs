/*
 * Bindable view model for one hero that merges static config with the player's record.
 * UpdateWithHeroId stores the id and runs OnChange, which looks up both sources and copies their
 * fields into M4u properties and the four HeroPropVM breakdowns. The constructor subscribes to
 * record changes through a WeakRecordHandler that calls OnChange on this instance, so record
 * updates re-run the copy for the current id. Without a config only Name is cleared. Without a
 * record only the config fields and TotalTalent are set, and every other bound value keeps what it
 * held before.
 */
using M4u;
using UnityEngine;

[XLua.Hotfix]
public class HeroVM : M4uContext
{
    /// <summary>
    /// Kept in a field so the handler passed to onRecordChange is the one bound to this instance.
    /// </summary>
    WeakRecordHandler<HeroVM> recordHandler;

    public string heroId;
    /// <summary>
    /// Null when the id has no config entry; OnChange reassigns it on every call.
    /// </summary>
    public class_Config_HeroEntry_hx cfg;
    /// <summary>
    /// Null when the player does not own the hero; HeroDetailVC.Refresh reads rec.level directly.
    /// </summary>
    public class_Record_Hero_hx rec;

    /// <summary>
    /// Chains to the id constructor with an empty id, so subscription and property setup still
    /// happen.
    /// </summary>
    public HeroVM() : this(string.Empty) { }

    M4uProperty<string> name = new M4uProperty<string>();

    public string Name {
        get {
            return this.name.Value;
        }

        set {
            this.name.Value = value;
        }
    }

    M4uProperty<string> specialty = new M4uProperty<string>();

    public string Specialty {
        get {
            return this.specialty.Value;
        }

        set {
            this.specialty.Value = value;
        }
    }

    M4uProperty<Sprite> draw = new M4uProperty<Sprite>();

    public Sprite Draw {
        get {
            return this.draw.Value;
        }

        set {
            this.draw.Value = value;
        }
    }

    M4uProperty<Sprite> icon = new M4uProperty<Sprite>();

    public Sprite Icon {
        get {
            return this.icon.Value;
        }

        set {
            this.icon.Value = value;
        }
    }

    M4uProperty<Sprite> drawTexture = new M4uProperty<Sprite>();

    public Sprite DrawTexture {
        get {
            return this.drawTexture.Value;
        }

        set {
            this.drawTexture.Value = value;
        }
    }

    M4uProperty<Sprite> iconTexture = new M4uProperty<Sprite>();

    public Sprite IconTexture {
        get {
            return this.iconTexture.Value;
        }

        set {
            this.iconTexture.Value = value;
        }
    }

    M4uProperty<AudioClip> sound = new M4uProperty<AudioClip>();

    public AudioClip Sound {
        get {
            return this.sound.Value;
        }

        set {
            this.sound.Value = value;
        }
    }

    M4uProperty<long> bookExp = new M4uProperty<long>();

    public long BookExp {
        get {
            return this.bookExp.Value;
        }

        set {
            this.bookExp.Value = value;
        }
    }

    M4uProperty<int> skillExp = new M4uProperty<int>();

    public int SkillExp {
        get {
            return this.skillExp.Value;
        }

        set {
            this.skillExp.Value = value;
        }
    }

    M4uProperty<int> level = new M4uProperty<int>();

    public int Level {
        get {
            return this.level.Value;
        }

        set {
            this.level.Value = value;
        }
    }

    M4uProperty<int> levelLimit = new M4uProperty<int>();

    public int LevelLimit {
        get {
            return this.levelLimit.Value;
        }
        set {
            this.levelLimit.Value = value;
        }
    }

    M4uProperty<long> power = new M4uProperty<long>();

    public long Power {
        get {
            return this.power.Value;
        }

        set {
            this.power.Value = value;
        }
    }

    M4uProperty<long> force = new M4uProperty<long>();

    public long Force {
        get {
            return this.force.Value;
        }

        set {
            this.force.Value = value;
        }
    }

    M4uProperty<long> intelligence = new M4uProperty<long>();

    public long Intelligence {
        get {
            return this.intelligence.Value;
        }

        set {
            this.intelligence.Value = value;
        }
    }

    M4uProperty<long> political = new M4uProperty<long>();

    public long Political {
        get {
            return this.political.Value;
        }

        set {
            this.political.Value = value;
        }
    }

    M4uProperty<long> charm = new M4uProperty<long>();

    public long Charm {
        get {
            return this.charm.Value;
        }

        set {
            this.charm.Value = value;
        }
    }

    /// <summary>
    /// Experience needed for the next level, taken from the hero level table for the current level.
    /// HeroDetailVC divides by it.
    /// </summary>
    M4uProperty<int> upgradePrice = new M4uProperty<int>();

    public int UpgradePrice
    {
        get
        {
            return this.upgradePrice.Value;
        }
        set
        {
            this.upgradePrice.Value = value;
        }
    }

    M4uProperty<int> totalTalent = new M4uProperty<int>();

    public int TotalTalent {
        get {
            return this.totalTalent.Value;
        }

        set {
            this.totalTalent.Value = value;
        }
    }

    public HeroPropVM ForceDetail{
        get;
        set;
    }

    public HeroPropVM IntelligenceDetail{
        get;
        set;
    }

    public HeroPropVM PoliticalDetail{
        get;
        set;
    }

    public HeroPropVM CharmDetail{
        get;
        set;
    }

    M4uProperty<long> fightPower = new M4uProperty<long>();

    public long FightPower
    {
        get
        {
            return this.fightPower.Value;
        }
        set
        {
            this.fightPower.Value = value;
        }
    }

    /// <summary>
    /// True when Level is at or above MaxLevel. HeroDetailVC polls it to stop auto-upgrade.
    /// </summary>
    M4uProperty<bool> isLevelMax = new M4uProperty<bool>();

    public bool IsLevelMax {
        get {
            return this.isLevelMax.Value;
        }

        set {
            this.isLevelMax.Value = value;
        }
    }

    /// <summary>
    /// Mirrors LevelLimit; OnChange copies it each time.
    /// </summary>
    M4uProperty<int> maxLevel = new M4uProperty<int>();

    public int MaxLevel
    {
        get
        {
            return this.maxLevel.Value;
        }

        set
        {
            this.maxLevel.Value = value;
        }
    }

    M4uProperty<bool> haveHalo = new M4uProperty<bool>();

    public bool HaveHalo
    {
        get
        {
            return this.haveHalo.Value;
        }

        set
        {
            this.haveHalo.Value = value;
        }
    }

    M4uProperty<int> exp = new M4uProperty<int>();

    public int Exp
    {
        get
        {
            return this.exp.Value;
        }

        set
        {
            this.exp.Value = value;
        }
    }

    M4uProperty<bool> isTalentUpgradeAvailable = new M4uProperty<bool>();

    public bool IsTalentUpgradeAvailable {
        get {
            return this.isTalentUpgradeAvailable.Value;
        }

        set {
            this.isTalentUpgradeAvailable.Value = value;
        }
    }

    M4uProperty<bool> isSkillUpgradeAvailable = new M4uProperty<bool>();

    public bool IsSkillUpgradeAvailable {
        get {
            return this.isSkillUpgradeAvailable.Value;
        }

        set {
            this.isSkillUpgradeAvailable.Value = value;
        }
    }

    /// <summary>
    /// Sprite of the current level-limit entry, exposed through LevelLimitIcon below.
    /// </summary>
    M4uProperty<Sprite> levelLimitIcon = new M4uProperty<Sprite>();

    M4uProperty<string> title = new M4uProperty<string>();

    public string Title
    {
        get
        {
            return this.title.Value;
        }
        set
        {
            this.title.Value = value;
        }
    }

    M4uProperty<string> speaking = new M4uProperty<string>();

    public string Speaking
    {
        get
        {
            return this.speaking.Value;
        }
        set
        {
            this.speaking.Value = value;
        }
    }

    M4uProperty<string> personal = new M4uProperty<string>();

    public string Personal
    {
        get
        {
            return this.personal.Value;
        }
        set
        {
            this.personal.Value = value;
        }
    }

    public Sprite LevelLimitIcon
    {
        get
        {
            return this.levelLimitIcon.Value;
        }
        set
        {
            this.levelLimitIcon.Value = value;
        }
    }

    M4uProperty<string> introduce = new M4uProperty<string>();

    public string Introduce
    {
        get
        {
            return this.introduce.Value;
        }
        set
        {
            this.introduce.Value = value;
        }
    }

    /// <summary>
    /// The four breakdowns must exist before UpdateWithHeroId, because OnChange calls SetData on
    /// them once a record is found. The handler is created before it is added to the event.
    /// </summary>
    public HeroVM(string _heroId)
    {
        this.Name = string.Empty;

        this.ForceDetail = new HeroPropVM();
        this.IntelligenceDetail = new HeroPropVM();
        this.PoliticalDetail = new HeroPropVM();
        this.CharmDetail = new HeroPropVM();

        recordHandler = new WeakRecordHandler<HeroVM>(this, vm => vm.OnChange());
        RecordManager.Inst.onRecordChange += recordHandler.Invoke;
        UpdateWithHeroId(_heroId);
    }

	protected void OnChange(){
		// Both lookups run on every change, so switching heroId through UpdateWithHeroId is enough
		// to retarget all bindings.
		this.cfg = ConfigManager.Inst.FindHero(heroId);
        this.rec = RecordManager.Inst.func_FindHeroRecord_hx(this.heroId);
        if (this.cfg != null) {
            this.Name = this.cfg.member_name;
            this.Specialty = this.cfg.member_specialty;
            this.DrawTexture = cfg.drawTexture;
            this.IconTexture = cfg.iconTexture;
            // Null when no clip exists at the built path; the property simply holds null.
            this.Sound = Resources.Load<AudioClip>(PathDef.MakePath(PathDef.heroSoundPath, this.cfg.member_sound));
            this.Speaking = this.cfg.speaking;
            this.Personal = this.cfg.personal;
            this.Introduce = this.cfg.introduce;
            if (this.rec != null) 
            {
                // A non-null Cloth selects the alternate draw and icon art fields of the config.
                if (rec.Cloth != null) {
                    this.Draw = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.heroDrawPath, this.cfg.member_draw1));
                    this.Icon = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.heroIconPath, this.cfg.member_icon1));
                } else {
                    this.Draw = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.heroDrawPath, this.cfg.member_draw));
                    this.Icon = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.heroIconPath, this.cfg.member_icon));
                }

                // An owned hero shows talentSn from its record; an unowned one shows the config's
                // initial total talent.
                this.TotalTalent = this.rec.talentSn;
                this.Level = this.rec.level;
                this.LevelLimit = this.rec.levelLimit;

                this.Power = this.rec.property;
                this.Force = this.rec.force;
                this.Intelligence = this.rec.intelligence;
                this.Political = this.rec.political;
                this.Charm = this.rec.charm;

                this.BookExp = this.rec.bookExp;
                this.SkillExp = this.rec.skillExp;
                this.FightPower = this.rec.fightPower;
                this.HaveHalo = !string.IsNullOrEmpty(this.cfg.halo);

                class_Config_HeroLevelEntry_hx heroLevelEntry = ConfigManager.Inst.FindHeroLevel(this.rec.level);
                // Example: a hero at level 5 gets the exp value of the level-5 entry as
                // UpgradePrice.
                this.UpgradePrice = heroLevelEntry.exp;

                // propertyMAP is indexed by attribute type, one breakdown for each of the four
                // attributes.
                this.ForceDetail.SetData(this.rec.propertyMAP[HeroPropertyType.force]);
                this.IntelligenceDetail.SetData(this.rec.propertyMAP[HeroPropertyType.intelligence]);
                this.PoliticalDetail.SetData(this.rec.propertyMAP[HeroPropertyType.political]);
                this.CharmDetail.SetData(this.rec.propertyMAP[HeroPropertyType.charm]);
                this.MaxLevel = this.LevelLimit;
                // Example: Level 60 with LevelLimit 60 is at max; Level 59 is not.
                this.IsLevelMax = this.Level >= this.MaxLevel;
                this.IsTalentUpgradeAvailable = this.rec.IsTalentUpgradeAvailable();
                this.IsSkillUpgradeAvailable = this.rec.IsSkillUpgradeAvailable();

                // The title and icon come from the table entry for the record's level limit, not
                // for its level.
                Config_LevelLimitEntry levelLimitEntry = ConfigManager.Inst.config_LevelLimitTable.func_FindWithLevelLimit_hx(this.rec.levelLimit);
                this.Title = levelLimitEntry.name;
                this.LevelLimitIcon = levelLimitEntry.iconSprite;
            }
            else {
                // Only TotalTalent is set here; level, stats, title and art keep whatever they
                // held from an earlier hero.
                this.TotalTalent = this.cfg.initialTotalTalent;
            }
        } else {
            // With no config entry only the name is blanked; the other bound values are left
            // unchanged.
            this.Name = string.Empty;
        } 
	}

    public void UpdateWithHeroId(string _heroId){
        heroId = _heroId;
        OnChange();
    }

    /// <summary>
    /// Same as UpdateWithHeroId, under the SetData name the other view models use.
    /// </summary>
    public void SetData(string _heroId){
		UpdateWithHeroId (_heroId);
    }
}
