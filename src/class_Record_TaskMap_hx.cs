/*
 * Serializable task record. Every field starts as an empty collection, an empty string or a new
 * day count map, so an object created with new has no null members.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_TaskMap_hx
{
    public List<long> ManTaskData = new List<long>();
    public string ManTaskReward = string.Empty;

    public class_Record_DayCountMap_hx DayCountMap = new class_Record_DayCountMap_hx();

    #region 累计任务
    public List<long> SnCountData = new List<long>();
    public List<int> SnCountReward = new List<int>();
    #endregion
}
