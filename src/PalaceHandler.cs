/*
 * Issues the "palace" request for one of two modules, collecting the daily salary or fetching a
 * list of entries, and routes the reply by the module chosen at construction. The constructor
 * stores the module, sends its enum name as the JSON "module" field, and keeps the callback.
 * func_Handle_hx picks the RetBody type to deserialize from that stored module. Salary replies
 * write resources and refresh the record, while list replies go to the callback untouched.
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
 * 探访
 * ******************************/

[Hotfix]
public class PalaceHandler : HttpRequestHandler
{
    public enum Module
    {
        salary,//领取每日俸禄
        list,//请求偷吃列表
    }

    public delegate void Delegate(bool success, object retBody);
    private Delegate del;

    private Module module;
    public PalaceHandler(Module _module, Delegate _del = null)
    {
        module = _module;
        postBody = new PostBody();
        // Enum names become the wire values, so Module.salary is sent as {"module":"salary"}, and
        // renaming a member changes the request.
        postBody.module = _module.ToString();

        string postStr = JsonConvert.SerializeObject(postBody);
        request.RawData = System.Text.Encoding.Default.GetBytes(postStr);

        del = _del;
    }

    private PostBody postBody;
    [Serializable]
    [Hotfix]
    public class PostBody
    {
        public string module;
    }

    //实现基类中的抽象接口

    public override string subAddress
    {
        get
        {
            return "palace";
        }
    }

    [Serializable]
    [Hotfix]
    public class RetBody_Salary
    {
        public Dictionary<string, long> resource;

        public void Set()
        {
            RecordManager.Inst.func_SetRes_hx(resource);
        }
    }

    [Serializable]
    [Hotfix]
    public class RetBody_List
    {
        [Hotfix]
        public class KingEntry
        {
            [Hotfix]
            public class Att//这个是Json中服务器接收的格式，和Json一致
            {
                public long power;
                public long intelligence;
                 public long force;
                 public long charm;
                 public long political;
               }

            public string name;
            public string recordid;
            public Att att;
            public int sex;
            public int vip;
            public int lev;
            public int battle;
            public long exp;
            public int intimacy;
            public string id;
            public string speak;
            public string iconId;
        }

        public Dictionary<string, KingEntry> record;
        public int extension;
        /// <summary>
        /// True only when the server's extension value is 0; for example, extension 1 yields false.
        /// </summary>
        public bool salaryAvailable
        {
            get
            {
                return extension == 0;
            }
        }

        public void Set()
        {
            ;
        }
    }

    [Serializable]
    [Hotfix]
    public class RetBody
    {
        public void Set()
        {

        }
    }
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            if (module == Module.list)
            {
                // The list reply has no side effects here. The callback receives it with success
                // true, even when deserialization returns null.
                var retBody = JsonConvert.DeserializeObject<RetBody_List>(jsonStr);

                del(true, retBody);
            }
            else if(module == Module.salary)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_Salary>(jsonStr);

                if (retBody != null)
                {
                    retBody.Set();
                    // The refresh comes after Set so that the resources just written are included.
                    // It is skipped when the body is null, but the callback still reports success.
                    RecordManager.Inst.func_UpdateRecord_hx();
                }

                del(true, retBody);
            }
            else
            {
                // Any module value other than list or salary lands here and uses the empty
                // RetBody, whose Set changes nothing before the record refresh.
                var retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);

                if (retBody != null)
                {
                    retBody.Set();
                    RecordManager.Inst.func_UpdateRecord_hx();
                }

                del(true, retBody);
            }
        }
        else
        {
            del(false, null);
        }
    }

    public override void FakeHandle()
    {
        // Reports success with a null body and changes no state.
        del(true, null);
    }
}
