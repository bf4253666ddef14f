/// <summary>
/// The "guanzhi" design object (官职), loaded as one JSON object rather than a table. Nothing in
/// the game reads a field of it yet, so it declares none.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_GuanZhi_hx
{
}
