using System;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Asks the pay server (subAddress "banana") for an order of the web pay page: the reply's code
/// ("1000" when the order is made), the page's address and the order number.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BananaHandler : HttpRequestHandler
{
    public override ServerType serverType { get { return ServerType.PayServer; } }
    public override string subAddress { get { return "banana"; } }

    public delegate void Delegate(bool success, class_RetBody_hx payInfo);

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        public string productId;
        public string uid;
        public int serverId;
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_RetBody_hx
    {
        public string code;
        public string url;
        public string order;
    }

    Delegate del;

    public BananaHandler(string _productId, Delegate _del)
    {
        PostBody postBody = new PostBody();
        postBody.productId = _productId;
        postBody.uid = RecordManager.rec.uid;
        postBody.serverId = NetConfigManager.Inst.logicServerInfo.id;
        request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(postBody));
        del = _del;
    }

    /// <summary>
    /// The body is handed on whatever the status; an empty one becomes an order without a code, so
    /// no page opens.
    /// </summary>
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        class_RetBody_hx retBody = JsonConvert.DeserializeObject<class_RetBody_hx>(jsonStr) ?? new class_RetBody_hx();
        del(statusCode == 1000, retBody);
    }
}
