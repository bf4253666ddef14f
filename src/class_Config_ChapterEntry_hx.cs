using UnityEngine;

/// <summary>
/// One campaign chapter: its title, background and story, and the boss fought at its end.
/// chapter is one-based, while the battle record's chapter is zero-based. The role/text columns hold
/// the story told before the boss fight.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_ChapterEntry_hx : Config_Dialogues
{
    public int chapter;
    public string name;
    public string background;
    public string introduce;
    public string boss_name;
    public long boss_hp;
    public string boss_draw;

    public Sprite bossTexture
    {
        get
        {
            return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.chapterBossPath, boss_draw));
        }
    }
}
