using System.Collections;
using M4u;
using UnityEngine;

/// <summary>
/// The shared boss-fight view: shows the boss and its HP, the hero that attacks next and the hero
/// list to pick another, and plays each fight result before handing back to the boss screen
/// (BossFightInterface) that drives it.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BossFightVC : M4uContextMonoBehaviour, BattleHeroListVC.BattlHeroListInterface
{
    /// <summary>
    /// The boss as the driving screen describes it.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class BossInfo
    {
        public string name;
        public Sprite texture;
        public long maxHP;
        public long hp;
        public TextSlider.Style hpSliderStyle;
    }

    /// <summary>
    /// One fight: whether the boss fell, its HP left and the damage dealt.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class FightResult
    {
        public bool win;
        public long hp;
        public long damage;

        public FightResult()
        {
        }

        public FightResult(bool _win, long _hp, long _damage)
        {
            win = _win;
            hp = _hp;
            damage = _damage;
        }
    }

    public TextSlider hpSlider;

    private M4uProperty<string> bossName = new M4uProperty<string>();
    private M4uProperty<Sprite> bossTexture = new M4uProperty<Sprite>();
    private M4uProperty<long> damage = new M4uProperty<long>();
    private M4uProperty<bool> showDamage = new M4uProperty<bool>();

    public string BossName
    {
        get { return bossName.Value; }
        set { bossName.Value = value; }
    }

    public Sprite BossTexture
    {
        get { return bossTexture.Value; }
        set { bossTexture.Value = value; }
    }

    /// <summary>Damage of the last hit, shown while ShowDamage is on.</summary>
    public long Damage
    {
        get { return damage.Value; }
        set { damage.Value = value; }
    }

    public bool ShowDamage
    {
        get { return showDamage.Value; }
        set { showDamage.Value = value; }
    }

    /// <summary>The hero that attacks next; its Name is empty when no hero can fight.</summary>
    public HeroVM Hero { get; set; }

    private BossFightInterface fightInterface;

    /// <summary>
    /// The hero button child (found by the name the boss screens look it up by); hidden while a
    /// fight plays.
    /// </summary>
    private GameObject heroButton;

    private bool fighting = false;

    private bool inited = false;

    private void TryInit()
    {
        if (!inited)
        {
            inited = true;

            Hero = new HeroVM(string.Empty);
            Transform t = transform.Find("HeroButton");
            if (t != null)
            {
                heroButton = t.gameObject;
            }
        }
    }

    private void Awake()
    {
        TryInit();
    }

    /// <summary>
    /// A fight cut off by hiding the view is dropped: the hero button comes back.
    /// </summary>
    private void OnDisable()
    {
        if (fighting)
        {
            fighting = false;
            ShowDamage = false;
            SetHeroButtonActive(true);
        }
    }

    public void SetData(BossFightInterface _interface)
    {
        TryInit();
        fightInterface = _interface;
    }

    /// <summary>
    /// Shows the boss from the driving screen and picks its default hero.
    /// </summary>
    public void InitFight()
    {
        TryInit();
        StopAllCoroutines();
        fighting = false;

        BossInfo info = fightInterface.GetBossInfo();
        BossName = info.name;
        BossTexture = info.texture;
        hpSlider.style = info.hpSliderStyle;
        hpSlider.maxValue = info.maxHP;
        hpSlider.Value = info.hp;

        Damage = 0;
        ShowDamage = false;

        Hero.UpdateWithHeroId(fightInterface.DefaultHero());
        SetHeroButtonActive(true);
    }

    /// <summary>
    /// The hero button: attacks with the current hero, or opens the hero list when there is none.
    /// Ignored while a fight plays.
    /// </summary>
    public void OnClick_Fight()
    {
        if (fighting || null == fightInterface)
        {
            return;
        }

        if (string.IsNullOrEmpty(Hero.heroId))
        {
            OnClick_ChangeHero();
            return;
        }

        fightInterface.OnClick_Fight(Hero.heroId);
    }

    /// <summary>
    /// Opens the hero list with this view deciding what each hero can do.
    /// </summary>
    public void OnClick_ChangeHero()
    {
        if (fighting || null == fightInterface)
        {
            return;
        }

        BattleHeroListVC list = CommonObjects.Inst.battleHerolist.Component;
        list.gameObject.SetActive(true);
        list.SetData(this);
    }

    /// <summary>
    /// Plays the result: the hero strikes, the damage shows and the HP bar drops to the HP left;
    /// then the next default hero is picked and the driving screen is told the animation ended.
    /// </summary>
    public void handleFightResult(FightResult result)
    {
        StartCoroutine(PlayFight(result));
    }

    private IEnumerator PlayFight(FightResult result)
    {
        fighting = true;
        SetHeroButtonActive(false);

        yield return new WaitForSeconds(0.5f);

        Damage = result.damage;
        ShowDamage = true;
        hpSlider.Value = result.win ? 0L : result.hp;

        yield return new WaitForSeconds(1.0f);

        ShowDamage = false;
        Hero.UpdateWithHeroId(fightInterface.DefaultHero());
        SetHeroButtonActive(true);
        fighting = false;

        fightInterface.FightAnimEnd();
    }

    private void SetHeroButtonActive(bool active)
    {
        if (heroButton != null)
        {
            heroButton.SetActive(active);
        }
    }

    #region BattlHeroListInterface
    public bool checkHeroUsable(string heroId)
    {
        return fightInterface.checkHeroUsable(heroId);
    }

    public bool checkHeroRestorable(string heroId)
    {
        return fightInterface.checkHeroRestorable(heroId);
    }

    public void restoreHero(string heroId)
    {
        fightInterface.restoreHero(heroId);
    }

    /// <summary>
    /// A hero sent out from the list attacks at once and becomes the current hero.
    /// </summary>
    public void chosenHero(string heroId)
    {
        CommonObjects.Inst.battleHerolist.HideInst();
        Hero.UpdateWithHeroId(heroId);
        OnClick_Fight();
    }
    #endregion
}
