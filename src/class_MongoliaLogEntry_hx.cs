/*
 * Serializable ranking log row whose uid packs the player name, wave name and item id;
 * func_Parse_hx splits uid to fill the readable fields.
 */
using System;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_MongoliaLogEntry_hx
{
    // <userId>_<waveName>_<itemId>
    public string uid;
    public int rank;
    public string playerName;
    public string waveName;
    public string itemName;
    public string kingIdc;

    public void func_Parse_hx()
    {
        // Exactly three parts are required; for example "p_w1_i9" gives playerName "p" and
        // waveName "w1". Any other count leaves all three fields unchanged. itemName also keeps
        // its old value when the item id is not found.
        var parts = uid.Split('_');
        if (parts.Length == 3)
        {
            playerName = parts[0];
            waveName = parts[1];
            var item = ConfigManager.Inst.FindItem(parts[2]);
            if (item != null)
            {
                itemName = item.name;
            }
        }
    }
}
