using System;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Asks the pay server (subAddress "checkbanana") whether the web pay page's order was paid: status
/// 1000 when it was, any other status when it was not.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CheckBananaHandler : HttpRequestHandler
{
    public override ServerType serverType { get { return ServerType.PayServer; } }
    public override string subAddress { get { return "checkbanana"; } }

    public delegate void Delegate(bool paid, class_RetBody_hx retBody);

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        public string order;
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_RetBody_hx
    {
        public string order;
    }

    Delegate del;

    public CheckBananaHandler(string _order, Delegate _del)
    {
        PostBody postBody = new PostBody();
        postBody.order = _order;
        request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(postBody));
        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            del(true, JsonConvert.DeserializeObject<class_RetBody_hx>(jsonStr));
        }
        else
        {
            del(false, null);
        }
    }

    /// <summary>An unpaid order is the caller's message, not an error code.</summary>
    public override bool IsPrintErrCode()
    {
        return false;
    }
}
