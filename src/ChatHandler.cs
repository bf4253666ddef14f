using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

//【Login】  登录聊天服务器
//	{ "module": "login", "extension": { "uid": "玩家uid", "name": "玩家名", "room": "", "before": 0 } }
//【Channel】  进入聊天房间，回复房间里最近的消息
//	{ "module": "channel", "extension": { "uid": "...", "name": "...", "room": "房间id", "before": 0 } }
//【History】  取房间里更早的消息：before为已有最早消息的时间，0表示取最近的消息
//	{ "module": "history", "extension": { "uid": "...", "name": "...", "room": "房间id", "before": 1500000000 } }
//  回复: { "msgs": [ { "id": "...", "text": "...", "time": 1500000000, "roleBaseInfo": { "uid": "...", "record_name": "..." } } ] }

/// <summary>
/// Requests to the chat server (NetConfigManager.chat_server), made for ChatManager. They run in the
/// background: no loading cover and no error popup.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ChatHandler : HttpRequestHandler
{
    public override ServerType serverType { get { return ServerType.ChatServer; } }
    public override string subAddress { get { return "chat"; } }

    public enum Module
    {
        login,
        channel,
        history,
    }

    public delegate void Delegate(bool success, RetBody ret);

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        public string module;

        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            public string uid;
            public string name;
            public string room;
            public long before;
        }

        public Extension extension = new Extension();
    }

    /// <summary>The messages of a room; empty when the reply has none.</summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        public List<ChatManager.ChatMsg> msgs = new List<ChatManager.ChatMsg>();
    }

    Delegate del;
    PostBody postBody;

    public ChatHandler(Module _module, string _room, long _before, Delegate _del = null)
    {
        showLoading = false;
        postBody = new PostBody();
        postBody.module = _module.ToString();
        if (RecordManager.rec != null)
        {
            postBody.extension.uid = RecordManager.rec.uid;
            postBody.extension.name = RecordManager.rec.recordName;
        }
        postBody.extension.room = _room ?? string.Empty;
        postBody.extension.before = _before;
        string data = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(data);
        del = _del ?? new Delegate((success, ret) => { });
    }

    public override bool IsPrintErrCode()
    {
        return false;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            RetBody retBody = null;
            if (!string.IsNullOrEmpty(jsonStr))
            {
                retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            }
            if (retBody == null)
            {
                retBody = new RetBody();
            }
            if (retBody.msgs == null)
            {
                retBody.msgs = new List<ChatManager.ChatMsg>();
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
        del(true, new RetBody());
    }
}
