/*
 * Keeps a chat bar showing the first message of its channel's list in ChatManager.msgList.
 * Enabling clears both texts, subscribes to OnMsgUpdate and asks for recent history, and each
 * later update for the same channel redraws the bar. Clicking opens the chat window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatBarVC : MonoBehaviour
{
    public Text name;

    public Text content;
    
    public GameObject chatWindow;

    //聊天房间等级,可以查看的类型，默认此聊天条为世界聊天条
    public ChatManager.ChatChannel chatChannel = ChatManager.ChatChannel.ServerChannel;

    // 激活时
    void OnEnable()
    {
        name.text = string.Empty;
        content.text = string.Empty;

        // 聊天消息更新
        MonoSingleton<ChatManager>.instance.OnMsgUpdate += OnMsgUpdate;
        MonoSingleton<ChatManager>.instance.GetMoreHistoryMsg(chatChannel, ChatManager.MessageUpdateReason.RecentMsg, false);
    }

    // 命令调用到此后就不再响应消息
    void OnDisable()
    {
        // The singleton can already be gone when this disables during teardown, so unsubscribing
        // is skipped then.
        if (MonoSingleton<ChatManager>.instance != null)
        {
            // 聊天消息更新
            MonoSingleton<ChatManager>.instance.OnMsgUpdate -= OnMsgUpdate;
        }
    }

    public void OnClick()
    {
		TalkingDataGA.OnEvent("OpenChatWindow", null);
        CommonObjects.Inst.chat.Inst.SetActive(true);
    }

    void ShowMsg(ChatManager.ChatMsg _msg)
    {
        // A null message blanks both texts, which is how an empty channel is shown.
        if (_msg == null)
        {
            name.text = string.Empty;
            content.text = string.Empty;
        }
        else
        {
            name.text = (_msg.roleBaseInfo.record_name + ": ");
            content.text = _msg.text;
        }
    }

    void ShowLastMsg()
    {
        Dictionary<ChatManager.ChatChannel, List<ChatManager.ChatMsg>> pMap = MonoSingleton<ChatManager>.instance.msgList;

        // msgList must already hold an entry for this channel, because the dictionary indexer
        // throws for a missing key.
        if (pMap[this.chatChannel].Count > 0)
        {
            this.ShowMsg(pMap[this.chatChannel][0]);
        }
        else
        {
            this.ShowMsg(null);
        }
    }

    public void OnMsgUpdate(ChatManager.ChatChannel _chatChannel, List<ChatManager.ChatMsg> _msgList, ChatManager.MessageUpdateReason _reason)
    {
        // The passed list and reason are not used; the bar rereads msgList for its own channel.
        if (this.chatChannel == _chatChannel)
        {
            this.ShowLastMsg();
        }
    }

    public void OnChannelChanged(ChatManager.ChatChannel channel)
    {

    }
}
