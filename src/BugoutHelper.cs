using UnityEngine;

/// <summary>
/// Crash-report SDK wrapper: tells the reporter which player is signed in. Here it only logs.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public static class BugoutHelper
{
    public static void SetUserInfo(string uid)
    {
        Debug.Log("Bugout user " + uid);
    }
}
