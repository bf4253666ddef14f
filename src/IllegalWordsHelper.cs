using System;
using System.Collections.Generic;

/// <summary>
/// Checks player-written text (names, speeches) against the banned-word list of the
/// "illegalwords" design table, rows {"word": "..."}.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class IllegalWordsHelper : MonoSingleton<IllegalWordsHelper>
{
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class Table
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Entry
        {
            public string word;
        }

        public Entry[] array;
    }

    List<string> words = new List<string>();

    /// <summary>
    /// Reloads the list from the "config" bundle; a missing table leaves it empty, so no text is
    /// refused.
    /// </summary>
    public override void Init()
    {
        words = new List<string>();
        var table = ConfigLoader.LoadTableFromResources<Table>("illegalwords");
        if (table == null || table.array == null)
        {
            return;
        }
        foreach (var entry in table.array)
        {
            // An empty word would be contained in every text.
            if (entry != null && !string.IsNullOrEmpty(entry.word))
            {
                words.Add(entry.word);
            }
        }
    }

    /// <summary>
    /// True when the text contains any banned word.
    /// </summary>
    public bool CheckIllegalWords(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        foreach (var word in words)
        {
            if (text.IndexOf(word, StringComparison.Ordinal) >= 0)
            {
                return true;
            }
        }
        return false;
    }
}
