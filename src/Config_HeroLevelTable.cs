/// <summary>
/// The hero level-up table ("lvuplist"), looked up through ConfigManager.FindHeroLevel.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class Config_HeroLevelTable
{
    public class_Config_HeroLevelEntry_hx[] array;
}
