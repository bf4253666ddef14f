using System;
using Newtonsoft.Json;

/// <summary>
/// Asks the login server for the client download address of a version id and hands the address
/// back; an empty string when the server gives none.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ClientDownloadHandler : HttpRequestHandler
{
    public override ServerType serverType { get { return ServerType.LoginServer; } }
    public override string subAddress { get { return "clientdownload"; } }

    public delegate void Delegate(string address);

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        public string address;
    }

    Delegate del;

    public ClientDownloadHandler(int _id, Delegate _del = null)
    {
        request.AddField("id", _id.ToString());
        del = _del ?? new Delegate(address => { });
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        // The caller only needs an address to show, so a failed request still calls back, with an
        // empty address.
        string address = string.Empty;
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            var retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            if (retBody != null && retBody.address != null)
            {
                address = retBody.address;
            }
        }
        del(address);
    }

    public override void FakeHandle()
    {
        del(string.Empty);
    }
}
