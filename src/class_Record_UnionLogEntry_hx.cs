/*
 * Serializable union log row with time, name, an int type code and an extra string.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using XLua;
//军团日志类
[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_UnionLogEntry_hx
{
    public long time;
    public string name;
    public int tp;
    public string extra;
}
