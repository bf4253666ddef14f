using M4u;

/// <summary>
/// Bindable view of one hero in a yamen battle (the player's own hero or an enemy's), filled from
/// the battle record of the yamen or of the cross-server yamen.
/// </summary>
[XLua.Hotfix]
public class YamenHeroVM : M4uContext
{
    public string heroId = string.Empty;

    M4uProperty<long> hp = new M4uProperty<long>();

    /// <summary>
    /// 生命值: the hero's hp from its battle record.
    /// </summary>
    public long Hp
    {
        get { return hp.Value; }
        set { hp.Value = value; }
    }

    public void SetData(string _heroId, class_Record_YamenMap_hx.class_YamenHero_hx rec)
    {
        heroId = _heroId;
        Hp = rec.hp;
    }

    public void SetData(string _heroId, class_Record_gvgYamenMap_hx.class_YamenHero_hx rec)
    {
        heroId = _heroId;
        Hp = rec.hp;
    }
}
