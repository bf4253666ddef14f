/// <summary>
/// One stage of a campaign chapter; level is the stage number inside the chapter, both
/// one-based.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_StageEntry_hx
{
    public int chapter;
    public int level;
    public string level_name;
}
