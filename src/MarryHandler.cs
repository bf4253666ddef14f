/*
 * Builds and handles the marriage requests for the player's children. The constructor fills one
 * shared body, whose unused fields are serialized with their default values. The reply is chosen
 * by the stored Module enum, and each module maps to a RetBody type whose Set merges children,
 * marriage lists and resources into RecordManager. Some Set methods also read postBody to find the
 * child the request was about. Apart from dealsuc and dealreq, func_UpdateRecord_hx runs in
 * func_Handle_hx after Set. For those two it runs inside Set and then again in func_Handle_hx.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json;


//【enter】  进入婚配面板
//	{
//		"module": "enter",
//		"extension": {
//			"key": "userinfo",		//刷新方式 相当于是url
//			"costTp" :		//花费类型（gold、diamond、marryGold）
//		}
//	}

//【refresh_server】  更新服务器借来的可求婚对象
//	{
//		"module": "refresh_server",
//		"extension": {
//			"key": "userinfo",		//刷新方式 相当于是url
//			"costTp" :		//花费类型（gold、diamond、marryGold）
//		}
//	}

//【glod】  魅力值魅返回帅哥/美女的信息
//	{
//		"module": "glod",
//		"extension": {
//			"key": "userinfo",		//魅力值传递 相当于是url
//			"costTp" :		//花费类型（gold、diamond）
//		}
//	}
//【server】  主动去服务器召唤
//	{
//		"module": "server",
//		"extension": {
//			"child_id": "111",		//配置表中的id
//			"costTp" :		//花费类型（gold、diamond）
//		}
//	}
//【cancel】  取消婚配
//	{
//		"module": "cancel",
//		"extension": {
//			"child_id": "111",		//配置表中的id
//		}
//	}
//【specify】  指定一个婚配
//	{
//		"module": "specify",
//		"extension": {
//			"child_id": "111",		//配置表中的id
//			"user_id" :		//当做编号

//		}
//	}

//【dealsuc】  接受婚礼的请求
//	{
//		"module": "dealsuc",
//		"extension": {
//			"user_id": "111",		婚姻id
//			"exc_mode": 1/-1		//1接受婚礼
//		}
//	}

//【dealreq】  拒绝婚礼的请求
//	{
//		"module": "dealreq",
//		"extension": {
//			"user_id": "111",		婚姻id
//			"exc_mode": 1/-1		//-1拒绝婚礼
//		}
//	}
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class MarryHandler : HttpRequestHandler
{
    public override string subAddress => "marry";

    /// <summary>
    /// Member names go out as the module string. The handler routes replies by this enum, stored in
    /// the module field, not by postBody.module.
    /// </summary>
    public enum Module
    {
        enter,
        refresh_server,
        glod,
        server,
        cancel,
        specify,
        dealreq,
        dealsuc,
        servermarry,
    }
    public delegate void Delegate(bool success, object retBody);

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        /// <summary>
        /// One body shape serves every module. For example, cancel sends child_id and leaves
        /// user_id and key null and exc_mode 0, and all of them are still serialized.
        /// </summary>
        public string module;
        [System.Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            public string child_id;
            public string user_id;
            public int exc_mode;
            public string key;
            public string costTp;		//花费类型（gold、diamond、marryGold）
        }
        public Extension extension = new Extension();
    }
    //nil
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        public void Set()
        {
        }
    }
    /// <summary>
    /// Reply to refresh_server and glod. The msg map is not applied by Set, so it reaches the
    /// caller only through the delegate.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_Advertise
    {
        //map[string]OthersChild
        public Dictionary<string, class_Record_OthersChild_hx> msg;

        public Dictionary<string, long> resource;   //跟服务器兼容之前

        /// <summary>
        /// Stamps the requested child with the current simulated server time as its marry refresh
        /// time. It then applies the returned resources.
        /// </summary>
        public void Set(PostBody postBody)
        {
            var child = RecordManager.Inst.func_FindChild_hx(postBody.extension.child_id);
            if (child != null)
            {
                child.marryReresh = NetConfigManager.Inst.SimServerTime;
            }

            if (resource != null)
            {
                RecordManager.Inst.func_SetRes_hx(resource);
            }

            // Without a resource map, a glod request charges the configured gold cost locally
            // instead. For example, with a cost of 100 and gold at 500, gold becomes 400. Other
            // modules change nothing in that case.
            if (resource == null)
            {
                if(postBody.module == Module.glod.ToString())
                {
                    int costGold = ConstantConfigManager.Inst.GetValue<int>("DF_MARRY_REFRENSH_MARRY_COST_GLOD");
                    RecordManager.rec.gold -= costGold;
                }
            }
        }
    }

    /// <summary>
    /// Reply to cancel; the nested add block is parsed but Set does not apply it.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_Cancel
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Add
        {
            public Dictionary<string, int> resource;
            public Dictionary<string, int> props;
        }
        public class_Record_Child_hx record;
        public Dictionary<string, long> resource;   //跟服务器兼容之前
        public Dictionary<string, int> props;   //跟服务器兼容之前

        public Add add;

        /// <summary>
        /// The child entry is only replaced when the id is already in chidrenMap, so a reply can
        /// never add a new child. Resources and props are each applied only when present.
        /// </summary>
        public void Set(PostBody postBody)
        {
            var chidrenMap = RecordManager.rec.chidrenMap;
            if (record != null && chidrenMap.ContainsKey(postBody.extension.child_id))
            {
                chidrenMap[postBody.extension.child_id] = record;
            }

            if (resource != null)
            {
                RecordManager.Inst.func_SetRes_hx(resource);
            }

            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
        }
    }

    /// <summary>
    /// Reply to server and specify; record.chidrenMap carries a single child record despite its
    /// name.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_Apply
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Record
        {
            public class_Record_Child_hx chidrenMap;
        }

        //map[string]OthersChild
        public Record record;

        public Dictionary<string, long> resource;   //跟服务器兼容之前
        public Dictionary<string, int> props;   //跟服务器兼容之前

        /// <summary>
        /// The child entry is replaced only when the id is already present, so a reply never adds
        /// an unknown child. Resources and props are each applied only when sent.
        /// </summary>
        public void Set(PostBody postBody)
        {
            var chidrenMap = RecordManager.rec.chidrenMap;
            if(chidrenMap.ContainsKey(postBody.extension.child_id))
            {
                chidrenMap[postBody.extension.child_id] = record.chidrenMap;
            }

            if (resource != null)
            {
                RecordManager.Inst.func_SetRes_hx(resource);
            }

            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
        }
    }

    /// <summary>
    /// Reply to enter, the full marriage state used to open the panel.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_enter
    {
        //map[string]OthersChild
        public Dictionary<string, class_Record_Child_hx> record;

        public Dictionary<string, long> resource;   //跟服务器兼容之前

        /// <summary>
        /// The initializer remains when the reply omits marryMap, so Set installs an empty
        /// RecordMarry rather than keeping the old one.
        /// </summary>
        public RecordMarry marryMap = new RecordMarry();

        public Dictionary<string, long> child;

        /// <summary>
        /// Replaces marryMap wholesale but merges children by key, adding or overwriting each. The
        /// resource map is passed to func_SetRes_hx without a null check.
        /// </summary>
        public void Set()
        {
            RecordManager.rec.marryMap = marryMap;
            RecordManager.Inst.func_SetRes_hx(resource);
            if (record != null)
            {
                foreach (var item in record)
                {
                    RecordManager.rec.chidrenMap[item.Key] = item.Value;
                }
            }

            //记录提亲失败的
            RecordManager.Inst.marryFailedChildren = child;
        }
    }

    /// <summary>
    /// Reply to both dealsuc and dealreq; the initialized record, add and props keep Set working
    /// when the reply omits those fields.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_dealsuc
    {
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Record
        {
            public Dictionary<string, class_Record_OthersChild_hx> marrySuc;
            public Dictionary<string, class_Record_OthersChild_hx> marryReq;
            public Dictionary<string, class_Record_Child_hx> chidrenMap = new Dictionary<string, class_Record_Child_hx>();
        }
        public Dictionary<string, long> resource;

        public Record record = new Record();

        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Add
        {
            public Dictionary<string, int> props = new Dictionary<string, int>();
        }

        public Add add = new Add();
        public Dictionary<string, int> props = new Dictionary<string, int>();

        /// <summary>
        /// Replaces the success and request lists only when each is sent, so a missing list keeps
        /// the current one. Children are merged by key, then props before resources. It ends with
        /// its own func_UpdateRecord_hx.
        /// </summary>
        public void Set(PostBody postBody)
        {
            ///成功和请求每次返回空的时候修改
            if (record.marrySuc != null)
            {
                RecordManager.rec.marryMap.marrySuc = record.marrySuc;
            }
            if(record.marryReq != null)
            {
                RecordManager.rec.marryMap.marryReq = record.marryReq;
            }


            foreach (var item in record.chidrenMap)
            {
                RecordManager.rec.chidrenMap[item.Key] = item.Value;
            }

            //属性需要放在更新八卦状态之前
            RecordManager.Inst.func_SetProps_hx(props);
            if (resource != null)
            {
                RecordManager.Inst.func_SetRes_hx(resource);
            }

            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    /// <summary>
    /// Reply to servermarry.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_MatchAdvertise
    {
        public Dictionary<string, class_Record_Child_hx> record;

        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Add
        {
            public Dictionary<string, int> props = new Dictionary<string, int>();
        }

        public Add add = new Add();
        public Dictionary<string, int> props = new Dictionary<string, int>();
        public Dictionary<string, long> resource = new Dictionary<string, long>();

        /// <summary>
        /// A null record returns before props and resources are touched. Otherwise only children
        /// already in chidrenMap are overwritten. The props and resource maps start empty when the
        /// reply omits them.
        /// </summary>
        public void Set()
        {
            if(record == null)
            {
                return;
            }
            foreach (var kv in record)
            {
                var children = RecordManager.rec.chidrenMap;
                if (children.ContainsKey(kv.Key))
                {
                    children[kv.Key] = kv.Value;
                }
            }

            RecordManager.Inst.func_SetProps_hx(props);
            RecordManager.Inst.func_SetRes_hx(resource);
        }
    }

    Delegate del;

    /// <summary>
    /// Kept apart from postBody.module and used only for routing in func_Handle_hx.
    /// </summary>
    Module module;
    PostBody postBody;
    /// <summary>
    /// 举办婚礼
    /// </summary>
    public MarryHandler(Module _module, string _child_id, string _user_id, int _exc_mode, string _key, string _costTp, Delegate _del = null)
    {
        // Every field is copied as given, and the body is encoded with Encoding.Default rather
        // than UTF-8.
        this.module = _module;
        postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.extension.child_id = _child_id;
        postBody.extension.user_id = _user_id;
        postBody.extension.exc_mode = _exc_mode;
        postBody.extension.key = _key;
        postBody.extension.costTp = _costTp;
        string jsonStr = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.Default.GetBytes(jsonStr);
        // A no-op delegate replaces a missing callback so each branch can call del directly.
        this.del = _del ?? new Delegate((success, retBody) => { });
    }

    /// <summary>
    /// A success status always reports true, with the typed reply or null. Any other status reports
    /// false with null.
    /// </summary>
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            // Each branch applies its reply only when deserialization produced an object. The
            // delegate is called either way.
            if (module == Module.refresh_server || module == Module.glod)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_Advertise>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set(postBody);
                    RecordManager.Inst.func_UpdateRecord_hx(); ;
                }
                del(true, retBody);
            }
            else if (module == Module.enter)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_enter>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set();
                    RecordManager.Inst.func_UpdateRecord_hx(); ;
                }
                del(true, retBody);
            }
            else if (module == Module.server || module == Module.specify)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_Apply>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set(postBody);
                    RecordManager.Inst.func_UpdateRecord_hx(); ;
                }
                del(true, retBody);
            }
            else if (module == Module.cancel)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_Cancel>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set(postBody);
                    RecordManager.Inst.func_UpdateRecord_hx(); ;
                }
                del(true, retBody);
            }
            else if(module == Module.servermarry)/////PK消息只会通知请求方，因为请求方为胜者。
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_MatchAdvertise>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set();
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                del(true, retBody);
            }
            else if(module == Module.dealsuc || module == Module.dealreq)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_dealsuc>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set(postBody);
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                del(true, retBody);
            }
            else
            {
                var retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set();
                    RecordManager.Inst.func_UpdateRecord_hx(); ;
                }
                del(true, retBody);
            }


        }
        else
        {
            //拒绝婚姻（wonderful协议） 收到1008代表是传给服务器的数据有问题 
            if(statusCode == 1008 && module == Module.dealreq)
            {
                MessageVC.Show("操作失败，提亲请求可能已经失效");
            }
            del(false, null);
        }
    }

    /// <summary>
    /// Reports success with no reply and no state change.
    /// </summary>
    public override void FakeHandle()
    {
        del(true, null);
    }
}
