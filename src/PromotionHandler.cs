using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Promotes the player to the next title ("promotion"). The reply names the new title level and the
/// resources left, the official exp spent on it included, and is written into the record.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class PromotionHandler : HttpRequestHandler
{
    public override string subAddress { get { return "promotion"; } }

    public delegate void Delegate(bool success);

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody { }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        public int guanzhiLevel;
        public Dictionary<string, long> resource;

        public void Set()
        {
            RecordManager.rec.guanzhiLevel = guanzhiLevel;
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    Delegate del;

    public PromotionHandler(Delegate _del)
    {
        string data = JsonConvert.SerializeObject(new PostBody());
        request.RawData = Encoding.UTF8.GetBytes(data);
        del = _del;
    }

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

    public override void FakeHandle()
    {
        del(true);
    }
}
