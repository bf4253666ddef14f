/*
 * Requests the home snapshot from the logic server with an empty JSON body and spreads the reply
 * into the client's records. On a success code the reply is deserialized into RetBody, and
 * RetBody.Set copies each section that is present into RecordManager and the task and activity
 * handlers. The callback then receives true; any other code gives false. Set runs before the
 * callback, so listeners already see the updated records. Offline, FakeHandle reports true without
 * touching any record.
 */
using System.Collections.Generic;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class HomeInfoHandler : HttpRequestHandler
{
    public override string subAddress { get { return "home"; } }
    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody { }

    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetPay
    {
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Record
        {
            public int fistPayReward;
            public int vipLevel;
            public class_Record_ChargeMap_hx chargeMap;
        }

        public Dictionary<string, long> resource;
        public Record record;
    }

    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        [System.Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class RET_ACTIVITY
        {
            public Dictionary<string, string> GROUP;
            public ActivityHandler.RetBody_Enter ENTER;
            public Dictionary<string, RankHandler.RetBody_Get> RANKINFO;
        }

        [System.Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class RET_TASK
        {
            public TaskHandler.RetBody_Main_Enter TASK_1;
            public class_Record_DayCountMap_hx TASK_2;
            public TaskHandler.RetBody_ACV_Enter TASK_3;
        }

        public WifeHandler.RetBody_islock WIFE;

        public RET_TASK TASK;

        public RET_ACTIVITY ACTIVITY;

        public Dictionary<string, class_Record_XgsrEvent_hx> XGSR;
        public GVG gvg;
        public RetPay pay;

        /// <summary>
        /// Each section is applied only if the server sent it, except XGSR, which is assigned even
        /// when null. The two update calls at the end run after all assignments, so they see the
        /// complete new state.
        /// </summary>
        public void Set()
        {
            if(gvg != null)
            {
                RecordManager.Inst.gvg = gvg;
            }
            if (WIFE != null)
            {
                WIFE.Set();
            }
            if(TASK != null)
            {
                if(TASK.TASK_1 != null)
                {
                    TASK.TASK_1.Set();
                }
                if(TASK.TASK_2 != null)
                {
                    RecordManager.rec.taskMap.DayCountMap = TASK.TASK_2;
                }
                if(TASK.TASK_3 != null)
                {
                    TASK.TASK_3.Set();
                }
            }
            if(ACTIVITY != null)
            {
                // A missing group key clears the stored value to an empty string instead of
                // keeping the old one. For example, GROUP {"1":"g7"} sets the daily charge reward
                // to "g7" and both other groups to empty.
                if (ACTIVITY.GROUP != null && ACTIVITY.GROUP.ContainsKey("1"))
                {
                    RecordManager.Inst.currentLoopDailyChargeReward = ACTIVITY.GROUP["1"];
                }
                else
                {
                    RecordManager.Inst.currentLoopDailyChargeReward = string.Empty;
                }
                if(ACTIVITY.GROUP != null && ACTIVITY.GROUP.ContainsKey("4"))
                {
                    RecordManager.Inst.currentLoopActivityTaskGroup = ACTIVITY.GROUP["4"];
                }
                else
                {
                    RecordManager.Inst.currentLoopActivityTaskGroup = string.Empty;
                }
                if (ACTIVITY.GROUP != null && ACTIVITY.GROUP.ContainsKey("3"))
                {
                    RecordManager.Inst.currentShopMallGroup = ACTIVITY.GROUP["3"];
                }
                else
                {
                    RecordManager.Inst.currentShopMallGroup = string.Empty;
                }
                if (ACTIVITY.ENTER != null)
                {
                    // IAPManager.Init follows ENTER.Set and runs only when the activity entry data
                    // arrived.
                    ACTIVITY.ENTER.Set();
                    IAPManager.Inst.Init();
                }
                if (ACTIVITY.RANKINFO != null)
                {
                    // Rank entries are merged key by key: keys in the reply overwrite stored ones,
                    // and other stored keys remain.
                    foreach (var item in ACTIVITY.RANKINFO)
                    {
                        RecordManager.Inst.activityRankInfo[item.Key] = item.Value;
                    }
                }
            }
            if (pay != null)
            {
                if (pay.record != null)
                {
                    RecordManager.rec.fuliMap.fistPayReward = pay.record.fistPayReward;
                    RecordManager.rec.chargeMap = pay.record.chargeMap;
                    RecordManager.rec.vipLevel = pay.record.vipLevel;
                }
                if(pay.resource != null)
                {
                    RecordManager.Inst.func_SetRes_hx(pay.resource);
                }
            }
            // Assigned unconditionally, so a reply without XGSR leaves the list null.
            RecordManager.Inst.xgsrEventList = XGSR;
            RecordManager.Inst.func_UpdateRecord_hx();
            RecordManager.Inst.UpdateTaskRecord();
        }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            var retBody = Newtonsoft.Json.JsonConvert.DeserializeObject<RetBody>(jsonStr);
            retBody.Set();
            del(true);
            return;
        }
        else
        {
            del(false);
        }
    }

    public override void FakeHandle()
    {
        del(true);
    }
    private System.Action<bool> del;
    /// <summary>
    /// Serializing the empty PostBody yields "{}", which is sent as the UTF-8 request body. The
    /// base constructor has already created the request by the time this body runs.
    /// </summary>
    public HomeInfoHandler(System.Action<bool> _del = null)
    {
        postBody = new PostBody();
        string data = Newtonsoft.Json.JsonConvert.SerializeObject(postBody);
        request.RawData = System.Text.Encoding.UTF8.GetBytes(data);
        del = _del;
    }
    PostBody postBody;
}
