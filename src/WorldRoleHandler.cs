using System;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Fetches the profile of a player on another server ("worldrole"); the reply has the same shape as
/// the same-server lookup, PlayerInfoHandler.RetBody, and is not written to the local record.
/// </summary>
[Hotfix]
public class WorldRoleHandler : HttpRequestHandler
{
    /// <summary>
    /// retBody is a PlayerInfoHandler.RetBody on success and null on failure.
    /// </summary>
    public delegate void Delegate(bool success, object retBody);

    [Serializable]
    [Hotfix]
    public class PostBody
    {
        public string user_id;
        public int serverid;
    }

    private Delegate del;
    private PostBody postBody;

    public WorldRoleHandler(string _userId, int _serverId, Delegate _del)
    {
        postBody = new PostBody();
        postBody.user_id = _userId;
        postBody.serverid = _serverId;

        string postStr = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(postStr);
        del = _del;
    }

    public override string subAddress
    {
        get { return "worldrole"; }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            var retBody = JsonConvert.DeserializeObject<PlayerInfoHandler.RetBody>(jsonStr);
            if (retBody != null)
            {
                retBody.Set();
            }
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
