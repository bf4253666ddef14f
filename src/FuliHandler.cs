/*
 * Sends a request to the "fuli" route and applies the server's reply to the player's records. The
 * constructor packs a module name, an integer level and a key into a JSON body stored as the
 * request's raw data. func_Handle_hx later branches on that same module string to pick a reply
 * type, calls its Set to write heroes, wives, props, resources and reward flags into
 * RecordManager, and then reports through the stored callback. The post body is the state shared
 * between sending the request and handling its reply.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class FuliHandler : HttpRequestHandler
{
    public delegate void Delegate(bool success, object ret);
    /// <summary>
    /// Member names travel as text: the constructor sends _module.ToString() and func_Handle_hx
    /// compares against ToString() again, so vipReward is sent and matched as "vipReward", and
    /// renaming a member changes the string sent.
    /// </summary>
    public enum Module
    {
        signday,
        vipReward,
        fistChargeReward,
        cdk
    }
    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        [System.Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            /// <summary>
            /// Integer argument of the constructor; RetBody_VIP.Set records it in fuliMap.vipReward
            /// after the reply is applied.
            /// </summary>
            public int up;
            public string key;
        }
        public string module;
        public Extension extension = new Extension();
    }
    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_DailySign
    {
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class  Add
        {
            public long gold;
            public Dictionary<string, int> props;
        }
        public class_Record_FuliMap_hx.class_SignDay_hx record;
        public Dictionary<string, int> props;
        public Dictionary<string, long> resource;
        public Add add;
        public string unlock_hero;
        public class_Record_Hero_hx heroMap;
        public Dictionary<string, Record_Wife> unlock_wife;

        /// <summary>
        /// Overwrites the sign-day record, resources and props with the server's values. The
        /// unlocked hero is added only when its id is not already in heroMap, so an existing hero
        /// record is kept, while wives are overwritten by key. The task and general record updates
        /// run last, after every field is written.
        /// </summary>
        public void Set()
        {
            RecordManager.rec.fuliMap.signDay = record;
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_SetProps_hx(props);
            if (!string.IsNullOrEmpty(unlock_hero))
            {
                if (!RecordManager.rec.heroMap.ContainsKey(unlock_hero))
                    RecordManager.rec.heroMap.Add(unlock_hero, heroMap);
            }
            if (unlock_wife != null)
            {
                foreach (KeyValuePair<string, Record_Wife> wife in unlock_wife)
                    RecordManager.rec.wifeMap[wife.Key] = wife.Value;

            }
            RecordManager.Inst.UpdateTaskRecord();
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }
    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_FirstPay
    {
        public Ret_Property property;
        public string unlock_hero;
        public class_Record_Hero_hx heroMap;
        public Dictionary<string, Record_Wife> unlock_wife;
        public Dictionary<string, int> props;

        /// <summary>
        /// Writes the hero, wives, props and property, then sets fistPayReward to 0 before the
        /// record update runs.
        /// </summary>
        public void Set()
        {
            if (!RecordManager.rec.heroMap.ContainsKey(unlock_hero))
                RecordManager.rec.heroMap.Add(unlock_hero, heroMap);
            if (unlock_wife != null)
            {
                foreach (var temp in unlock_wife)
                {
                    RecordManager.rec.wifeMap[temp.Key] = temp.Value;
                }
            }
            RecordManager.Inst.func_SetProps_hx(props);
            property.Set();
            RecordManager.rec.fuliMap.fistPayReward = 0;
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_VIP
    {
        public Dictionary<string, class_Record_Hero_hx> unlock_hero;
        public Dictionary<string, Record_Wife> unlock_wife;
        public Dictionary<string, int> props;

        /// <summary>
        /// Heroes are added only when absent and wives are overwritten by key. The claimed level
        /// comes from the request, not from the reply, and is added to vipReward only if missing,
        /// so applying level 3 twice leaves a single 3 in the list.
        /// </summary>
        public void Set(PostBody _postBody)
        {
            if (unlock_hero != null)
            {
                foreach (KeyValuePair<string, class_Record_Hero_hx> hero in unlock_hero)
                    if (!RecordManager.rec.heroMap.ContainsKey(hero.Key))
                        RecordManager.rec.heroMap.Add(hero.Key, hero.Value);
            }

            if (unlock_wife != null)
            {
                foreach (KeyValuePair<string, Record_Wife> wife in unlock_wife)
                    RecordManager.rec.wifeMap[wife.Key] = wife.Value;

            }
            RecordManager.Inst.func_SetProps_hx(props);
            RecordManager.Inst.func_UpdateRecord_hx();
            if (!RecordManager.rec.fuliMap.vipReward.Contains(_postBody.extension.up))
                RecordManager.rec.fuliMap.vipReward.Add(_postBody.extension.up);
        }
    }

    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_CDK
    {
        public Ret_Property property;
        public string unlock_hero;
        public class_Record_Hero_hx heroMap;
        public Dictionary<string, Record_Wife> unlock_wife;

        /// <summary>
        /// Property and heroMap are null-checked here. Only a hero that is newly added is also
        /// queued in newUnlockHero and triggers TryShow; if the hero already exists, neither
        /// happens.
        /// </summary>
        public void Set()
        {
            if (property != null)
                property.Set();
            if (!string.IsNullOrEmpty(unlock_hero) && heroMap != null)
            {
                if (!RecordManager.rec.heroMap.ContainsKey(unlock_hero))
                {
                    RecordManager.rec.heroMap.Add(unlock_hero, heroMap);
                    RecordManager.Inst.newUnlockHero.Add(unlock_hero);
                    CommonObjects.Inst.unlockNewHero.Component.TryShow();
                }
            }

            if (unlock_wife != null)
            {
                foreach (KeyValuePair<string, Record_Wife> wife in unlock_wife)
                    RecordManager.rec.wifeMap[wife.Key] = wife.Value;

            }
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        /// <summary>
        /// No-op, so that module strings without a dedicated reply type still go through the same
        /// deserialize, Set and callback steps.
        /// </summary>
        public void Set() { }
    }

    /// <summary>
    /// Receives (success, reply object); the reply object's type depends on the module.
    /// </summary>
    Delegate del;
    PostBody postBody;

    /// <summary>
    /// _key defaults to the empty string and is sent as extension.key. The body is serialized once
    /// here, so later changes to postBody do not alter the bytes already stored in request.RawData.
    /// </summary>
    public FuliHandler(Module _module, int _up, Delegate _del = null, string _key = "")
    {
        postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.extension.up = _up;
        postBody.extension.key = _key;
        string data = JsonConvert.SerializeObject(postBody);
        this.request.RawData = Encoding.UTF8.GetBytes(data);
        this.del = _del;
    }

    public override string subAddress
    {
        get { return "fuli"; }
    }

    /// <summary>
    /// On the success code the module string chooses the reply type; a null deserialization result
    /// skips Set, but the callback still gets (true, null). Any other status reports (false, null)
    /// without touching the records.
    /// </summary>
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            if (postBody.module == Module.signday.ToString())
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_DailySign>(jsonStr);
                if (retBody != null)
                    retBody.Set();
                del(true, retBody);
            }
            else if (postBody.module == Module.fistChargeReward.ToString())
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_FirstPay>(jsonStr);
                if (retBody != null)
                    retBody.Set();
                del(true, retBody);
            }
            else if (postBody.module == Module.vipReward.ToString())
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_VIP>(jsonStr);
                if (retBody != null)
                    retBody.Set(postBody);
                del(true, retBody);
            }
            else if (postBody.module == Module.cdk.ToString())
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_CDK>(jsonStr);
                if (retBody != null)
                    retBody.Set();
                del(true, retBody);
            }
            else
            {
                var retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
                if (retBody != null) retBody.Set();
                del(true, retBody);
            }
        }
        else
        {
            del(false, null);
        }

    }
    /// <summary>
    /// Reports success with no reply object and applies nothing to the records.
    /// </summary>
    public override void FakeHandle()
    {
        del(true, null);
    }
}
