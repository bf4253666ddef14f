using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Requests of the wife module (subAddress "wife"): restore energy with an item, a random call, the
/// one-key call, patronize a wife, give her a reward item and upgrade one of her skills. Each reply is
/// written into the record before the callback runs. The home reply carries which wives are
/// unlocked (RetBody_islock).
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class WifeHandler : HttpRequestHandler
{
    public override string subAddress { get { return "wife"; } }

    public delegate void Delegate(bool success, object retBody);

    /// <summary>Sent by name as the request's module.</summary>
    public enum Module
    {
        restore,
        onekey,
        random,
        up,
        patronize,
        reward,
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            public string wife_id;
            public string item_id;
            public string skill_id;
        }
        public string module;
        public Extension extension = new Extension();
    }

    /// <summary>
    /// What every wife reply may carry: the changed wives (each replaces the local record), the
    /// energy, item counts, resources, and the children born (wife id to child id).
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        public Dictionary<string, Record_Wife> wifeMap;
        public RecordWifePaternityMap wifePaternityMap;
        public Dictionary<string, int> props;
        public Dictionary<string, long> resource;
        public Dictionary<string, string> get_child;

        /// <summary>
        /// A child born marks newChild, which the home screen counts until the child list is fetched.
        /// </summary>
        public void Set()
        {
            if (wifeMap != null)
            {
                foreach (KeyValuePair<string, Record_Wife> wife in wifeMap)
                {
                    RecordManager.rec.wifeMap[wife.Key] = wife.Value;
                }
            }
            if (wifePaternityMap != null)
            {
                RecordManager.rec.wifePaternityMap = wifePaternityMap;
            }
            RecordManager.Inst.func_SetProps_hx(props);
            RecordManager.Inst.func_SetRes_hx(resource);
            if (get_child != null && get_child.Count > 0)
            {
                RecordManager.Inst.newChild = true;
            }
        }
    }

    /// <summary>The reply of a random or one-key call: per wife called, the exp gained.</summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_random : RetBody
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Add
        {
            public int exp;
            /// <summary>The blessing multiplier; 1, the default, when the call had no luck.</summary>
            public int LuckReward = 1;
        }
        public Dictionary<string, Add> add = new Dictionary<string, Add>();
    }

    /// <summary>The reply of patronize: per wife, the intimacy and exp gained.</summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_RetBody_patronize_hx : RetBody
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Add
        {
            public int intimacy;
            public int exp;
        }
        public Dictionary<string, Add> add = new Dictionary<string, Add>();
    }

    /// <summary>The reply of a reward item: per wife, the attraction and intimacy gained.</summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_RetBody_reward_hx : RetBody
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Add
        {
            public int attraction;
            public int intimacy;
        }
        public Dictionary<string, Add> add = new Dictionary<string, Add>();
    }

    /// <summary>
    /// The wives whose unlock state the server reports, keyed by wife id.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_islock
    {
        public Dictionary<string, Record_Wife> wifeMap;

        /// <summary>
        /// Writes the wives into the record. A wife that becomes unlocked here (islock 1 where the
        /// record had her locked or missing) is saved as unlockWife, so the home screen plays her
        /// story once.
        /// </summary>
        public void Set()
        {
            if (wifeMap == null)
            {
                return;
            }
            foreach (KeyValuePair<string, Record_Wife> wife in wifeMap)
            {
                if (wife.Value == null)
                {
                    continue;
                }
                Record_Wife old;
                RecordManager.rec.wifeMap.TryGetValue(wife.Key, out old);
                if (wife.Value.islock == 1 && (old == null || old.islock != 1))
                {
                    LocalSaveManager.Inst.unlockWife = wife.Key;
                }
                RecordManager.rec.wifeMap[wife.Key] = wife.Value;
            }
        }
    }

    Module module;
    Delegate del;

    public WifeHandler(Module _module, Delegate _del, string _wifeId = "", string _itemId = "", string _skillId = "")
    {
        module = _module;
        var postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.extension.wife_id = _wifeId;
        postBody.extension.item_id = _itemId;
        postBody.extension.skill_id = _skillId;
        request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(postBody));
        del = _del;
    }

    /// <summary>
    /// The module picks the reply's shape; a failed request reports false with no body.
    /// </summary>
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode != (int)ReturnCode.EnumSuccess)
        {
            del(false, null);
            return;
        }
        RetBody retBody;
        if (module == Module.random || module == Module.onekey)
        {
            retBody = JsonConvert.DeserializeObject<RetBody_random>(jsonStr);
        }
        else if (module == Module.patronize)
        {
            retBody = JsonConvert.DeserializeObject<class_RetBody_patronize_hx>(jsonStr);
        }
        else if (module == Module.reward)
        {
            retBody = JsonConvert.DeserializeObject<class_RetBody_reward_hx>(jsonStr);
        }
        else
        {
            retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
        }
        retBody.Set();
        RecordManager.Inst.func_UpdateRecord_hx();
        del(true, retBody);
    }
}
