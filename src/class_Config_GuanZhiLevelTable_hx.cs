/// <summary>
/// The "guanzhi_level_table" design table (官职等级). It is loaded but nothing in the game reads
/// its rows (the player levels come from class_Config_PlayerLevelTable_hx), so it declares no
/// fields.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_GuanZhiLevelTable_hx
{
}
