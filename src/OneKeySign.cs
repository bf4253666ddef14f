/*
 * Requests a one-key account for this device from the login server using a fixed channel id. A
 * successful reply's account name and password are saved locally, with a message shown when the
 * server reset an existing account's password.
 */
using System;
using UnityEngine;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class OneKeySign : HttpRequestHandler
{
    public override ServerType serverType {
        get {
            return ServerType.LoginServer;
        }
    }
    public override string subAddress => "oneKeySign";

    public delegate void Delegate(bool success);

    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        public string ac;
        public string pw;
        //1代表服务器存在同名账号并替换了密码
        public int mode; 
        public void Set()
        {
            LocalSaveManager.Inst.accountName = ac;
            LocalSaveManager.Inst.password = pw;
            if(mode == 1)
            {
                MessageVC.Show("发现存在的账号，已重置密码");
            }
        }
    }

    Delegate del;

    /// <summary>
    /// Sends form fields instead of a JSON body, and keeps the callback as given with no default.
    /// </summary>
    public OneKeySign(Delegate _del)
    {
        string deviceInfo = SystemInfo.deviceUniqueIdentifier;
        Debug.LogFormat("FastRegister deviceInfo = {0}", deviceInfo);

        request.AddField("channel_id", "1000");
        request.AddField("device_info", deviceInfo);

        this.del = _del;
    }

    /// <summary>
    /// A success status always reports true, even when the reply deserializes to null and nothing
    /// is saved.
    /// </summary>
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            var retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            if (retBody != null)
            {
                retBody.Set();
            }
            del(true);
        }
        else
        {
            del(false);
        }
    }

    /// <summary>
    /// Does nothing, so the callback is never invoked on this path.
    /// </summary>
    public override void FakeHandle()
    {

    }
}
