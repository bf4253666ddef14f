/// <summary>
/// The "guide" design table (新手引导), loaded as a table into ConfigManager.config_TutorTable.
/// Nothing in the game reads its rows, so it declares no fields.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_TutorEntry_hx
{
}
