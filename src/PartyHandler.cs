/*
 * Sends a module name plus caller-supplied extension fields to the "party" endpoint and, on
 * success, turns the reply into a RetBody type chosen by that module string. Each type's Set
 * writes its part into RecordManager: party lists and the caller's own party on enter, resources,
 * props and party state on create and join, and store state on reset and purchase. The handler
 * keeps the PostBody it sent because func_Handle_hx dispatches on its module string, and the buy
 * branch reads the purchased slot index from it.
 */
using System;
using System.Collections.Generic;

using XLua;

using UnityEngine;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Text;

using System.Security.Cryptography;
using System.Collections.Generic;

/*******************************
 * 结拜
 * ******************************/

[Hotfix]
public class PartyHandler : HttpRequestHandler
{
    public enum Module
    {
        enter,//进入活动
        create,//创建结拜
        _join,//加入结拜
        search,//查看结拜
        buy,//商店购买
        Rstore,//重置商店
        rank,//排行榜
    }

    private PostBody postBody;
    [Serializable]
    [Hotfix]
    public class PostBody
    {
        [Serializable]
        [Hotfix]
        public class Extension
        {
            public int index;
            public int up;
            public int show;
            public string key;
            public string user_id;
        }
        public string module;
        /// <summary>
        /// This default is replaced by the constructor with the caller's own Extension object, so
        /// the request carries exactly the fields the caller filled in.
        /// </summary>
        public Extension extension = new Extension();
    }

    private Action<bool, object> del;
    public PartyHandler(Module _module, PostBody.Extension _ext, Action<bool, object> _del = null)
    {
        postBody = new PostBody();
        // Trim('_') strips underscores from both ends of the enum name, so Module._join is sent as
        // "join", while names such as "Rstore" pass unchanged.
        postBody.module = _module.ToString().Trim('_');
        postBody.extension = _ext;

        string postStr = JsonConvert.SerializeObject(postBody);

        request.RawData = System.Text.Encoding.UTF8.GetBytes(postStr);
        del = _del;
    }

    //实现基类中的抽象接口

    public override string subAddress
    {
        get
        {
            return "party";
        }
    }

    [Serializable]
    [Hotfix]
    public class RetBody//返回给逻辑的结果，和Json一致
    {
        public void Set()
        {
        }
    }

    [Serializable]
    [Hotfix]
    public class RetBody_Enter//返回给逻辑的结果，和Json一致
    {
        public class_Record_PartyEnd_hx partyEnd;
        public List<class_Record_PartyInst_hx> partyList;
        public Record_PartyMap PartyMap;
        public class_Record_PartyInst_hx partySelf;

        public void Set()
        {
            // partyEnd, PartyMap and partySelf overwrite the stored values only when present, so
            // earlier values survive a reply that omits them.
            if (partyEnd != null)
            {
                RecordManager.Inst.partyEndInfo = partyEnd;
            }
            if (PartyMap != null)
            {
                RecordManager.rec.PartyMap = PartyMap;
            }
            if (partySelf != null)
            {
                RecordManager.Inst.myOwnParty = partySelf;
            }

            // partyList is assigned without a check, so a reply without the list sets the stored
            // list to null. This Set does not call func_UpdateRecord_hx, unlike the create, join,
            // reset and buy replies.
            RecordManager.Inst.partyList = partyList;
        }
    }

    //创建
    [Serializable]
    [Hotfix]

    public class RetBody_Create
    {
        [Serializable]
        [Hotfix]

        public class Record
        {
            public class_Record_PartyInst_hx open;
            public Record_PartyMap PartyMap;
        }
        public Record record;
        //加资源
        public Dictionary<string, long> resource;

