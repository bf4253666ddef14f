using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

//【Reward】  领取任务奖励
//	{
//		"module": "reward",
//		"extension": {
//			"type": 1,        1 主线任务 2 每日任务 4 活跃度宝箱
//			"num": 0,
//			"key": ""         每日任务/活跃度宝箱的id，主线任务为空
//		}
//	}

/// <summary>
/// Requests of the task module (main missions, daily tasks, liveness chests, achievements), and the
/// task parts of other replies, which it writes into RecordManager.rec.taskMap.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class TaskHandler : HttpRequestHandler
{
    public override string subAddress { get { return "task"; } }

    public enum Module
    {
        reward,
    }

    /// <summary>extension.type of a main-mission claim.</summary>
    private const int TYPE_MAIN = 1;

    public delegate void Delegate(bool success, object ret);

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        public string module;

        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            public int type;
            public int num;
            public string key;
        }

        public Extension extension = new Extension();
    }

    /// <summary>
    /// Main-mission progress: the condition values and the mission whose reward is next
    /// (empty when every main mission is done).
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_Main_Enter
    {
        public List<long> ManTaskData;
        public string ManTaskReward;

        public void Set()
        {
            if (ManTaskData != null)
            {
                RecordManager.rec.taskMap.ManTaskData = ManTaskData;
            }
            RecordManager.rec.taskMap.ManTaskReward = ManTaskReward ?? string.Empty;
        }
    }

    /// <summary>
    /// Achievement (cumulative task) progress and the claimed marks, one per achievement type.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_ACV_Enter
    {
        public List<long> SnCountData;
        public List<int> SnCountReward;

        public void Set()
        {
            if (SnCountData != null)
            {
                RecordManager.rec.taskMap.SnCountData = SnCountData;
            }
            if (SnCountReward != null)
            {
                RecordManager.rec.taskMap.SnCountReward = SnCountReward;
            }
        }
    }

    /// <summary>What a claim added, for showing the reward.</summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class Add
    {
        public Dictionary<string, long> resource;
        public Dictionary<string, int> props;

        /// <summary>Resources first, then props, each as one thing group.</summary>
        public List<ThingGroup> MakeThingGroupList()
        {
            List<ThingGroup> list = new List<ThingGroup>();
            if (resource != null)
            {
                foreach (KeyValuePair<string, long> pair in resource)
                {
                    list.Add(new ThingGroup(pair.Key, pair.Value));
                }
            }
            if (props != null)
            {
                foreach (KeyValuePair<string, int> pair in props)
                {
                    list.Add(new ThingGroup(pair.Key, pair.Value));
                }
            }
            return list;
        }
    }

    /// <summary>
    /// Reply of a main-mission claim: the new totals, the next mission, and a hero the reward
    /// unlocked.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_Main_Reward
    {
        public Add add;
        public Dictionary<string, long> resource;
        public Dictionary<string, int> props;
        public RetBody_Main_Enter task;
        public Dictionary<string, class_Record_Hero_hx> unlock_hero;

        public void Set()
        {
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_SetProps_hx(props);
            if (task != null)
            {
                task.Set();
            }
            if (unlock_hero != null)
            {
                // A hero already owned keeps its local record.
                foreach (KeyValuePair<string, class_Record_Hero_hx> hero in unlock_hero)
                {
                    if (!RecordManager.rec.heroMap.ContainsKey(hero.Key))
                    {
                        RecordManager.rec.heroMap.Add(hero.Key, hero.Value);
                    }
                }
            }
            RecordManager.Inst.UpdateTaskRecord();
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    /// <summary>
    /// Reply of a daily-task or liveness-chest claim: what was added, the new totals and the day's
    /// counts, whose reward and active lists then hold the claimed id.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_Daily_Reward
    {
        public Add add = new Add();
        public Dictionary<string, long> resource;
        public Dictionary<string, int> props;
        public class_Record_DayCountMap_hx DayCountMap;

        public void Set()
        {
            if (add == null)
            {
                add = new Add();
            }
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_SetProps_hx(props);
            if (DayCountMap != null)
            {
                RecordManager.rec.taskMap.DayCountMap = DayCountMap;
            }
            RecordManager.Inst.UpdateTaskRecord();
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    Delegate del;
    PostBody postBody;

    /// <summary>
    /// _type is the task kind (1 main mission, 2 daily task, 4 liveness chest); _key is the daily
    /// task or chest id.
    /// </summary>
    public TaskHandler(Module _module, int _type, int _num, string _key, Delegate _del = null)
    {
        postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.extension.type = _type;
        postBody.extension.num = _num;
        postBody.extension.key = _key;
        string data = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(data);
        del = _del ?? new Delegate((success, ret) => { });
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            // The task kind sent decides the reply shape.
            if (postBody.extension.type == TYPE_MAIN)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_Main_Reward>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set();
                }
                del(true, retBody);
            }
            else
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_Daily_Reward>(jsonStr) ?? new RetBody_Daily_Reward();
                retBody.Set();
                del(true, retBody);
            }
        }
        else
        {
            del(false, null);
        }
    }

    /// <summary>
    /// Reports success without touching the record; daily claims get an empty reply so that callers
    /// can read its add.
    /// </summary>
    public override void FakeHandle()
    {
        if (postBody.extension.type == TYPE_MAIN)
        {
            del(true, null);
        }
        else
        {
            del(true, new RetBody_Daily_Reward());
        }
    }
}
