using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Requests of the college: send a hero to study in a seat, collect a finished seat, buy a seat with
/// gold, or collect every finished seat at once. The reply's seats, totals and the heroes' book and
/// skill exp are written into the record before the callback.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CollegeHandler : HttpRequestHandler
{
    public enum Module
    {
        study,
        complete,
        add,
        onekey,
    }

    public delegate void Delegate(bool success, class_RetBody_hx ret);

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            public int seatId;
            public string heroId;
        }

        public string module;
        public Extension extension = new Extension();
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_RetBody_hx
    {
        /// <summary>What one hero gained from a finished seat.</summary>
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class HeroReward
        {
            public long bookExp;
            public int skillExp;
        }

        /// <summary>The gains of the collected seats, keyed by hero id.</summary>
        public Dictionary<string, HeroReward> reward = new Dictionary<string, HeroReward>();
        /// <summary>The luck multipliers of the lucky collects, keyed by hero id; null when none was lucky.</summary>
        public Dictionary<string, int> LuckReward;
        /// <summary>The player's resource totals after the request (gold after buying a seat).</summary>
        public Dictionary<string, long> resource;
        /// <summary>The seat the request named, as it is now (study, complete).</summary>
        public class_Record_CollegeSeat_hx seat;
        /// <summary>The whole college (add, onekey).</summary>
        public class_Record_CollegeMap_hx collegeMap;

        public void Set(int _seatId)
        {
            RecordManager.Inst.func_SetRes_hx(resource);
            class_PlayerRecord_Main_hx rec = RecordManager.rec;
            if (collegeMap != null)
            {
                rec.collegeMap = collegeMap;
            }
            if (seat != null && _seatId < rec.collegeMap.seatMap.Count)
            {
                rec.collegeMap.seatMap[_seatId] = seat;
            }
            if (reward == null)
            {
                reward = new Dictionary<string, HeroReward>();
            }
            foreach (KeyValuePair<string, HeroReward> pair in reward)
            {
                class_Record_Hero_hx hero = RecordManager.Inst.func_FindHeroRecord_hx(pair.Key);
                if (hero != null)
                {
                    hero.bookExp += pair.Value.bookExp;
                    hero.skillExp += pair.Value.skillExp;
                }
            }
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    private PostBody postBody;
    private Delegate del;

    public CollegeHandler(Module _module, int _seatId, string _heroId, Delegate _del)
    {
        postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.extension.seatId = _seatId;
        postBody.extension.heroId = _heroId;
        request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(postBody));
        del = _del;
    }

    public override string subAddress
    {
        get { return "college"; }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        class_RetBody_hx retBody = null;
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            retBody = JsonConvert.DeserializeObject<class_RetBody_hx>(jsonStr);
            if (retBody != null)
            {
                retBody.Set(postBody.extension.seatId);
            }
        }

        if (del != null)
        {
            del(retBody != null, retBody);
        }
    }

    public override void FakeHandle()
    {
        if (del != null)
        {
            del(true, new class_RetBody_hx());
        }
    }
}
