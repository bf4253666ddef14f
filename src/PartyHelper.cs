/*
 * Maps a party size to its display name: 10 and 50 get localized names, and any other size gets a
 * fixed fallback text.
 */
using UnityEngine;
using UnityEngine.Assertions;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public static class PartyHelper
{
    public static string GetPartyNameBySize(int _size)
    {
        string result = "神秘数据";

        if(10 == _size)
        {
            result = TextRes.Get("Party_PartyName_Family", "家宴");
        }
        else if(50 == _size)
        {
            result = TextRes.Get("Party_PartyName_Goverment", "官宴");
        }

        return result;
    }
}
