/// <summary>
/// One hero level: exp is the copper it costs to rise from this level to the next.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_HeroLevelEntry_hx
{
    public int level;
    public int exp;
}
