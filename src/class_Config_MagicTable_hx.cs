/// <summary>
/// The campaign "magiclist" design table. It is loaded but nothing in the game reads its rows, so
/// it declares no fields.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_MagicTable_hx
{
}
