/*
 * Fills one reward card either for a hero, with its icon, gained property name, amount and miracle
 * flag, or for a wife, and switches the hero and wife backgrounds so only one of them is active.
 */
using M4u;
using UnityEngine;
using XLua;

///多个角色道具转换后获得的奖励显示
[Hotfix]
public class MultiRoleReward_CardVC : M4uContextMonoBehaviour {
    public GameObject bgHero;
    public GameObject bgWife;
    public M4uProperty<string> propName = new M4uProperty<string>();
    public M4uProperty<int> propRewardNumber = new M4uProperty<int>();
    public M4uProperty<bool> isMiracle = new M4uProperty<bool>();
    public M4uProperty<Sprite> image = new M4uProperty<Sprite>();
    public M4uProperty<Sprite> bg = new M4uProperty<Sprite>();

    public string PropName {
        get { return propName.Value; }
        set { propName.Value = value; }
    }

    public int PropRewardNumber {
        get { return propRewardNumber.Value; }
        set { propRewardNumber.Value = value; }
    }

    public bool IsMiracle {
        get { return isMiracle.Value; }
        set { isMiracle.Value = value; }
    }

    public Sprite Image {
        get { return image.Value; }
        set { image.Value = value; }
    }

    public Sprite Bg {
        get { return bg.Value; }
        set { bg.Value = value; }
    }

    public void SetDataForHero (string heroId, HeroPropertyType prop, int rewardNumber, bool _isMiracle) {
        class_Config_HeroEntry_hx hero = ConfigManager.Inst.FindHero (heroId);
        // When the hero is not in config the icon is left unchanged, which on a reused card is the
        // previous sprite.
        if (hero != null) {
            Image = hero.GetIcon ();
        }

        PropName = CommonFunctions.GetHeroPropName (prop);
        PropRewardNumber = rewardNumber;
        IsMiracle = _isMiracle;

        bgHero.SetActive (true);
        bgWife.SetActive (false);
    }

    public void SetDataForWife (string wifeId, int intimacy, int atrraction) {
        Config_WifeTable.Entry wife = ConfigManager.Inst.FindWife (wifeId);
        if (wife != null) {
            Image = wife.iconTexture;
        }

        // Intimacy takes priority: intimacy 2 with attraction 3 shows intimacy 2, while intimacy 0
        // with attraction 3 shows attraction 3.
        PropName = intimacy > 0 ? TextRes.Get ("WifePropName_Intimacy") : TextRes.Get ("WifePropName_Attraction");

        PropRewardNumber = intimacy > 0 ? intimacy : atrraction;

        // Wife cards never show the miracle mark.
        IsMiracle = false;

        bgHero.SetActive (false);
        bgWife.SetActive (true);
    }
}
