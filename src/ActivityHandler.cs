using System;
using System.Collections.Generic;

/// <summary>
/// Requests of the activity module (subAddress "activity"). Only the part the home reply carries is
/// here so far: the running activities.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityHandler : HttpRequestHandler
{
    public override string subAddress { get { return "activity"; } }

    /// <summary>
    /// The activities now scheduled (keyed by activity id), the activity-task schedule and the loop
    /// count.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_Enter
    {
        public Dictionary<string, class_Record_ActivityDetail_hx> list;
        public class_Record_ActivityTaskMap_hx taskMap;
        public int loop;

        /// <summary>Replaces RecordManager's activity run log with this one.</summary>
        public void Set()
        {
            class_Record_ActivityRunLog_hx runLog = new class_Record_ActivityRunLog_hx();
            runLog.list = list ?? new Dictionary<string, class_Record_ActivityDetail_hx>();
            runLog.taskMap = taskMap;
            runLog.loop = loop;
            RecordManager.Inst.activityRunLog = runLog;
        }
    }
}
