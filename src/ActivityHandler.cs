using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Requests of the activity module (subAddress "activity"): an activity's ranking and its rank
/// reward, exchanging a halo hero, claiming an activity-task step and buying in the limited mall;
/// and the running activities that the home reply carries.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityHandler : HttpRequestHandler
{
    public override string subAddress { get { return "activity"; } }

    /// <summary>Sent as the module string via ToString.</summary>
    public enum Module
    {
        rankinfo,
        rankreward,
        unlockHero,
        taskreward,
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
            /// <summary>Activity-task type and step level of a taskreward.</summary>
            public int type;
            public int level;
            /// <summary>The halo-hero row of an unlockHero.</summary>
            public string key;
            public int num;
            /// <summary>The activity the request is about.</summary>
            public string activityId;
            /// <summary>The mall row of a buystore.</summary>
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

    /// <summary>Reply of a rank-reward claim: what it gave and the new totals.</summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_RankReward
    {
        public List<ThingGroup> rewards = new List<ThingGroup>();
        public Dictionary<string, long> resource;
        public Dictionary<string, int> props;

        public void Set()
        {
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_SetProps_hx(props);
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    /// <summary>Reply of a hero exchange: the items left and the hero it unlocked.</summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_UnlockHero
    {
        public Dictionary<string, int> props;
        public Dictionary<string, class_Record_Hero_hx> unlock_hero;

        public void Set()
        {
            RecordManager.Inst.func_SetProps_hx(props);
            if (unlock_hero != null)
            {
                foreach (KeyValuePair<string, class_Record_Hero_hx> hero in unlock_hero)
                {
                    if (!RecordManager.rec.heroMap.ContainsKey(hero.Key))
                    {
                        RecordManager.rec.heroMap.Add(hero.Key, hero.Value);
                    }
                }
            }
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    /// <summary>
    /// Reply of an activity-task claim: the new totals. The request body is needed because the reply
    /// does not say which step was claimed; the step's level is kept under its type as claimed.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_TaskReward
    {
        public Dictionary<string, long> resource;
        public Dictionary<string, int> props;

        public void Set(PostBody _postBody)
        {
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_SetProps_hx(props);
            var activityMap = RecordManager.rec.activityMap;
            if (activityMap.task == null)
            {
                activityMap.task = new Dictionary<string, List<int>>();
            }
            string type = _postBody.extension.type.ToString();
            if (!activityMap.task.ContainsKey(type))
            {
                activityMap.task.Add(type, new List<int>());
            }
            if (!activityMap.task[type].Contains(_postBody.extension.level))
            {
                activityMap.task[type].Add(_postBody.extension.level);
            }
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    /// <summary>
    /// Reply of a mall purchase: the mall's bought counts (keyed by mall id), the resources and items
    /// after it.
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
    PostBody postBody;

    public ActivityHandler(Module _module, int _type, int _level, string _key, int _num, string _activityId, Delegate _del, string _mallId)
    {
        postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.extension.type = _type;
        postBody.extension.level = _level;
        postBody.extension.key = _key;
        postBody.extension.num = _num;
        postBody.extension.activityId = _activityId;
        postBody.extension.mallId = _mallId;
        string data = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(data);
        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode != (int)ReturnCode.EnumSuccess)
        {
            del(false, null);
            return;
        }
        // The module sent decides the reply shape.
        object ret = null;
        if (postBody.module == Module.rankinfo.ToString())
        {
            ret = JsonConvert.DeserializeObject<RankHandler.RetBody_Get>(jsonStr);
        }
        else if (postBody.module == Module.rankreward.ToString())
        {
            var retBody = JsonConvert.DeserializeObject<RetBody_RankReward>(jsonStr);
            retBody.Set();
            ret = retBody;
        }
        else if (postBody.module == Module.unlockHero.ToString())
        {
            var retBody = JsonConvert.DeserializeObject<RetBody_UnlockHero>(jsonStr);
            retBody.Set();
            ret = retBody;
        }
        else if (postBody.module == Module.taskreward.ToString())
        {
            var retBody = JsonConvert.DeserializeObject<RetBody_TaskReward>(jsonStr);
            retBody.Set(postBody);
            ret = retBody;
        }
        else if (postBody.module == Module.buystore.ToString())
        {
            var retBody = JsonConvert.DeserializeObject<RetBody_BuyStore>(jsonStr);
            retBody.Set();
            ret = retBody;
        }
        del(true, ret);
    }

    /// <summary>Reports success with no body and touches no saved state.</summary>
    public override void FakeHandle()
    {
        del(true, null);
    }
}
