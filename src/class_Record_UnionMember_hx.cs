/*
 * Two serializable union member records. The short form has name, group, uid, build and
 * contribution counts. The detail form adds power, login time, icon id and guanzhi level.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_UnionMember_hx
{
    public string recordName;
    public int group;       // 军团组   group    
    public string uid;
    public string build;
    public int gxSn;
    public int gxLast;
}

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_UnionMember_Detail_hx
{
    // 战斗力  军团职位  军团组  建设值   贡献值
    public string recordName;
    public long power;
    public int group;
    public string build;
    public int gxSn;

    public long loginTime;
    public string iconId; // 头像ID
    public int guanzhiLevel;
    public string uid;
    public int gxLast;
}
