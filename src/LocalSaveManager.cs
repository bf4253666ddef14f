/*
 * Typed getters and setters over Unity's PlayerPrefs, where each property reads and writes one
 * fixed key. Strings read as empty when absent, and bools are stored as the ints 1 and 0. The
 * setters only change PlayerPrefs in memory, and Save is what writes them to disk. The
 * recent-account list is stored as one newline-joined string, capped at five entries, newest
 * first. DeleteAllData wipes every key, then writes the account keys back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings and one-time flags kept on the device in PlayerPrefs, one key for each.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class LocalSaveManager
{
    /// <summary>
    /// These public key names have no typed property here, so callers read and write them through
    /// GetString, GetInt or GetBool.
    /// </summary>
    public const string UNLOCK_ALL_MODULES_KEY = "UNLOCK_ALL_MODULES";
    public const string LAST_UNLOCK_PRISONER_ID = "LAST_UNLOCK_PRISONER_ID";
    public const string AUTO_RELIEVE_COPPER = "AUTO_RELIEVE_COPPER";
    public const string AUTO_RELIEVE_FOOD = "AUTO_RELIEVE_FOOD";
    public const string AUTO_RELIEVE_VALUE = "AUTO_RELIEVE_VALUE";
    const string RECENT_ACCOUNTS = "recentAccounts";
    /// <summary>
    /// For example, adding a sixth account to a full list of five drops the oldest, the one at
    /// index 5 after the insert.
    /// </summary>
    const int MAX_RECENT_ACCOUNTS = 5;
    /// <summary>The account keys, which DeleteAllData keeps.</summary>
    static readonly string[] accountKeys = { "accountName", "password", RECENT_ACCOUNTS };

    /// <summary>
    /// Created on first use of Inst. Every instance reads the same PlayerPrefs.
    /// </summary>
    static LocalSaveManager _sInst = null;
    public static LocalSaveManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = new LocalSaveManager();
            }
            return _sInst;
        }
    }

    /// <summary>
    /// accountName and password are two of accountKeys, so DeleteAllData keeps them.
    /// </summary>
    public string accountName { get { return GetString("accountName"); } set { SetString("accountName", value); } }
    public string password { get { return GetString("password"); } set { SetString("password", value); } }
    public string prevUID { get { return GetString("prevUID"); } set { SetString("prevUID", value); } }
    public string unlockWife { get { return GetString("unlockWife"); } set { SetString("unlockWife", value); } }

    /// <summary>
    /// soundSwitch is the one flag that reads true while its key is unset.
    /// </summary>
    public bool soundSwitch { get { return GetBool("soundSwitch", true); } set { SetBool("soundSwitch", value); } }
    public bool fastBattle { get { return GetBool("fastBattle", false); } set { SetBool("fastBattle", value); } }
    public bool localMode { get { return GetBool("localMode", false); } set { SetBool("localMode", value); } }
    public bool testTutorial { get { return GetBool("testTutorial", false); } set { SetBool("testTutorial", value); } }
    public bool quickSDKLogin { get { return GetBool("quickSDKLogin", false); } set { SetBool("quickSDKLogin", value); } }
    public bool isCdk { get { return GetBool("isCdk", false); } set { SetBool("isCdk", value); } }
    public bool needPlayInitialStory { get { return GetBool("needPlayInitialStory", false); } set { SetBool("needPlayInitialStory", value); } }
    public bool isChild { get { return GetBool("isChild", false); } set { SetBool("isChild", value); } }
    public bool isDu { get { return GetBool("isDu", false); } set { SetBool("isDu", value); } }
    public bool isLian { get { return GetBool("isLian", false); } set { SetBool("isLian", value); } }
    public bool isMarry { get { return GetBool("isMarry", false); } set { SetBool("isMarry", value); } }
    public bool isWife { get { return GetBool("isWife", false); } set { SetBool("isWife", value); } }
    public bool isVisit { get { return GetBool("isVisit", false); } set { SetBool("isVisit", value); } }
    public bool isYamen { get { return GetBool("isYamen", false); } set { SetBool("isYamen", value); } }
    public bool isUnion { get { return GetBool("isUnion", false); } set { SetBool("isUnion", value); } }

    public string GetString(string key)
    {
        // A missing key yields an empty string, never null.
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public void SetString(string key, string value)
    {
        // Null is stored as empty, so a later GetString returns an empty string rather than null.
        PlayerPrefs.SetString(key, value ?? string.Empty);
    }

    public int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public bool GetBool(string key, bool defaultValue)
    {
        // Any nonzero int reads as true; a key set to 2 through SetInt gives true.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }

    /// <summary>The accounts that logged in here, newest first.</summary>
    public List<string> getRecentAccounts()
    {
        string saved = GetString(RECENT_ACCOUNTS);
        // An empty value gives an empty list rather than a list holding one empty name.
        return string.IsNullOrEmpty(saved) ? new List<string>() : new List<string>(saved.Split('\n'));
    }

    public void AddRecentAccount(string ac)
    {
        var list = getRecentAccounts();
        // Removing first means a repeat login moves that account to the front instead of listing
        // it twice.
        list.Remove(ac);
        list.Insert(0, ac);
        if (list.Count > MAX_RECENT_ACCOUNTS)
        {
            list.RemoveRange(MAX_RECENT_ACCOUNTS, list.Count - MAX_RECENT_ACCOUNTS);
        }
        SetString(RECENT_ACCOUNTS, string.Join("\n", list.ToArray()));
        // Writes to disk straight away, so the list survives even if Save is never called again.
        Save();
    }

    /// <summary>Forgets the previous player's data; the account keys stay.</summary>
    public void DeleteAllData()
    {
        var kept = new Dictionary<string, string>();
        foreach (var key in accountKeys)
        {
            // The values are read before DeleteAll, which would otherwise erase them.
            kept[key] = GetString(key);
        }
        PlayerPrefs.DeleteAll();
        foreach (var pair in kept)
        {
            // A key that was unset before now holds an empty string, and GetString cannot tell the
            // two apart.
            SetString(pair.Key, pair.Value);
        }
        Save();
    }
}
