using System;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Creates the player's role on the logic server with the chosen name and head. The caller writes
/// the name and head into the record itself on success; a player record in the reply replaces the
/// local one first.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CreateRoleHandler : HttpRequestHandler
{
    public override string subAddress { get { return "createrole"; } }

    public delegate void Delegate(bool success);

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        public string name;
        /// <summary>
        /// Same numbering as SexType: 0 unknown, 1 male, 2 female.
        /// </summary>
        public int sex;
        public string iconId;
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        public class_PlayerRecord_Main_hx record;

        public void Set()
        {
            // A reply without a record keeps the record loaded by login_server.
            if (record != null)
            {
                RecordManager.Inst.playerRecord = record;
                RecordManager.rec.lastUpdateTime = NetConfigManager.Inst.SimServerTime;
                RecordManager.Inst.func_UpdateRecord_hx();
            }
        }
    }

    Delegate del;
    PostBody postBody;

    public CreateRoleHandler(string _name, int _sex, string _iconId, Delegate _del = null)
    {
        postBody = new PostBody();
        postBody.name = _name;
        postBody.sex = _sex;
        postBody.iconId = _iconId;
        string data = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(data);
        del = _del ?? new Delegate(success => { });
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
