/*
 * One row in the union boss list. SetData stores the boss id and record, looks up the boss config
 * and fills the bound fields. The three click handlers open the open-boss, fight or rank panel,
 * reached through CommonObjects.Inst.union, and hand it this row's data.
 */
using M4u;
using UnityEngine;
using XLua;

[Hotfix]
public class UnionBossListItemVC : M4uContextMonoBehaviour
{
    string bossId;
    class_Record_UnionBossMapEntry_hx data;
    class_Config_UnionBossTable_hx.class_Entry_hx cfg;

    private M4uProperty<Sprite> texture = new M4uProperty<Sprite>();
    public Sprite Texture { get { return texture.Value; } set { texture.Value = value; } }

    private M4uProperty<string> name = new M4uProperty<string>();
    public string Name { get { return name.Value; } set { name.Value = value; } }

    private M4uProperty<int> contribution = new M4uProperty<int>();
    public int Contribution { get { return contribution.Value; } set { contribution.Value = value; } }

    private M4uProperty<int> exp = new M4uProperty<int>();
    public int Exp { get { return exp.Value; } set { exp.Value = value; } }

    private M4uProperty<class_Record_UnionBossMapEntry_hx.BossMode> mode = new M4uProperty<class_Record_UnionBossMapEntry_hx.BossMode>();
    public class_Record_UnionBossMapEntry_hx.BossMode Mode { get { return mode.Value; } set { mode.Value = value; } }

    private M4uProperty<long> maxHp = new M4uProperty<long>();
    public long MaxHp { get { return maxHp.Value; } set { maxHp.Value = value; } }

    private M4uProperty<long> hp = new M4uProperty<long>();
    public long Hp { get { return hp.Value; } set { hp.Value = value; } }

    public void SetData(string _bossId, class_Record_UnionBossMapEntry_hx _data)
    {
        bossId = _bossId;
        data = _data;
        cfg = ConfigManager.Inst.config_UnionBossTable.Find(bossId);

        // If no config is found, every property keeps its old value, including mode and hp from
        // the record. bossId and data are still stored, so the buttons act on this row.
        if (cfg != null)
        {
            Texture = cfg.textureRes;
            Name = cfg.name;
            Contribution = cfg.point;
            Exp = cfg.exp;

            Mode = data.mode;
            // Hp is the remaining health (lave) and MaxHp is the record's hp, matching
            // UnionBossFightVC.GetBossInfo.
            Hp = data.lave;
            MaxHp = data.hp;
        }
    }

    public void OnClick_OpenBoss()
    {
        var openVC = CommonObjects.Inst.union.Component.inUnion.boss.openBoss;
        // The open-boss panel receives only the boss id.
        openVC.SetData(bossId);
        openVC.gameObject.SetActive(true);
    }

    public void OnClick_GoBattle()
    {
        var fight = CommonObjects.Inst.union.Component.inUnion.boss.bossFight;
        // SetData runs before activation, so the fight view is initialised for this boss before
        // UnionBossFightVC.OnEnable hides the reports.
        fight.SetData(bossId, data);
        fight.gameObject.SetActive(true);
    }

    public void OnClick_ShowReport()
    {
        var rank = CommonObjects.Inst.union.Component.inUnion.boss.rank;
        // cfg is passed through as it is and can be null when the lookup in SetData failed.
        rank.SetData(data, cfg);
        rank.gameObject.SetActive(true);
    }
}
