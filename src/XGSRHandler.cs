using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// XGSR event requests ("xgsr" endpoint): entering an event, attacking its boss, buying weapons,
/// redeeming tokens and the event rankings. Replies are written into RecordManager (the player's
/// per-event data, the boss health, the ranking) before the callback runs.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class XGSRHandler : HttpRequestHandler
{
    public override string subAddress { get { return "xgsr"; } }

    public delegate void Delegate(bool success, object ret);

    /// <summary>
    /// Sent as the module string via ToString.
    /// </summary>
    public enum Module
    {
        enter,
        attack,
        buy_weapon,
        redeem_token,
        get_rank,
        get_prank_reward,
        get_urank_reward,
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            /// <summary>
            /// The event instance id (not the template id).
            /// </summary>
            public string key;
            /// <summary>
            /// Weapon slot, for attack and buy_weapon.
            /// </summary>
            public int index;
            /// <summary>
            /// Item to redeem, for redeem_token.
            /// </summary>
            public string props_id;
        }
        public string module;
        public Extension extension = new Extension();
    }

    /// <summary>
    /// An event's rankings: the top lists and the player's own places.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class XGSRRankInfo
    {
        /// <summary>
        /// Personal damage ranking.
        /// </summary>
        public RankHandler.RetBody_Get.RankEntry[] pranking;
        /// <summary>
        /// Union damage ranking; recordName is the union's name and uid its id.
        /// </summary>
        public RankHandler.RetBody_Get.RankEntry[] uranking;
        /// <summary>
        /// [zero-based rank (negative when not ranked), score].
        /// </summary>
        public int[] my_prank;
        /// <summary>
        /// [zero-based rank of the player's union, its score].
        /// </summary>
        public int[] my_urank;
        public string union_name;
    }

    /// <summary>
    /// Reply of enter: the rankings, and the player's data of the event when the server sends it.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_Enter
    {
        public XGSRRankInfo rank;
        public class_Record_XgsrPersonalData_hx record;

        public void Set(string _key)
        {
            SetPersonalData(_key, record);
            RecordManager.Inst.currentXGSRRankData = rank;
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    /// <summary>
    /// Reply of attack: the score of the hit, the item won (shown with a count of 1), the boss health
    /// left, the player's data and the rankings after the hit.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_Attack
    {
        public int score;
        public string add;
        public long boss_hp;
        public XGSRRankInfo rank;
        public class_Record_XgsrPersonalData_hx record;
        public Dictionary<string, int> props;

        /// <summary>
        /// Observers are not told here: XGSRBattleVC tells them when the attack animation ends.
        /// </summary>
        public void Set(string _key)
        {
            SetPersonalData(_key, record);
            class_Record_XgsrEvent_hx eventRec;
            if (RecordManager.Inst.xgsrEventList != null && RecordManager.Inst.xgsrEventList.TryGetValue(_key, out eventRec))
            {
                eventRec.boss_hp = boss_hp;
            }
            RecordManager.Inst.func_SetProps_hx(props);
            RecordManager.Inst.currentXGSRRankData = rank;
        }
    }

    /// <summary>
    /// Reply of get_prank_reward and get_urank_reward: the rewards (item or resource id to count) and
    /// the resulting counts and player data.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_GetRankReward
    {
        public Dictionary<string, long> add;
        public class_Record_XgsrPersonalData_hx record;
        public Dictionary<string, int> props;
        public Dictionary<string, long> resource;

        public void Set(string _key)
        {
            SetPersonalData(_key, record);
            RecordManager.Inst.func_SetProps_hx(props);
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    /// <summary>
    /// Reply of buy_weapon (player data and resources after paying) and redeem_token (player data and
    /// item counts after redeeming).
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        public class_Record_XgsrPersonalData_hx record;
        public Dictionary<string, int> props;
        public Dictionary<string, long> resource;

        public void Set(string _key)
        {
            SetPersonalData(_key, record);
            RecordManager.Inst.func_SetProps_hx(props);
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    /// <summary>
    /// Stores the event's player data under the event id. event_id is not in the reply and the chosen
    /// weapon is the client's own, so both are carried over.
    /// </summary>
    static void SetPersonalData(string _key, class_Record_XgsrPersonalData_hx _data)
    {
        if (_data == null)
        {
            return;
        }
        _data.event_id = _key;
        class_Record_XgsrPersonalData_hx old;
        if (RecordManager.rec.XgsrPersonalData.TryGetValue(_key, out old) && old != null)
        {
            _data.currentWeaponIndex = old.currentWeaponIndex;
        }
        RecordManager.rec.XgsrPersonalData[_key] = _data;
    }

    Module module;
    PostBody postBody;
    Delegate del;

    public XGSRHandler(Module _module, PostBody.Extension _extension, Delegate _del = null)
    {
        module = _module;
        postBody = new PostBody();
        postBody.module = _module.ToString();
        if (_extension != null)
        {
            postBody.extension = _extension;
        }
        string data = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(data);
        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode != (int)ReturnCode.EnumSuccess)
        {
            if (del != null) del(false, null);
            return;
        }

        string key = postBody.extension.key;
        object ret = null;
        if (module == Module.enter)
        {
            RetBody_Enter retBody = JsonConvert.DeserializeObject<RetBody_Enter>(jsonStr);
            if (retBody != null) retBody.Set(key);
            ret = retBody;
        }
        else if (module == Module.attack)
        {
            RetBody_Attack retBody = JsonConvert.DeserializeObject<RetBody_Attack>(jsonStr);
            if (retBody != null) retBody.Set(key);
            ret = retBody;
        }
        else if (module == Module.get_rank)
        {
            // The reply is the ranking itself; XGSRRankDetailVC reads it from RecordManager.
            XGSRRankInfo retBody = JsonConvert.DeserializeObject<XGSRRankInfo>(jsonStr);
            if (retBody != null)
            {
                RecordManager.Inst.currentXGSRRankData = retBody;
                RecordManager.Inst.func_UpdateRecord_hx();
            }
            ret = retBody;
        }
        else if (module == Module.get_prank_reward || module == Module.get_urank_reward)
        {
            RetBody_GetRankReward retBody = JsonConvert.DeserializeObject<RetBody_GetRankReward>(jsonStr);
            if (retBody != null) retBody.Set(key);
            ret = retBody;
        }
        else
        {
            RetBody retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            if (retBody != null) retBody.Set(key);
            ret = retBody;
        }
        if (del != null) del(true, ret);
    }

    /// <summary>
    /// Reports success with no body and touches no saved state.
    /// </summary>
    public override void FakeHandle()
    {
        if (del != null) del(true, null);
    }
}
