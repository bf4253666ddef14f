/*
 * Logs an account into the login server and prepares the server list. The three constructors post
 * different form fields: account and password, a typed account, or a single data field. Each adds
 * device, channel and client version, plus a state field when logging into the test server. A
 * successful reply stores bulletins and account info and blocks outdated clients with an update
 * prompt. It then selects the purchase method and rebuilds NetConfigManager's server list, sorted
 * by id, before reporting success.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class LoginHandler : HttpRequestHandler
{
    /// <summary>
    /// Makes the base constructor build the URL from login_server.
    /// </summary>
    public override ServerType serverType { get { return ServerType.LoginServer; } }
    public override string subAddress { get { return "login"; } }
    public delegate void LoginHandlerDelegate(bool success, int statusCode, object obj);
    LoginHandlerDelegate del;
    string ac;
    public LoginHandler(string _ac, string pw, LoginHandlerDelegate _del = null)
	{
        ac = _ac;
        request.AddField("ac", ac);
        request.AddField("pw", pw);
        request.AddField("device_info", SystemInfo.deviceUniqueIdentifier);
        request.AddField("channel_id", NetConfigManager.Inst.channelId);
        request.AddField("version", NetConfigManager.Inst.client_version.ToString());
        Debug.Log("LoginHandler====>_ac:" + _ac);
        if (GameManager.Inst.LoginToTestServer)
        {
            request.AddField("state", "2");
        }
        del = _del;
	}

    /// <summary>
    /// The pw form field is posted as the fixed value "QC", whatever the pw argument holds.
    /// </summary>
    public LoginHandler(string tp, string _ac, string pw, LoginHandlerDelegate _del = null)
    {
        ac = _ac;
        request.AddField("tp", tp);
        request.AddField("ac", ac);
        request.AddField("pw", "QC");
        request.AddField("device_info", SystemInfo.deviceUniqueIdentifier);
        request.AddField("channel_id", NetConfigManager.Inst.channelId);
        request.AddField("version", NetConfigManager.Inst.client_version.ToString());
        
        Debug.Log("LoginHandler====>TP:"+ tp + "====>ac"+ ac);
        if (GameManager.Inst.LoginToTestServer)
        {
            request.AddField("state", "2");
        }
        del = _del;
    }

    /// <summary>
    /// Sends the whole login payload in the single data field.
    /// </summary>
    public LoginHandler(string _ac, LoginHandlerDelegate _del = null)
    {
        ac = _ac;
        Debug.Log("LoginHandler====>data:" + _ac);
        request.AddField("data", ac);
        request.AddField("device_info", SystemInfo.deviceUniqueIdentifier);
        request.AddField("channel_id", NetConfigManager.Inst.channelId);
        request.AddField("version", NetConfigManager.Inst.client_version.ToString());
        if (GameManager.Inst.LoginToTestServer)
        {
            request.AddField("state", "2");
        }
        del = _del;
    }
    void GetDownloadAddress(int _id)
    {
        ClientDownloadHandler cdh = new ClientDownloadHandler(_id, (obj) => {
            ShowVersionNotice(obj);
        });
        cdh.func_Send_hx();
    }

    static string GetDefaultClienDownloadtAddress()
    {
        return string.Format("https://itunes.apple.com/app/id{0}", NetConfigManager.Inst.app_id);
    }

    /// <summary>
    /// Choosing yes opens the store page built from app_id; choosing no quits the application.
    /// </summary>
    public static void ShowVersionNotice(string _address)
    {
        ConfirmWindowVC.Show("你的游戏版本过旧，点击确定前往更新", (bool yes) => {
            if (yes)
            {
                Application.OpenURL(GetDefaultClienDownloadtAddress());
            }
            else
            {
                Application.Quit();
            }
        }, ConfirmWindowVC.Style.YesAndNo);
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        Debug.Log("statusCode：" + statusCode);
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            LoginResponse retBody = Newtonsoft.Json.JsonConvert.DeserializeObject<LoginResponse>(jsonStr);
            RecordManager.Inst.bulletin = retBody.bulletin;
            LocalSaveManager.Inst.isCdk = retBody.isCdk;
            LocalSaveManager.Inst.AddRecentAccount(ac);
            // An outdated client gets the update prompt and a failure callback with code 0, and
            // the server list is left untouched.
            if (NetConfigManager.Inst.client_version < retBody.version.vsersion)
            {
                ShowVersionNotice(string.Empty);
                del(false, 0, null);
                return;
            }
            // An empty eat_method keeps the current method; a name that is not an EatMethod member
            // falls back to Apple.
            if (!string.IsNullOrEmpty(retBody.eat_method))
            {
                try
                {
                    IAPManager.Inst.eatMethod = (IAPManager.EatMethod)System.Enum.Parse(typeof(IAPManager.EatMethod), retBody.eat_method);
                    Debug.Log("Eat method: " + IAPManager.Inst.eatMethod.ToString());
                }
                catch (System.Exception) 
                {
                    IAPManager.Inst.eatMethod = IAPManager.EatMethod.Apple;
                }
            }
            NetConfigManager.Inst.lastUsedServerId = retBody.lastId;
            // The list is cleared and refilled from the dictionary values, so the keys are ignored
            // and the order comes only from the sort.
            NetConfigManager.Inst.serverList.Clear();
            foreach(var item in retBody.servers)
            {
                NetConfigManager.Inst.serverList.Add(item.Value);
            }
            
            NetConfigManager.Inst.serverList.Sort(SortServerById);
            del(true, statusCode, retBody);
        }
        else
        {
            del(false, statusCode, null);
        }
    }

    /// <summary>
    /// Sorts ascending by id, e.g. ids 3, 1, 2 become 1, 2, 3.
    /// </summary>
    int SortServerById(ServerInfo a, ServerInfo b)
    {
        if (a.id < b.id)
        {
            return -1;
        }
        else if (a.id > b.id)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Offline, two local servers replace the list and the callback gets code 1000 with no response
    /// object.
    /// </summary>
    public override void FakeHandle()
    {
        Debug.Log("Login complete! (fake");
        NetConfigManager.Inst.serverList.Clear();
        ServerInfo a = new ServerInfo();
        a.name = "九重天";
        a.id = 1;
        a.location = "0.0.0.0";
        ServerInfo b = new ServerInfo();
        b.name = "五丈绫";
        b.id = 2;
        b.location = "0.0.0.0";
        NetConfigManager.Inst.serverList.Add(a);
        NetConfigManager.Inst.serverList.Add(b);
        del(true, 1000, null);
    }
}
