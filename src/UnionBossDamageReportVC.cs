/*
 * A popup that shows the result of one union boss attack: boss name, damage, contribution gained
 * and, optionally, a reward item. Show fills these values and then activates the object.
 */
using System.Collections.Generic;
using M4u;
using XLua;


[Hotfix]
public class UnionBossDamageReportVC : M4uContextMonoBehaviour
{
    private bool inited;

    private M4uProperty<long> damage = new M4uProperty<long>();
    public long Damage { get { return damage.Value; } set { damage.Value = value; } }

    private M4uProperty<int> contribution = new M4uProperty<int>();
    public int Contribution { get { return contribution.Value; } set { contribution.Value = value; } }

    private M4uProperty<string> bossName = new M4uProperty<string>();
    public string BossName { get { return bossName.Value; } set { bossName.Value = value; } }

    public ItemVM rewardItem { get; set; }

    /// <summary>
    /// The ItemVM is created on the first Show only, so later calls reuse the same bound reward
    /// item.
    /// </summary>
    void TryInit()
    {
        if (inited)
            return;

        inited = true;

        rewardItem = new ItemVM();
    }

    public void Show(string _bossName, long _damage, int _contribution, List<ThingGroup> tg)
    {
        TryInit();

        BossName = _bossName;
        Damage = _damage;
        Contribution = _contribution;

        // Only the first ThingGroup is shown. A null or empty list leaves the reward item with
        // whatever an earlier Show set.
        if (tg != null && tg.Count > 0)
        {
            rewardItem.SetData(tg[0]);
        }

        gameObject.SetActive(true);
    }
}
