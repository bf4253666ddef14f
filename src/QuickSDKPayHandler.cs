/*
 * Sends the product id as a JSON body to "quicksdkpay". On status 1000, the same value as
 * ReturnCode.EnumSuccess, it hands the reply, parsed as RetBody, to the delegate; on any other
 * status it hands over false and null.
 */
using System;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Asks the logic server (subAddress "quicksdkpay") for an order number of a QuickSDK payment of one
/// product.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class QuickSDKPayHandler : HttpRequestHandler
{
    public override string subAddress { get { return "quicksdkpay"; } }

    public delegate void Delegate(bool success, object retBody);

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        public string productId;
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        public string order;
    }

    Delegate del;

    public QuickSDKPayHandler(string _productId, Delegate _del)
    {
        PostBody postBody = new PostBody();
        postBody.productId = _productId;
        // The body is serialized once here, so the product id cannot change after construction.
        request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(postBody));
        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == 1000)
        {
            // The caller gets the RetBody as object and must cast it to read order.
            del(true, JsonConvert.DeserializeObject<RetBody>(jsonStr));
        }
        else
        {
            del(false, null);
        }
    }
}
