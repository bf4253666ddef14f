/*
 * Shows the damage ranking and the latest kill entry for one union boss. SetData stores the boss
 * record and config, then SetRankData builds one row per ranked player sorted by damage, and
 * SetKillData fills the killer fields from the boss log.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using M4u;
using XLua;

[Hotfix]
public class UnionBossRankVC : M4uContextMonoBehaviour
{
    private M4uProperty<string> killerName = new M4uProperty<string>();
    public string KillerName { get { return killerName.Value; } set { killerName.Value = value; } }

    private M4uProperty<string> bossName = new M4uProperty<string>();
    public string BossName { get { return bossName.Value; } set { bossName.Value = value; } }

    private M4uProperty<int> unionExp = new M4uProperty<int>();
    public int UnionExp { get { return unionExp.Value; } set { unionExp.Value = value; } }

    private M4uProperty<class_Record_UnionBossMapEntry_hx.BossMode> mode = new M4uProperty<class_Record_UnionBossMapEntry_hx.BossMode>();
    public class_Record_UnionBossMapEntry_hx.BossMode Mode { get { return mode.Value; } set { mode.Value = value; } }

    class_Record_UnionBossMapEntry_hx data;
    class_Config_UnionBossTable_hx.class_Entry_hx bossCfg;

    public UIItemAlloter alloter;
    public RankEntryVC myInfo;

    public void SetData(class_Record_UnionBossMapEntry_hx _data, class_Config_UnionBossTable_hx.class_Entry_hx _bossCfg)
    {
        data = _data;
        bossCfg = _bossCfg;

        Mode = data.mode;

        SetRankData();
        SetKillData();
    }


    /// <summary>
    /// Sorts by hurt, highest first: for example, 500 comes before 300. Equal hurt returns 0, and
    /// List.Sort is unstable, so tied players can come out in any order.
    /// </summary>
    int CompareRankEntry(string aKey, string bKey)
    {
        var a = data.rank[aKey];
        var b = data.rank[bKey];

        if (a.hurt > b.hurt)
            return -1;

        if (a.hurt < b.hurt)
            return 1;

        return 0;
    }

    void SetRankData()
    {
        alloter.ResetAllItems();

        // Ranks start at 1 and go up by one per row even when hurt is tied, so tied players get
        // different ranks.
        int index = 1;

        var names = new List<string>(data.rank.Keys);
        names.Sort(CompareRankEntry);

        for (int i = 0; i < names.Count; i++)
        {
            var e = data.rank[names[i]];
            var go = alloter.MakeNewItem();
            var vc = go.GetComponent<RankEntryVC>();

            vc.SetData(index, e);

            // myInfo is set only when the player's uid is a key in rank; otherwise it keeps what
            // it showed before.
            if (names[i] == RecordManager.rec.uid)
            {
                myInfo.SetData(index, e);
            }

            index += 1;
        }
    }

    void SetKillData()
    {
        // An empty log leaves KillerName, BossName and UnionExp as an earlier call set them.
        if (data.bossLog.Count == 0)
            return;

        // The killer name comes from the last log entry, while the experience shown comes from the
        // boss config, not from the log.
        var e = data.bossLog[data.bossLog.Count - 1];

        KillerName = e.name;
        BossName = bossCfg.name;
        UnionExp = bossCfg.exp;

    }
}
