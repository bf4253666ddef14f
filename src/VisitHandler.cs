using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Requests of the visit module (subAddress "visit"): one visit or the one-key visits, restoring
/// visits with an item, and raising the luck with copper, food or gold. Each reply is written into
/// the record before the callback runs.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class VisitHandler : HttpRequestHandler
{
    public override string subAddress { get { return "visit"; } }

    public delegate void Delegate(bool success, object retBody);

    /// <summary>Sent by name as the request's module.</summary>
    public enum Module
    {
        meet,
        onekey,
        restore,
        copper,
        food,
        luck,
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        /// <summary>The automatic relief of a visit: below luck up, spend what key names.</summary>
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            public int up;
            public string key;
        }
        public string module;
        public Extension extension = new Extension();
    }

    /// <summary>
    /// What every visit reply may carry: the visit counters and luck, the free luck boosts, the
    /// changed and the newly unlocked wives (each replaces the local record), resources and items.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        public RecordVisit visitMap;
        public RecordVip VipMap;
        public Dictionary<string, Record_Wife> wifeMap;
        public Dictionary<string, Record_Wife> unlock_wife = new Dictionary<string, Record_Wife>();
        public Dictionary<string, long> resource;
        public Dictionary<string, int> props;

        public void Set()
        {
            if (visitMap != null)
            {
                RecordManager.rec.visitMap = visitMap;
            }
            if (VipMap != null)
            {
                RecordManager.rec.VipMap = VipMap;
            }
            foreach (var wives in new[] { wifeMap, unlock_wife })
            {
                if (wives == null)
                {
                    continue;
                }
                foreach (KeyValuePair<string, Record_Wife> wife in wives)
                {
                    RecordManager.rec.wifeMap[wife.Key] = wife.Value;
                }
            }
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_SetProps_hx(props);
        }
    }

    /// <summary>
    /// The reply of a visit: the wives met (intimacy gained and how often met) and the resources
    /// found or lost, keyed by resource name.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_meet : RetBody
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Add
        {
            [Serializable]
            [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
            public class Wife
            {
                public int intimacy;
                public int meet;
            }
            public Dictionary<string, Wife> wife = new Dictionary<string, Wife>();
            public Dictionary<string, long> record = new Dictionary<string, long>();
        }
        public Add add = new Add();
    }

    Module module;
    Delegate del;

    public VisitHandler(Module _module, Delegate _del, PostBody.Extension _extension = null)
    {
        module = _module;
        var postBody = new PostBody();
        postBody.module = _module.ToString();
        if (_extension != null)
        {
            postBody.extension = _extension;
        }
        request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(postBody));
        del = _del;
    }

    /// <summary>
    /// A visit's reply is read as RetBody_meet, the others as RetBody; a failed request reports
    /// false with no body.
    /// </summary>
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode != (int)ReturnCode.EnumSuccess)
        {
            del(false, null);
            return;
        }
        RetBody retBody;
        if (module == Module.meet || module == Module.onekey)
        {
            retBody = JsonConvert.DeserializeObject<RetBody_meet>(jsonStr);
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
