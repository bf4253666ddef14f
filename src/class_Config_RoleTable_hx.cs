/// <summary>
/// The story role table ("rolelist"), looked up through ConfigManager.FindRole.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_RoleTable_hx
{
    public Config_RoleEntry[] array;

    /// <summary>
    /// The rows are used as loaded; there is nothing to derive.
    /// </summary>
    public void func_Parse_hx()
    {
    }
}
