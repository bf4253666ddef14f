/*
 * Shows one hero's card in the boss battle list. The fight and recover buttons are chosen from the
 * hero's entry in the player's boss_heroMap. SetData loads the hero model and toggles the two
 * buttons. TryInit makes sure the model exists whichever of Awake and SetData runs first.
 */
using M4u;
using XLua;
using UnityEngine.UI;

///<summary>
/// 魔王战武将卡
///</summary>
[Hotfix(HotfixFlag.Stateless)]
public class BossHeroCardVC : M4uContextMonoBehaviour
{
    M4uProperty<int> heroStat = new M4uProperty<int>();

    /// <summary>
    /// 武将数据模型 HeroVM
    /// </summary>
    public HeroVM Hero { get; set; }
    public Button fightButton;
    public Button recoverButton;

    /// <summary>
    /// 0普通，1魔神化
    /// </summary>
    public int HeroStat
    {
        get { return heroStat.Value; }
        set { heroStat.Value = value; }
    }

    bool inited;

    /// <summary>
    /// BossHeroListVM calls SetData on cards cloned from an inactive prefab before it activates
    /// them. Awake has not run at that point, so both paths must be able to create the model.
    /// </summary>
    void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Hero = new HeroVM(string.Empty);
        }
    }

    void Awake()
    {
        TryInit();
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="heroId">武将ID</param>
    public void SetData(string heroId)
    {
        TryInit();
        Hero.UpdateWithHeroId(heroId);
        bool isFightActive = false;
        bool isRecoverActive = false;

        System.Collections.Generic.Dictionary<string, int> boss_heroMap = RecordManager.Inst.playerRecord.battleMap.boss_heroMap;
        // A hero missing from the map gets neither button, and HeroStat keeps whatever value it
        // had before.
        if (boss_heroMap.ContainsKey(heroId))
        {
            HeroStat = boss_heroMap[heroId];
            // States 0 and 2 allow fighting. Any other value allows only recovering.
            if (HeroStat == 0 || HeroStat == 2)
            {
                isFightActive = true;
                isRecoverActive = false;
            }
            else
            {
                isFightActive = false;
                isRecoverActive = true;
            }
        }

        if (fightButton.gameObject.activeSelf != isFightActive)
        {
            fightButton.gameObject.SetActive(isFightActive);
        }

        if (recoverButton.gameObject.activeSelf != isRecoverActive)
        {
            recoverButton.gameObject.SetActive(isRecoverActive);
        }
    }

    public void OnClick_Fight()
    {

    }

    public void OnClick_Recover()
    {

    }
}
