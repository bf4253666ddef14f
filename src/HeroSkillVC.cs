/*
 * Shows one skill of a hero, the debate or the learn skill, chosen by skillType. OnChange reads
 * that skill from the hero record and colours the cost green when the hero's skill experience
 * covers it, red otherwise. TryInit subscribes to record changes once and OnDestroy unsubscribes,
 * so the card refreshes after any record update, including its own upgrade. OnClick_Upgrade stops
 * the detail screen's auto-upgrade, checks experience against the cost, sends the request matching
 * the skill type and plays a success or failure sound.
 */
using UnityEngine;
using M4u;

[XLua.Hotfix]
public class HeroSkillVC : M4uContextMonoBehaviour
{
    public AudioClip successAC;
    public AudioClip failedAC;
    private bool inited = false;

    public HeroVM Hero
    {
        get;
        set;
    }

    public M4uProperty<float> now = new M4uProperty<float>();

    public float Now {
        get {
            return this.now.Value;
        }

        set {
            this.now.Value = value;
        }
    }

    public M4uProperty<float> next = new M4uProperty<float>();

    public float Next {
        get {
            return this.next.Value;
        }

        set {
            this.next.Value = value;
        }
    }

    public M4uProperty<int> use = new M4uProperty<int>();

    public int Use {
        get {
            return this.use.Value;
        }

        set {
            this.use.Value = value;
        }
    }

    public M4uProperty<int> level = new M4uProperty<int>();

    public int Level {
        get {
            return this.level.Value;
        }

        set {
            this.level.Value = value;
        }
    }

    public M4uProperty<Color> expColor = new M4uProperty<Color>();

    public Color ExpColor {
        get {
            return this.expColor.Value;
        }

        set {
            this.expColor.Value = value;
        }
    }

    private void TryInit()
    {
        if (!this.inited)
        {
            this.inited = true;
            this.Hero = new HeroVM(string.Empty);
            // Subscribing here instead of in OnEnable keeps refreshing the card while it is
            // inactive, until it is destroyed.
            RecordManager.Inst.onRecordChange += this.OnChange;
        }
    }

    void OnDestroy(){
        RecordManager.Inst.onRecordChange -= this.OnChange;
    }

    void Awake()
    {
        this.TryInit();
    }

    public string heroId = string.Empty;
    public HeroSkillType skillType = HeroSkillType.debate;

    public void SetData(string _heroId, HeroSkillType _skillType){
        this.heroId = _heroId;
        this.skillType = _skillType;
        this.OnChange();
    }

    public void OnChange()
    {
        this.TryInit();
        this.Hero.UpdateWithHeroId(this.heroId);
        // With no record for the id, only the HeroVM is refreshed and the skill values stay as
        // they were.
        class_Record_Hero_hx hero = RecordManager.Inst.func_FindHeroRecord_hx(this.heroId);
        if (hero != null) {
            RecordHeroSkill skill = null;
            if (this.skillType == HeroSkillType.debate) {
                skill = hero.skillMap.debate;
            } else if (this.skillType == HeroSkillType.learn) {
                skill = hero.skillMap.learn;
            }

            if (skill != null) {
                // Learn values are multiplied by 100 and debate values are not: a learn value of
                // 0.05 shows as 5, while a debate value of 12 stays 12.
                this.Now = skill.now * (this.skillType == HeroSkillType.debate ? 1 : 100);
                this.Next = skill.next * (this.skillType == HeroSkillType.debate ? 1 : 100);
                this.Use = skill.use;
                this.Level = skill.level;
                // An exact match counts as enough: 50 experience against a cost of 50 is green.
                if (hero.skillExp >= this.Use) {
                    this.ExpColor = new UnityEngine.Color(0, 1, 0);
                } else {
                    this.ExpColor = new UnityEngine.Color(1, 0, 0);
                }
            }
        }
    }

    public bool iskai = true;

    public void OnClick_Upgrade()
    {
        CommonObjects.Inst.heroes.Component.heroDetail.Cancel();
        // Uses the HeroVM copy of skill experience, which OnChange refreshed from the same record.
        if (this.Hero.SkillExp >= Use) {
            HeroModule module = this.skillType == HeroSkillType.debate ? HeroModule.mk_bs : HeroModule.mk_xx;
            HeroHandler h = new HeroHandler(module, this.heroId, string.Empty, (success, retBody) => {
                // Sounds are optional; a null clip is skipped on the callback path.
                if (success && this.successAC != null) {
                    UISoundHelper.Inst.PlaySE(this.successAC);
                } else if (!success && this.failedAC != null){
                    UISoundHelper.Inst.PlaySE(this.failedAC);
                }
                if (success){
                    MessageVC.Show("升级成功!");
                }
            });
            h.func_Send_hx();
        } else {
            UISoundHelper.Inst.PlaySE(this.failedAC);
            MessageVC.Show(string.Format("{0}不足", TextRes.Get("ResName_SkillExp")));
        }
    }
}
