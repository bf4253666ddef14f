/// <summary>
/// The campaign stage table ("stagelist"), looked up through ConfigManager.FindStage.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_StageTable_hx
{
    public class_Config_StageEntry_hx[] array;

    /// <summary>
    /// The rows are used as loaded; there is nothing to derive.
    /// </summary>
    public void func_Parse_hx()
    {
    }
}
