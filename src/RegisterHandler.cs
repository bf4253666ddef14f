using UnityEngine;

/// <summary>
/// Registers a new account (account name and password) on the login server. The reply carries
/// nothing the client keeps; on success the caller signs in with the same account.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class RegisterHandler : HttpRequestHandler
{
    public override ServerType serverType { get { return ServerType.LoginServer; } }
    public override string subAddress { get { return "register"; } }

    public delegate void Delegate(bool success);
    Delegate del;

    public RegisterHandler(string ac, string pw, Delegate _del = null)
    {
        // Form fields, as the other login-server requests send them.
        request.AddField("ac", ac);
        request.AddField("pw", pw);
        request.AddField("device_info", SystemInfo.deviceUniqueIdentifier);
        request.AddField("channel_id", NetConfigManager.Inst.channelId);
        // A caller may pass null when it does not wait for the result.
        del = _del ?? new Delegate(success => { });
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        del(statusCode == (int)ReturnCode.EnumSuccess);
    }

    public override void FakeHandle()
    {
        del(true);
    }
}
