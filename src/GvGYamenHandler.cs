/*
 * Sends one of the gvg actions listed in Module to the "gvg" route and folds the reply into the
 * player's records. The constructor builds a JSON body holding the module name and the hero, user,
 * key and id strings, and keeps both the enum value and the body. func_Handle_hx switches on the
 * enum value to choose a reply type, applies it to RecordManager, mostly through the type's Set
 * followed by func_UpdateRecord_hx, and passes the parsed object to the callback. The card reply
 * reads the hero id from the kept post body.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GvGYamenHandler : HttpRequestHandler
{
    /// <summary>
    /// Member names are sent as the module string. The constructor strips a leading underscore, so
    /// _out is sent as "out" while KF_out is sent unchanged.
    /// </summary>
    public enum Module
    {
        rank,
        gain,
        log,
        defend,
        foe,
        card,
        battle,
        fuchou,
        tiaozhan,
        zhuisha,
        search,
        restore,
        enter,
        _out,
        KF_out,
        reward,
        finishget
    }
    public delegate void Delegate(bool success, object retBody);
    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            public string hero_id;
            public string user_id;
            public string key;
            public string id;
        }
        public string module;
        public Extension extension = new Extension();
    }

    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class gvgRetBody_Battle
    {
        [System.Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Add
        {
            public int score;
            public int green;
            public int bookExp;
        }

        public class_Record_gvgYamenMap_hx record;
        public Add add;
        public string code;
        public long Ahp;
        public long Bhp;
        public int Abj;
        public int Bbj;

        /// <summary>
        /// True only when the reply code is the text "1200"; a null or any other code gives false.
        /// </summary>
        public bool isWin { get { return code == 1200.ToString(); } }

        /// <summary>
        /// Replaces the whole gvg record with the reply's record, assigning null when the reply
        /// omitted it.
        /// </summary>
        public void Set()
        {
            RecordManager.rec.gvgMap = record;
        }
    }

    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_Rank
    {
        [System.Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class RankEntry
        {
            public int rank;
            public int guanzhiLevel;
            public string kingIdc;
            public string recordName;
            public long score;
        }
        [System.Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            public long score;
            public int rank;
        }
        public List<RankEntry> rank;
        public Extension extension;
    }

    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class gvgRetBody_Gain
    {
        [System.Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Record
        {
            public class_Record_gvgYamenMap_hx.class_Battle_hx battle;
            public Dictionary<string, int> store;
        }

        public Record record;
        public Dictionary<string, long> resource;

        /// <summary>
        /// Only the battle and store parts of the gvg record are replaced, and the rest of the
        /// existing record is left as it was. Resources are written only when present.
        /// </summary>
        public void Set()
        {
            if (record != null)
            {
                RecordManager.rec.gvgMap.battle = record.battle;
                RecordManager.rec.gvgMap.store = record.store;
            }
            if (resource != null)
                RecordManager.Inst.func_SetRes_hx(resource);
        }
    }

    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_DefenseMsg
    {
        public string hero = string.Empty;
        public string uid = string.Empty;
        public string name = string.Empty;
        public int all;
        public int mode;
        public long score;
        public int kill;
        public string result;
        public long time;
    }

    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_EnemyMsg
    {
        public string name;
        public long power;
        public long score;
        public long time;
        public int guanzhiLevel;
        public string uid;
    }

    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_YamenCard
    {
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Record
        {
            public int bookExp;
            public int skillExp;
        }
        public string extension;
        public Record record;
        public Dictionary<string, int> props;

        /// <summary>
        /// Looks up the hero named by the request's hero_id. A zero exp value in the reply leaves
        /// that stat unchanged, so a reply of bookExp 0 and skillExp 35 only sets skillExp to 35.
        /// </summary>
        public void Set(PostBody postBody)
        {
            class_Record_Hero_hx hero = RecordManager.Inst.func_FindHeroRecord_hx(postBody.extension.hero_id);
            if (hero != null && record != null)
            {
                if (record.bookExp != 0)
                    hero.bookExp = record.bookExp;
                if (record.skillExp != 0)
                    hero.skillExp = record.skillExp;
            }
            if (props != null)
                RecordManager.Inst.func_SetProps_hx(props);
        }
    }

    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_HuntSearch
    {
        public string uid;
        public string recordName;
        public int rank;
        public int heroSn;
        public string kingIdc;
        public long score;
        public long power;
        public string iconId;
        public int guanzhiLevel;
    }
    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class gvgRetBody_Revenge_Hunt
    {
        public class_Record_gvgYamenMap_hx record;
        public Dictionary<string, int> props;

        /// <summary>
        /// Shared by the fuchou, zhuisha and tiaozhan replies: replaces the gvg record and props,
        /// and func_Handle_hx runs the record update afterwards.
        /// </summary>
        public void Set()
        {
            RecordManager.rec.gvgMap = record;
            RecordManager.Inst.func_SetProps_hx(props);
        }
    }

    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class gvgRetBody_Restore
    {
        public class_Record_gvgYamenMap_hx record;
        public Dictionary<string, int> props;

        /// <summary>
        /// Runs the record update itself, which is why the restore branch of func_Handle_hx does
        /// not call it again.
        /// </summary>
        public void Set()
        {
            RecordManager.rec.gvgMap = record;
            RecordManager.Inst.func_SetProps_hx(props);
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }
    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_Rankreward
    {
        public Dictionary<string, int> props;
        public Dictionary<string, long> resource;
        public Dictionary<string, int> reward;
        public List<ThingGroup> rewards;

        /// <summary>
        /// Moves the reward entry keyed "1" into rewards as a gold ThingGroup and removes it from
        /// reward, so a second call adds no duplicate. For example, reward {"1":500,"7":2} adds
        /// gold 500 to rewards and leaves reward as {"7":2}.
        /// </summary>
        public void Set()
        {
            if (reward != null && reward.ContainsKey("1"))
            {
                rewards.Add(new ThingGroup(ResourceType.gold, reward["1"]));
                reward.Remove("1");
            }
            if (props != null)
                RecordManager.Inst.func_SetProps_hx(props);
            if (resource != null)
                RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }
    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        public void Set()
        {
        }
    }

    Delegate del;
    Module module;
    PostBody postBody;

    /// <summary>
    /// _id defaults to a single space rather than an empty string. The enum value is kept in module
    /// for dispatch, while the trimmed name goes into the body.
    /// </summary>
    public GvGYamenHandler(Module _module, string _heroId, string _userId, string _key,
        string _id = " ", Delegate _del = null)
    {
        module = _module;
        postBody = new PostBody();
        postBody.module = _module.ToString().TrimStart('_');
        postBody.extension.hero_id = _heroId;
        postBody.extension.user_id = _userId;
        postBody.extension.key = _key;
        postBody.extension.id = _id;
        string data = JsonConvert.SerializeObject(postBody);
        this.request.RawData = Encoding.Default.GetBytes(data);
        this.del = _del;
    }

    public override string subAddress
    {
        get { return "gvg"; }
    }

    /// <summary>
    /// Dispatch compares the enum field, not the sent string. On the success code every branch
    /// calls the callback with (true, reply), even when deserialization gave null; any other code
    /// yields (false, null).
    /// </summary>
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            if (module == Module.enter || module == Module._out ||
                module == Module.KF_out)
            {
                class_Record_gvgYamenMap_hx retBody = JsonConvert.DeserializeObject<class_Record_gvgYamenMap_hx>(jsonStr);
                if (retBody != null)
                {
                    RecordManager.Inst.playerRecord.id = retBody.isget;
                    RecordManager.rec.gvgMap = retBody;
                    RecordManager.Inst.func_UpdateRecord_hx();
                    // gvg is overwritten only when the reply carries one; otherwise the previous
                    // RecordManager.Inst.gvg value stays.
                    if(retBody.gvg != null)
                        RecordManager.Inst.gvg = retBody.gvg;
                }

                del(true, retBody);
            }
            else if (module == Module.battle)
            {
                var retBody = JsonConvert.DeserializeObject<gvgRetBody_Battle>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set();
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                del(true, retBody);
            }
            else if (module == Module.gain)
            {
                gvgRetBody_Gain retBody = JsonConvert.DeserializeObject<gvgRetBody_Gain>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set();
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                del(true, retBody);
            }
            else if (module == Module.rank)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_Rank>(jsonStr);
                // The rank data is not stored in any record and only reaches the callback, though
                // the record update still runs.
                if (retBody != null)
                {
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                del(true, retBody);
            }
            else if (module == Module.defend)
            {
                // Defend and log replies share RetBody_DefenseMsg but differ in shape: defend is a
                // map keyed by string, log is a list.
                var retBody = JsonConvert.DeserializeObject<Dictionary<string, RetBody_DefenseMsg>>(jsonStr);
                del(true, retBody);
            }
            else if (module == Module.log)
            {
                var retBody = JsonConvert.DeserializeObject<List<RetBody_DefenseMsg>>(jsonStr);
                del(true, retBody);
            }
            else if (module == Module.foe)
            {
                // Foe and search replies go to the callback without changing any record.
                var retBody = JsonConvert.DeserializeObject<Dictionary<string, RetBody_EnemyMsg>>(jsonStr);
                del(true, retBody);
            }
            else if (module == Module.search)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_HuntSearch>(jsonStr);
                del(true, retBody);
            }
            else if (module == Module.card)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_YamenCard>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set(postBody);
                    RecordManager.Inst.func_UpdateRecord_hx();
                }

                del(true, retBody);
            }
            else if (module == Module.fuchou || module == Module.zhuisha || module == Module.tiaozhan)
            {
                var retBody = JsonConvert.DeserializeObject<gvgRetBody_Revenge_Hunt>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set();
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                del(true, retBody);
            }
            else if(module == Module.restore)
            {
                var retBody = JsonConvert.DeserializeObject<gvgRetBody_Restore>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set();
                }
                del(true, retBody);
            }
            else if (module == Module.reward)
            {
                // Parsed but not applied: props, resources and the gold reward take effect only if
                // the callback's receiver calls Set.
                var retBody = JsonConvert.DeserializeObject<RetBody_Rankreward>(jsonStr);
                del(true, retBody);
            }
            else
            {
                // Of the enum members, only finishget reaches this branch, and its reply type
                // carries no fields.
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

    /// <summary>
    /// Reports success with no reply object and applies nothing to the records.
    /// </summary>
    public override void FakeHandle()
    {
        del(true, null);
    }
}
