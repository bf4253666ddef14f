/// <summary>
/// The asset folders under Resources that sprites, textures and sounds are loaded from.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public static class PathDef
{
    /// <summary>
    /// Each folder is relative, with no leading or trailing slash, so MakePath can join it to a
    /// name with a single "/".
    /// </summary>
    public const string achievementIconPath = "achievement/icon";
    public const string activityBGPath = "activity/bg";
    public const string bgmPath = "bgm";
    public const string bookImagePath = "book/image";
    public const string chapterBGPath = "chapter/bg";
    public const string chapterBossPath = "chapter/boss";
    public const string playerClothPath = "player/cloth";
    public const string roleIconPath = "role/icon";
    public const string roleDrawPath = "role/draw";
    /// <summary>
    /// The child textures are split four ways, by adult or minor and by female or male; the caller
    /// picks the folder.
    /// </summary>
    public const string childAdultTexturePath_Female = "child/adult/texture/female";
    public const string childAdultTexturePath_Male = "child/adult/texture/male";
    public const string childMinorTexturePath_Female = "child/minor/texture/female";
    public const string childMinorTexturePath_Male = "child/minor/texture/male";
    public const string dialogueBGTexturePath = "dialogue/bg/texture";
    public const string eventBGPath = "event/bg";
    public const string haloIconPath = "halo/icon";
    public const string heroDrawPath = "hero/draw";
    public const string heroEliteImagePath = "hero/elite/image";
    public const string heroIconPath = "hero/icon";
    public const string heroLevelLimitIconPath = "hero/level/limit/icon";
    public const string heroSoundPath = "hero/sound";
    public const string iapIconPath = "iap/icon";
    public const string itemIconPath = "item/icon";
    public const string kingClothPath = "king/cloth";
    public const string partyGiftIconPath = "party/gift/icon";
    public const string playerHeadPath = "player/head";
    /// <summary>
    /// The Mongolian-army and alliance-boss folders sit at different depths, plot/mongolia and
    /// union/boss, so each keeps its own constant.
    /// </summary>
    public const string plotMongoliaPath = "plot/mongolia";
    public const string predictBGPath = "predict/bg";
    public const string resIconPath = "res/icon";
    public const string travelBuildingBGPath = "travel/building/bg";
    public const string travelBuildingIconPath = "travel/building/icon";
    public const string unionBossPath = "union/boss";
    public const string unionBuildIconPath = "union/build/icon";
    public const string vipIconPath = "vip/icon";
    public const string wifeBGPath = "wife/bg";
    public const string wifeDrawPath = "wife/draw";
    public const string wifeSexDrawPath = "wife/sex/draw";
    public const string wifeSoundPath = "wife/sound";
    public const string yamenBoostIconPath = "yamen/boost/icon";

    /// <summary>An asset's path: its folder and its name.</summary>
    public static string MakePath(string folder, string name)
    {
        // For example, MakePath(itemIconPath, "1001") gives "item/icon/1001". A null or empty name
        // concatenates as empty, giving "item/icon/". Nothing checks that the folder or name
        // exists or strips slashes, so a name starting with "/" yields a double slash.
        return folder + "/" + name;
    }
}
