/// <summary>
/// One stage of a campaign chapter; level is the stage number inside the chapter, both
/// one-based. The role/text columns hold the story told before its fights.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_StageEntry_hx : Config_Dialogues
{
    public int chapter;
    public int level;
    public string level_name;
}
