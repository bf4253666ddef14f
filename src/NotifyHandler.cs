/*
 * Asks for pending notifications with an empty JSON body. It stores the returned map on
 * RecordManager and raises a show flag when the map has entries.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class NotifyHandler : HttpRequestHandler
{
    public override string subAddress => "notify";

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        public void Set()
        {
        }
    }

    private System.Action<bool> del;
    private PostBody postBody;
    public NotifyHandler(System.Action<bool> _del = null)
    {
        postBody = new PostBody();
        string jsonStr = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(jsonStr);
        this.del = _del ?? new System.Action<bool>(success => { });
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            // The stored data is replaced even when the reply is null.
            var data = JsonConvert.DeserializeObject<Dictionary<string, class_Record_Notify_hx>>(jsonStr);

            RecordManager.Inst.notifyData = data;

            if(data != null && data.Count > 0)
            {
                // The flag is only ever set true here; clearing it is left to other code.
                RecordManager.Inst.needShowNotify = true;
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
