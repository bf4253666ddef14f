/*
 * Requests another player's base profile by user id from the "player_base_info" endpoint and
 * passes the decoded RetBody to a typed callback. The constructor serializes the user id into a
 * UTF-8 JSON body. On success, func_Handle_hx deserializes the reply and calls RetBody.Set, which
 * is empty, so the record held by RecordManager is not touched.
 */
using System;

using XLua;

using UnityEngine;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Text;

using System.Security.Cryptography;

[Hotfix]
public class PlayerInfoHandler : HttpRequestHandler
{
    [Serializable]
    [Hotfix]
    public class RetBody
    {
        public void Set()
        {
        }
        public long guanzhiExp;
        public long force;
        public string uid;
        public long power;
        public string recordName;
        public long intelligence;
        public string iconId;
        public long intimacySn;
        public long political;
        public string kingIdc;
        public long charm;
        public int vipLevel;
        public int guanzhiLevel;
        public int stage;
        public string union;
    }
    private Action<bool, RetBody> del;
    private PostBody postBody; 
    public PlayerInfoHandler(string _user_id, Action<bool, RetBody> _del)
    {
        postBody = new PostBody();
        postBody.user_id = _user_id;

        string postStr = JsonConvert.SerializeObject(postBody);

        request.RawData = System.Text.Encoding.UTF8.GetBytes(postStr);
        del = _del;
    }
    [Serializable]
    [Hotfix]
    public class PostBody
    {
        public string user_id;
    }
    //实现基类中的抽象接口
    public override string subAddress
    {
        get
        {
            return "player_base_info";
        }
    }
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            var retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);

            if(retBody != null)
            {
                retBody.Set();
            }

            // A reply that deserializes to null is still reported with success true; only a
            // non-success status reports (false, null).
            del(true, retBody);
        }
        else
        {
            del(false, null);
        }
    }

    public override void FakeHandle()
    {
        del(true, null);
    }
}
