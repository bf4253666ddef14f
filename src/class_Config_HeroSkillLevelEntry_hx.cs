/// <summary>
/// One hero skill level: the crit chance and crit damage it gives (fractions, 0.125 is 12.5%)
/// and the skill exp it costs to rise to the next level.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_HeroSkillLevelEntry_hx
{
    public int level;
    public float crit_change;
    public float crit_damage;
    public int exp;
}
