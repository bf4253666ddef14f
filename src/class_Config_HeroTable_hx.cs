/// <summary>
/// The hero table ("teamlist"), looked up through ConfigManager.FindHero.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_HeroTable_hx
{
    public class_Config_HeroEntry_hx[] array;

    public void func_Parse_hx()
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i].func_Parse_hx();
        }
    }

    /// <summary>
    /// How many heroes in the table have the given hero type.
    /// </summary>
    public int CountHeroByType(int heroType)
    {
        int count = 0;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].hero_type == heroType)
            {
                count++;
            }
        }
        return count;
    }
}
