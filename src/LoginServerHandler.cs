/*
 * Enters a chosen game server and loads the player's record. The constructor posts the credentials
 * along with the id and location of the server found for gs_index. A successful reply replaces the
 * player record, sets the server time offset and registers the user with analytics and crash
 * reporting. It also clears local saves when the user id has changed. The callback receives the
 * status code only on success.
 */
using System.Collections.Generic;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class LoginServerHandler : HttpRequestHandler
{
    public override string subAddress { get { return "login_server"; } }
    public delegate void LoginServerHandlerDelegate(int statusCode);
    LoginServerHandlerDelegate del;

    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class LoginServerRet
    {
        public class_PlayerRecord_Main_hx record;
        public List<string> msg = new List<string>();
        public Extension extension;
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            public long ServerTime;
        }
    }
    public LoginServerHandler(string ac, string pw, int gs_index, LoginServerHandlerDelegate _del = null)
    {
        request.AddField("ac", ac);
        request.AddField("pw", pw);
        request.AddField("device_info", SystemInfo.deviceUniqueIdentifier);
        request.AddField("channel_id", NetConfigManager.Inst.channelId);
        request.AddField("gs_id", NetConfigManager.Inst.FindServerById(gs_index).id.ToString());
        request.AddField("gs_location", NetConfigManager.Inst.FindServerById(gs_index).location);
        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            UnityEngine.Debug.Log("start DeserializeObject");
            LoginServerRet retBody = Newtonsoft.Json.JsonConvert.DeserializeObject<LoginServerRet>(jsonStr);
            if (retBody != null)
            {
                // Any server message marks RecordManager to show it.
                if(retBody.msg.Count > 0)
                {
                    RecordManager.Inst.isShow = true;
                }
                UnityEngine.Debug.Log("Deserialize success");
                RecordManager.Inst.playerRecord = retBody.record;
                RecordManager.rec.lastUpdateTime = NetConfigManager.Inst.SimServerTime;
                // The offset is server time minus the local timestamp, e.g. 5000 from the server
                // and 4990 locally give 10.
                NetConfigManager.Inst.serverTimeOffset = retBody.extension.ServerTime - CommonFunctions.GetTimeStamp(true);

                MonoSingleton<DataStatistics>.instance.SetAccount(retBody.record.uid, retBody.record.recordName, NetConfigManager.Inst.currentServerInfo.id.ToString(), RecordManager.rec.guanzhiLevel);
                
                BugoutHelper.SetUserInfo(retBody.record.uid);
				// A user id different from the last one wipes all local saves before the new id is
				// stored.
				if (retBody.record.uid != LocalSaveManager.Inst.prevUID)
				{
					LocalSaveManager.Inst.DeleteAllData();
					LocalSaveManager.Inst.prevUID = retBody.record.uid;
				}
                SDkManager.Inst.enterGame();
            }
            else
            {
                UnityEngine.Debug.Log("Deserialize failed");
            }
            // Reached for every success code, including when deserialization gave null;
            // non-success codes return without calling del.
            del(statusCode);
        }
    }

    public override void FakeHandle()
    {
        Debug.Log("Login server complete! (fake");
        // Offline, a bundled test record replaces the player record when it loads and parses;
        // otherwise the current record stays. The callback gets 1000 either way.
        var file = Resources.Load<TextAsset>("_Config/test_record");
        if(file != null)
        {
            var pr = Newtonsoft.Json.JsonConvert.DeserializeObject<class_PlayerRecord_Main_hx>(file.text);
            if(pr != null)
            {
                RecordManager.Inst.playerRecord = pr;
            }
        }
        del(1000);
    }
}
