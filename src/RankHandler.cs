using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Rank requests ("rank" endpoint): fetches one of the local leaderboards, or pays tribute (mobai)
/// to its top player for a gold reward.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class RankHandler : HttpRequestHandler
{
    public override string subAddress { get { return "rank"; } }

    public delegate void Delegate(bool success, object ret);

    /// <summary>
    /// The leaderboard, sent as the module string via ToString. RankLocalVC casts its tab index to
    /// this, so the order is the tabs' order.
    /// </summary>
    public enum Module
    {
        power,
        stage,
        intimacy,
    }

    /// <summary>
    /// What to do with the leaderboard (the exc of the request).
    /// </summary>
    public const string EXC_GET = "get";
    public const string EXC_REWARD = "reward";

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        public string module;
        public string exc;
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_Get
    {
        /// <summary>
        /// One row of a leaderboard.
        /// </summary>
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class RankEntry
        {
            /// <summary>
            /// Zero-based.
            /// </summary>
            public int rank;
            public string uid;
            public string recordName;
            public long score;
            public int guanzhiLevel;
            public string kingIdc;
            /// <summary>
            /// Head id of the player's bust.
            /// </summary>
            public string iconId;

            /// <summary>
            /// The official title shown for the row, from guanzhiLevel and kingIdc.
            /// </summary>
            public string idcText
            {
                get { return CommonFunctions.GetIdcName(guanzhiLevel, kingIdc); }
            }
        }

        /// <summary>
        /// The player's own place in the list.
        /// </summary>
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            /// <summary>
            /// Zero-based; negative when not ranked.
            /// </summary>
            public int rank;
            public long score;
            /// <summary>
            /// "1000" while the rank reward can still be taken.
            /// </summary>
            public string code;
        }

        public List<RankEntry> rank;
        public Extension extension;
        /// <summary>
        /// 0 while today's tribute has not been paid.
        /// </summary>
        public int msg;
    }

    /// <summary>
    /// Reply of a tribute: which row of the list was honoured, the gold won, a bonus (god sign) and
    /// the resulting resources.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_Reward
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Add
        {
            public long gold;
        }

        /// <summary>
        /// Index into the rank list of the last fetch.
        /// </summary>
        public int index;
        public Add add;
        /// <summary>
        /// Bonus gold; 0 when none.
        /// </summary>
        public int LuckReward;
        public Dictionary<string, long> resource;

        public void Set()
        {
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    PostBody postBody;
    Delegate del;

    public RankHandler(Module _module, string _exc, Delegate _del = null)
    {
        postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.exc = _exc;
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

        if (postBody.exc == EXC_REWARD)
        {
            RetBody_Reward retBody = JsonConvert.DeserializeObject<RetBody_Reward>(jsonStr);
            if (retBody != null) retBody.Set();
            if (del != null) del(true, retBody);
        }
        else
        {
            RetBody_Get retBody = JsonConvert.DeserializeObject<RetBody_Get>(jsonStr);
            if (del != null) del(true, retBody);
        }
    }

    /// <summary>
    /// Reports success with no body and touches no saved state.
    /// </summary>
    public override void FakeHandle()
    {
        if (del != null) del(true, null);
    }
}
