using System;
using System.Collections.Generic;

/// <summary>
/// The player's side of the chat: signs in to the chat server, joins a channel (the server's world
/// room) and keeps each channel's messages, newest first, telling listeners when a list changes.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ChatManager : MonoSingleton<ChatManager>
{
    public enum ChatChannel
    {
        /// <summary>世界频道: everyone on the same game server.</summary>
        ServerChannel,
    }

    public enum LoginStatus
    {
        /// <summary>Never asked to sign in.</summary>
        None,
        /// <summary>Asked, but not signed in (the request is on its way or failed).</summary>
        Unlogin,
        Success,
    }

    public enum MessageUpdateReason
    {
        RecentMsg,
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RoleBaseInfo
    {
        public string uid;
        public string record_name;
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class ChatMsg
    {
        public string id;
        public string text;
        /// <summary>Send time, in server seconds.</summary>
        public long time;
        public RoleBaseInfo roleBaseInfo = new RoleBaseInfo();
    }

    public delegate void MsgUpdateDelegate(ChatChannel _channel, List<ChatMsg> _msgList, MessageUpdateReason _reason);

    /// <summary>Raised with a channel's whole list each time it is fetched.</summary>
    public MsgUpdateDelegate OnMsgUpdate;

    public LoginStatus serverStatus = LoginStatus.None;
    public LoginStatus channelStatus = LoginStatus.None;
    public ChatChannel currentChannel = ChatChannel.ServerChannel;

    /// <summary>Every channel has a list from the start; index 0 is the latest message.</summary>
    public Dictionary<ChatChannel, List<ChatMsg>> msgList = MakeEmptyMsgList();

    private static Dictionary<ChatChannel, List<ChatMsg>> MakeEmptyMsgList()
    {
        var map = new Dictionary<ChatChannel, List<ChatMsg>>();
        foreach (ChatChannel channel in Enum.GetValues(typeof(ChatChannel)))
        {
            map[channel] = new List<ChatMsg>();
        }
        return map;
    }

    /// <summary>
    /// Signs in to the chat server as the current player, forgetting what an earlier sign-in held;
    /// on success joins the current channel.
    /// </summary>
    public void Login()
    {
        msgList = MakeEmptyMsgList();
        serverStatus = LoginStatus.Unlogin;
        channelStatus = LoginStatus.None;

        ChatHandler handler = new ChatHandler(ChatHandler.Module.login, string.Empty, 0, (success, ret) =>
        {
            if (success)
            {
                serverStatus = LoginStatus.Success;
                LoginChannel(currentChannel);
            }
            else
            {
                serverStatus = LoginStatus.Unlogin;
            }
        });
        handler.func_Send_hx();
    }

    /// <summary>
    /// Joins a channel once signed in; the reply's recent messages become the channel's list.
    /// </summary>
    public void LoginChannel(ChatChannel _channel)
    {
        if (serverStatus != LoginStatus.Success)
        {
            return;
        }

        currentChannel = _channel;
        channelStatus = LoginStatus.Unlogin;
        ChatHandler handler = new ChatHandler(ChatHandler.Module.channel, GetRoom(_channel), 0, (success, ret) =>
        {
            if (success)
            {
                channelStatus = LoginStatus.Success;
                SetMsgs(_channel, ret.msgs, false);
                RaiseMsgUpdate(_channel, MessageUpdateReason.RecentMsg);
            }
            else
            {
                channelStatus = LoginStatus.Unlogin;
            }
        });
        handler.func_Send_hx();
    }

    /// <summary>
    /// Fetches a channel's messages: with _more the ones older than the oldest held, otherwise the
    /// latest. Before the channel is joined the list held is reported as it is.
    /// </summary>
    public void GetMoreHistoryMsg(ChatChannel _channel, MessageUpdateReason _reason, bool _more)
    {
        if (serverStatus != LoginStatus.Success || channelStatus != LoginStatus.Success)
        {
            RaiseMsgUpdate(_channel, _reason);
            return;
        }

        List<ChatMsg> held = msgList[_channel];
        long before = (_more && held.Count > 0) ? held[held.Count - 1].time : 0;
        ChatHandler handler = new ChatHandler(ChatHandler.Module.history, GetRoom(_channel), before, (success, ret) =>
        {
            if (success)
            {
                SetMsgs(_channel, ret.msgs, _more);
            }
            RaiseMsgUpdate(_channel, _reason);
        });
        handler.func_Send_hx();
    }

    /// <summary>
    /// The server's world room, from the chosen server's settings; its id when the room is not set.
    /// </summary>
    private string GetRoom(ChatChannel _channel)
    {
        ServerInfo server = NetConfigManager.Inst.currentServerInfo;
        if (server == null)
        {
            return string.Empty;
        }
        if (!string.IsNullOrEmpty(server.leancloud_world))
        {
            return server.leancloud_world;
        }
        return server.id.ToString();
    }

    /// <summary>
    /// Replaces a channel's list, or with _append adds the messages not yet held; the list is kept
    /// newest first.
    /// </summary>
    private void SetMsgs(ChatChannel _channel, List<ChatMsg> _msgs, bool _append)
    {
        List<ChatMsg> list = _append ? msgList[_channel] : new List<ChatMsg>();
        if (_msgs != null)
        {
            foreach (ChatMsg msg in _msgs)
            {
                if (msg == null)
                {
                    continue;
                }
                if (msg.roleBaseInfo == null)
                {
                    msg.roleBaseInfo = new RoleBaseInfo();
                }
                if (!string.IsNullOrEmpty(msg.id) && list.Exists(m => m.id == msg.id))
                {
                    continue;
                }
                list.Add(msg);
            }
        }
        // Stable sort, newest first.
        List<ChatMsg> sorted = new List<ChatMsg>(list);
        sorted.Sort((a, b) =>
        {
            int byTime = b.time.CompareTo(a.time);
            return byTime != 0 ? byTime : list.IndexOf(a).CompareTo(list.IndexOf(b));
        });
        msgList[_channel] = sorted;
    }

    private void RaiseMsgUpdate(ChatChannel _channel, MessageUpdateReason _reason)
    {
        if (OnMsgUpdate != null)
        {
            OnMsgUpdate(_channel, msgList[_channel], _reason);
        }
    }
}
