// Stand-ins for the analytics and SDK test-screen libraries: TalkingDataGA and MsgCenter only log
// what they are given.
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnEvent(string actionId, Dictionary<string, object> parameters = null)
    {
        // Only the action id is logged and the parameters are ignored, so no event reaches
        // TalkingData.
        Debug.Log("TalkingData event " + actionId);
    }
}

public class MsgCenter
{
    static void Log(string what) { Debug.Log("MsgCenter " + what); }
    public void initWithConfig() { Log("init"); }
    public void login() { Log("login"); }
    public void exit() { Log("exit"); }
    public void createRole(string roleName, string roleId, string serverId) { Log("createRole " + roleName); }
    public void addExtenData(string key, string value) { Log("extend " + key); }
    public void submitExtendData() { Log("submitExtendData"); }
    public void cleanExtenData() { Log("cleanExtenData"); }
    public void upgradeRole(string roleName, string level, string desc, string extendStr) { Log("upgradeRole " + roleName); }
    public void reportOptData(string roleName, string roleId, string level, string type, string desc, string extendStr) { Log("reportOptData " + roleName); }
    public void userCenter() { Log("userCenter"); }
    public void changeAccount() { Log("changeAccount"); }
    public void showFloatMenu() { Log("showFloatMenu"); }
    public void hideFloatMenu() { Log("hideFloatMenu"); }
    public void payFixed(string itemName, string itemId, int amount, int count, string callBackInfo) { Log("pay " + itemId + ": not paid"); }
    public void OnDestory() { Log("destroy"); }
}
