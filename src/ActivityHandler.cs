using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Requests of the activity module (subAddress "activity"): the running activities the home reply
/// carries, and buying in the limited mall (buystore).
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityHandler : HttpRequestHandler
{
    public override string subAddress { get { return "activity"; } }

    public enum Module
    {
        buystore,
    }

    public delegate void Delegate(bool success, object ret);

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            public int type;
            public int level;
            public string id;
            public int num;
            public string activityId;
            public string mallId;
        }
        public string module;
        public Extension extension = new Extension();
    }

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

    /// <summary>
    /// A mall purchase: the mall's bought counts (keyed by mall id), the resources and items after
    /// it.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_BuyStore
    {
        public Dictionary<string, int> store;
        public Dictionary<string, long> resource;
        public Dictionary<string, int> props;

        public void Set()
        {
            if (store != null)
            {
                foreach (var item in store)
                {
                    RecordManager.rec.activityMap.store[item.Key] = item.Value;
                }
            }
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_SetProps_hx(props);
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    Delegate del;
    Module module;

    public ActivityHandler(Module _module, int _type, int _level, string _id, int _num, string _activityId, Delegate _del, string _mallId = "")
    {
        module = _module;
        PostBody postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.extension.type = _type;
        postBody.extension.level = _level;
        postBody.extension.id = _id;
        postBody.extension.num = _num;
        postBody.extension.activityId = _activityId;
        postBody.extension.mallId = _mallId;
        request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(postBody));
        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        object retBody = null;
        if (statusCode == 1000 && module == Module.buystore)
        {
            RetBody_BuyStore body = JsonConvert.DeserializeObject<RetBody_BuyStore>(jsonStr);
            if (body != null)
            {
                body.Set();
            }
            retBody = body;
        }
        if (del != null)
        {
            del(statusCode == 1000, retBody);
        }
    }
}
