/// <summary>
/// Texts of the text table (config_TextRes), by key.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public static class TextRes
{
    /// <summary>The text of the key, or the key itself when the table has none.</summary>
    public static string Get(string key)
    {
        return Get(key, key);
    }

    /// <summary>The text of the key, or missing when the table has none.</summary>
    public static string Get(string key, string missing)
    {
        var table = ConfigManager.Inst.config_TextRes;
        string value;
        if (table != null && table.dict != null && table.dict.TryGetValue(key, out value))
        {
            return value;
        }
        return missing;
    }

    /// <summary>The introduction of a resource, under the key ResIntro_ and its name.</summary>
    public static string GetResIntro(ResourceType type)
    {
        return Get("ResIntro_" + type);
    }
}
