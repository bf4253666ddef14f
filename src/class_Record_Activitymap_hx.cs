/*
 * Serializable per-activity task record with counters, per-task int lists and store counts, all
 * keyed by string.
 */
using System;
using System.Collections.Generic;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_Activitymap_hx
{
    public Dictionary<string, long> tasksn;
    public string activityId;
    public string taskId;
    public Dictionary<string, List<int>> task;
    public Dictionary<string, int> store;
}
