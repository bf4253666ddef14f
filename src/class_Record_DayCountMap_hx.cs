/*
 * Serializable daily count record: a point total, int data, and string lists for activity claims
 * and rewards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_DayCountMap_hx
{
    public int point;
    public List<int> data;
    public List<string> active;                 // 活跃度领取情况
    public List<string> reward;
}
