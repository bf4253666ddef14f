/// <summary>
/// The hero skill level table ("critlist"), shared by both skill types and looked up through
/// ConfigManager.FindHeroSkillLevel.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_HeroSkillLevelTable_hx
{
    public class_Config_HeroSkillLevelEntry_hx[] array;
}
