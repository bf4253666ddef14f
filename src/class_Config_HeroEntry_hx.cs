using UnityEngine;

/// <summary>
/// One hero (弟子, ids starting "mk"): names and texts, the images of its normal and alternate
/// (cloth) look, its halo and hero type, and the books (talents) it starts with.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_HeroEntry_hx
{
    public string member_id;
    public string member_name;
    public string member_specialty;
    public string member_icon;
    public string member_icon1;
    public string member_draw;
    public string member_draw1;
    public string member_sound;
    public string member_book;      // book ids, comma separated
    public string speaking;
    public string personal;
    public string introduce;
    public string halo;
    public int hero_type;

    //==========extend field=====
    public string[] member_book_list;
    public int initialTotalTalent;

    public Sprite iconTexture
    {
        get
        {
            return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.heroIconPath, member_icon));
        }
    }

    public Sprite drawTexture
    {
        get
        {
            return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.heroDrawPath, member_draw));
        }
    }

    /// <summary>
    /// The drawing of the alternate look, shown when the hero's record has a Cloth.
    /// </summary>
    public Sprite drawTexture1
    {
        get
        {
            return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.heroDrawPath, member_draw1));
        }
    }

    public Sprite GetIcon()
    {
        return iconTexture;
    }

    /// <summary>
    /// Splits member_book into member_book_list (empty when there is none). A book starts at
    /// level 1, where its score equals its quality, so the initial total talent is the sum of the
    /// books' qualities; books missing from the book table add nothing. The book table must be
    /// loaded first.
    /// </summary>
    public void func_Parse_hx()
    {
        member_book_list = string.IsNullOrEmpty(member_book) ? new string[0] : member_book.Split(',');
        initialTotalTalent = 0;
        for (int i = 0; i < member_book_list.Length; i++)
        {
            class_Config_HeroBookEntry_hx book = ConfigManager.Inst.FindBook(member_book_list[i]);
            if (book != null)
            {
                initialTotalTalent += book.quality;
            }
        }
    }
}