        public Dictionary<string, int> props;
        public void Set()
        {
            // Resources and props are applied first, then the new PartyMap and the opened party,
            // and the record refresh comes last so that it sees all of them.
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_SetProps_hx(props);
            if (record != null)
            {
                if (record.PartyMap != null)
                {
                    RecordManager.rec.PartyMap = record.PartyMap;
                }
                if (record.open != null)
                {
                    RecordManager.Inst.myOwnParty = record.open;
                }
            }
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    [Serializable]
    [Hotfix]

    public class RetBody_Join
    {
        [Serializable]
        [Hotfix]
        public class HostInfo
        {
            public string iconId;
            public int guanzhiLevel;
            public string Clothes;
        }

        [Serializable]
        [Hotfix]
        public class Record
        {
            public HostInfo host_info;
            public int integral;
            public class_Record_PartyInst_hx open;
            public int times;
        }

        public Record record;
        //加资源
        public Dictionary<string, long> resource;
        //加物品
        public Dictionary<string, int> props;
        // 成功后加成

        public string reward;
        public int add;

        public void Set()
        {
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_SetProps_hx(props);

            if (record != null)
            {
                // Writes into the existing PartyMap instead of replacing it, so only integral and
                // times change and the rest of the party state stays as it was.
                RecordManager.rec.PartyMap.integral = record.integral;
                RecordManager.rec.PartyMap.times = record.times;
            }
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    [Serializable]
    [Hotfix]

    public class RetBody_Restore
    {
        [Serializable]
        [Hotfix]

        public class Record
        {
            public Record_PartyMap PlotMap;
            public long gold;
        }
        public Record record;

        public void Set()
        {
            if (record != null)
            {
                // The reset reply carries the map under the name PlotMap. It replaces the whole
                // PartyMap and sets gold directly, and nothing happens, including the refresh,
                // when record is null.
                RecordManager.rec.PartyMap = record.PlotMap;
                RecordManager.rec.gold = record.gold;
                RecordManager.Inst.func_UpdateRecord_hx();
            }
        }
    }

    [Serializable]
    [Hotfix]

    public class RetBody_Buy
    {

        [Serializable]
        [Hotfix]
        public class Record
        {
            public int integral;
        }
        public Record record;
        public Dictionary<string, int> props;
        /// <summary>
        /// Takes the request body because the reply does not name the store slot that was bought;
        /// ChangeStoreStatus marks slot extension.index with status 1. Props, the slot change and
        /// the refresh are applied only together with a non-null record.
        /// </summary>
        public void Set(PostBody _postBody)
        {
            if (record != null)
            {
                RecordManager.rec.PartyMap.integral = record.integral;
                RecordManager.Inst.func_SetProps_hx(props);
                RecordManager.rec.PartyMap.ChangeStoreStatus(_postBody.extension.index, 1);
                RecordManager.Inst.func_UpdateRecord_hx();
            }
        }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            // Each branch compares the sent module string with a different enum name, so only the
            // final else depends on position. It catches modules with no type of their own, such
            // as rank.
            if(postBody.module == Module.enter.ToString())
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_Enter>(jsonStr);
                if(retBody != null)
                {
                    retBody.Set();
                }
                del(true, retBody);
            }
            else if(postBody.module == Module.create.ToString())
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_Create>(jsonStr);

                if (retBody != null)
                {
                    retBody.Set();
                }
                del(true, retBody);
            }
            else if (postBody.module == Module.Rstore.ToString())
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_Restore>(jsonStr);

                if (retBody != null)
                {
                    retBody.Set();
                }
                del(true, retBody);
            }
            else if(postBody.module == Module.buy.ToString())
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_Buy>(jsonStr);
                
                if (retBody != null)
                {

                    retBody.Set(postBody);
                    }
                del(true, retBody);
            }
            else if (postBody.module.Trim('_') == Module._join.ToString().Trim('_'))
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_Join>(jsonStr);

                if (retBody != null)
                {
                    retBody.Set();
                }
                del(true, retBody);
            }
            else if (postBody.module == Module.search.ToString())
            {
                // Search replies deserialize straight into a party instance and go to the callback
                // without any change to the stored record.
                var retBody = JsonConvert.DeserializeObject<class_Record_PartyInst_hx>(jsonStr);

                del(true, retBody);
            }
            else
            {
                var retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
                if(retBody != null)
                {
                    retBody.Set();
                }
                del(true, retBody);
            }
        }
        else
        {
            // Any non-success status reports (false, null) without deserializing the body.
            del(false, null);
        }
    }

    public override void FakeHandle()
    {
        del(true, null);
    }
}
