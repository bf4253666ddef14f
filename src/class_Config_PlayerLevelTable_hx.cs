/// <summary>
/// The player rank table ("playerlvlist"). maxPlayerLevel is the highest player_level in it,
/// worked out by func_Parse_hx.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_PlayerLevelTable_hx
{
    public class_Config_PlayerLevelEntry_hx[] array;
    public int maxPlayerLevel;

    public void func_Parse_hx()
    {
        maxPlayerLevel = 0;
        for (int i = 0; i < array.Length; i++)
        {
            array[i].func_Parse_hx();
            if (array[i].player_level > maxPlayerLevel)
            {
                maxPlayerLevel = array[i].player_level;
            }
        }
    }

    /// <summary>
    /// The daily salary of the given rank, or 0 when the table has no such rank.
    /// </summary>
    public int func_Findsalary_hx(int level)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].player_level == level)
            {
                return array[i].salary;
            }
        }
        return 0;
    }
}
