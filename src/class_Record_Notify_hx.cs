/*
 * Two announcement records. class_Record_Notify_hx is a serializable message with a start time,
 * title and body. class_Bulletin_hx adds a server group and an end time, and carries neither the
 * Serializable nor the Hotfix attribute.
 */
using System;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_Notify_hx
{
    public string id;
    public long startTime;            //message 公告出现时间
    public string name;               //Title的显示    
    public string msg;                //内容
}

public class class_Bulletin_hx
{
    public string id;             //配置表主鍵
    public string name;           //標題，公告名稱
    public string active_server;  //應在哪個server_group顯示
    public long startTime;       //開始時間
    public long endTime;         //結束時間
    public string msg;            //內容

}
