/// <summary>
/// The hero book table ("booklist"), looked up through ConfigManager.FindBook.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class Config_HeroBookTable
{
    public class_Config_HeroBookEntry_hx[] array;
}
