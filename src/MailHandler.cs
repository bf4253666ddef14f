/*
 * Builds and handles the mail requests: listing, reading, claiming rewards and deleting. The
 * constructor serializes the module name and a key into the request body. When the reply arrives,
 * func_Handle_hx picks a reply type by comparing the stored module string. The matching Set method
 * writes the result into the shared RecordManager state before the caller's delegate runs. Refresh
 * replaces the whole mailbox list, and reward claims merge resources, items, heroes and wives into
 * the player record.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;

//【Refresh】  获取邮件列表
//	{
//		“module”: “refresh”,
//		"extension": {
//			"key": "userinfo"
//    }
//	}

//【Read】  读取邮件
//	{
//		“module”: “read”,
//		"extension": {
//			"key": "mail_id"
//		}
//	}


//【GetReward】  领取邮件奖励
//	{
//		“module”: “getReward”,
//		"extension": {
//			"key": "mail_id"
//		}
//	}

//【Delete】  删除邮件
//	{
//		“module”: “delete”,
//		"extension": {
//			"key": "mail_id",
//                       （批量删除时key值为mail_id的数组）
//		}
//	}

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class MailHandler : HttpRequestHandler
{
    public override string subAddress => "mail";

    /// <summary>
    /// Each member name is sent as the module string through ToString and compared again in
    /// func_Handle_hx, so renaming a member changes both the request and the reply routing.
    /// </summary>
    public enum Module
    {
        refresh, 
        read, 
        getReward, 
        delete
    }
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
            public string key;   //当module为read和getReward时 代表邮件id 其余为userinfo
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
    /// Reply to getReward; the top-level resource, props, property and unlock fields are what Set
    /// applies to the record.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_GetReward
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Add
        {
            public Dictionary<string, long> resource;
            public Dictionary<string, int> props;        //跟服务器兼容之前
        }
        public Add add;
        public Dictionary<string, long> resource;
        public Dictionary<string, int> props;        //跟服务器兼容之前
        public Ret_Property property;

        public string unlock_hero;
        public Dictionary<string, Record_Wife> unlock_wife;
        public class_Record_Hero_hx heroMap;
        /// <summary>
        /// Overwrites resources and items, then property updates, then unlocks. It finishes with
        /// func_UpdateRecord_hx so the record is refreshed once after all changes.
        /// </summary>
        public void Set()
        {
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_SetProps_hx(props);

            if (property != null)
            {
                //有属性更新
                property.Set();
            }

            //解锁武将
            if (!string.IsNullOrEmpty(unlock_hero) && heroMap != null)
            {
                // A hero that is already owned is skipped entirely, so it gets no new mark and no
                // unlock popup is shown again.
                if (!RecordManager.rec.heroMap.ContainsKey(unlock_hero))
                {
                    RecordManager.rec.heroMap.Add(unlock_hero, heroMap);
                    RecordManager.Inst.newUnlockHero.Add(unlock_hero);

                    // The popup is only asked to show here, after the hero has already been added
                    // to heroMap and newUnlockHero.
                    CommonObjects.Inst.unlockNewHero.Component.TryShow();
                }
            }

            //解锁wife
            if (unlock_wife != null)
            {
                // The indexer adds missing wives and overwrites existing ones by key, with no
                // check for duplicates.
                foreach (var item in unlock_wife)
                {
                    //wife解锁之后不会显示new标识
                    RecordManager.rec.wifeMap[item.Key] = item.Value;
                }
            }

            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    Delegate del;

    PostBody postBody;
    /// <summary>
    /// The body is fixed at construction: the module name and key are serialized to JSON and stored
    /// as UTF-8 in request.RawData. The handler keeps postBody so the reply can be routed by module
    /// later.
    /// </summary>
    public MailHandler(Module _module, string _key, Delegate _del = null)
    {
        postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.extension.key = _key;
        string jsonStr = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(jsonStr);
        // A no-op delegate stands in for a missing callback, so every path below can invoke del
        // without a null check.
        this.del = _del ?? new Delegate((success, ret) => { });
    }

    /// <summary>
    /// A non-success status skips parsing and reports failure with a null result. A success status
    /// always reports true, even when the body deserializes to null.
    /// </summary>
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            if (postBody.module == Module.refresh.ToString())
            {
                // The reply is a map keyed by string whose values are the mail records; only the
                // values are kept.
                var data = JsonConvert.DeserializeObject<Dictionary<string, class_Record_Mail_hx>>(jsonStr);
                if (data != null)
                {
                    // The mailbox is replaced, not merged, in the dictionary's enumeration order.
                    // Each mail then parses its own fields through func_Parse_hx.
                    RecordManager.Inst.mailbox = new List<class_Record_Mail_hx>(data.Values);
                    for (int i = 0; i < RecordManager.Inst.mailbox.Count; i++)
                    {
                        RecordManager.Inst.mailbox[i].func_Parse_hx();
                    }
                }
                // The raw dictionary goes to the callback; when data is null the old mailbox is
                // left untouched.
                del(true, data);
            }
            else if (postBody.module == Module.getReward.ToString())
            {
                var data = JsonConvert.DeserializeObject<RetBody_GetReward>(jsonStr);
                if (data != null)
                {
                    data.Set();
                }
                del(true, data);
            }
            else
            {
                // read and delete land here; RetBody.Set is empty and no record update is made.
                var data = JsonConvert.DeserializeObject<RetBody>(jsonStr);
                if (data != null)
                {
                    data.Set();
                }
                del(true, data);
            }
        }
        else
        {
            del(false, null);
        }
    }

    /// <summary>
    /// Reports success with no reply object and changes no state.
    /// </summary>
    public override void FakeHandle()
    {
        del(true, null);
    }
}
