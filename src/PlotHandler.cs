/*
 * Sends "plot" activity requests that combine a module with an optional exc action and a hero and
 * props id, then applies the matching reply to the shared record. The constructor serializes
 * module, exc and extension into the body and keeps both the module and the PostBody, because
 * func_Handle_hx picks the reply type from that pair. Most branches call the reply's Set and then
 * func_UpdateRecord_hx. Battle replies carry a nested log body whose own Set runs inside theirs,
 * sending log entries to the plot UI component or to RecordManager.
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
/*******************************t
 * 活动
 * ******************************/

[Hotfix]
public class PlotHandler : HttpRequestHandler
{
    public enum Module
    {
        enter,//进入
        MGJ,//蒙古军
        Boss,//咕叮boss
        rank,
        store,//商店
    }

    public enum Exc
    {
        battle, //战斗(每场战斗调用一次)
        log,//通告
        socre,//分数排行榜
        kill,//击杀排行榜
        bosshp,//获取boss血量
        restore,//蒙古军重置碟仙次数
        none,
    }

    public delegate void Delegate(bool success, object retBody);
    private Delegate del;

    private Module module;
    public PlotHandler(Module _module, Exc _exc, string _heroId, string _propsId, Delegate _del = null)
    {
        module = _module;
        postBody = new PostBody();
        postBody.module = _module.ToString();
        // Exc.none is sent as an empty string rather than "none", so (enter, none) produces
        // "exc":"". Every other value travels as its enum name, including the spelling "socre".
        postBody.exc = _exc == Exc.none ? string.Empty : _exc.ToString();
        postBody.extension.hero_id = _heroId;
        postBody.extension.props_id = _propsId;

        string postStr = JsonConvert.SerializeObject(postBody);
        request.RawData = System.Text.Encoding.Default.GetBytes(postStr);

        del = _del;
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
            public string hero_id;
            public string props_id;
        }
        public string module;
        public string exc;
        public Extension extension = new Extension();
    }

    //实现基类中的抽象接口

    public override string subAddress
    {
        get
        {
            return "plot";
        }
    }

    [Serializable]
    [Hotfix]
    public class RetBody_enter
    {
        [Hotfix]
        public class Record
        {
            public Record_Plot PlotMap;
            public Record_WorldBoss worldboss;
        }
        [Hotfix]
        public class Extension
        {
            public int join;
            public string name;
        }
        [Hotfix]
        public class Add
        {
            public int guanzhiExp;//官职经验
            public int score;//分数
            public int integral;//积分
        }
        public Record record;
        public Extension extension;
        public Add add;
        public int rank;

        public void Set()
        {
            if (record != null)
            {
                // PlotMap and worldboss apply only when present, and worldboss writes itself
                // through func_Set_hx.
                if(record.PlotMap != null)
                { 
                    RecordManager.rec.PlotMap = record.PlotMap;
                }

                if(record.worldboss != null)
                {
                    record.worldboss.func_Set_hx();
                }
            }

            if (extension != null)
            {
                // Writes the killer name and participant count straight into the boss dead-report
                // window reached through CommonObjects, so that window must exist whenever an
                // enter reply carries extension.
                GourdinDeadReportVC report = CommonObjects.Inst.plot.Component.gourdin.deadReportWindow;
                report.Killer = extension.name;
                report.PlayerNumber = extension.join;
            }

            if (add != null)
            {
                RecordManager.Inst.gourdinRankReward  = add;
                // Stored one higher than the server's rank, so rank 0 becomes 1, and it is written
                // only when add is present.
                RecordManager.Inst.gourdianRank = rank + 1;
            }
        }
    }

    //蒙古军通告
    [Serializable]
    [Hotfix]
    public class RetBody_Mongolia_Log
    {
        [Serializable]
        [Hotfix]
        public class Extension
        {
            public int score;
            public int rank;
        }

        public List<class_MongoliaLogEntry_hx> rank;
        public Extension extension;

        public void Set()
        {
            // Each entry is parsed before the body is handed to SetLog, so the component receives
            // entries that are already parsed.
            foreach(var n in rank)
            {
                n.func_Parse_hx();
            }
            CommonObjects.Inst.plot.Component.monglia.SetLog(this);
        }
    }


    //咕叮通告
    [Serializable]
    [Hotfix]
    public class RetBody_Gourdin_Log
    {
        [Hotfix]
        public class Extension
        {
            public long score;
            public int rank;
        }

        public Extension extension;
        public List<class_GourdinLogEntry_hx> rank;

        public void Set()
        {
            // Keeps the whole body in RecordManager for later readers instead of pushing it to a
            // component as the MGJ log does.
            RecordManager.Inst.gourdinLog = this;
        }
    }

    //【蒙古军 战斗】
    [Serializable]
    [Hotfix]
    public class RetBody_Mongolia_Battle
    {
        [Serializable]
        [Hotfix]
        public class Record
        {
            public Record_Plot Plotmap;
        }
        [Serializable]
        [Hotfix]
        public class Add
        {
            public long copper;
            public int score;//会有
            public int integral;

        }

        public Record record;
        public string code;
        public Dictionary<string, long> resource;
        public Dictionary<string, int> props;
        public Add add;
        public RetBody_Mongolia_Log extension;

        public void Set()
        {
            if(record != null)
            {
                // Assigned whenever record is present, with no check on Plotmap itself.
                RecordManager.rec.PlotMap = record.Plotmap;
            }
            
            if(resource != null)
            {
                RecordManager.Inst.func_SetRes_hx(resource);
            }
            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
            // The nested log runs its own Set, which parses entries and updates the MGJ log view.
            // add and code are not applied here and reach the caller only through the returned
            // body.
            if(extension != null)
            {
                extension.Set();
            }
        }
    }

    //【咕叮 战斗】
    [Serializable]
    [Hotfix]
    public class RetBody_Gourdin_Battle
    {
        [Serializable]
        [Hotfix]
        public class Record
        {
            public Record_Plot Plotmap;
            public Record_WorldBoss worldboss;
        }

        [Serializable]
        [Hotfix]
        public class Add
        {
            public int score;
            public int integral;
        }

        public Record record;
        public string code;
        public Add add;
        public RetBody_Gourdin_Log extension;

        public void Set()
        {
            if(record != null)
            {
                RecordManager.rec.PlotMap = record.Plotmap;
                if (record.worldboss != null)
                {
                    // Unlike Plotmap, worldboss is applied only when present.
                    record.worldboss.func_Set_hx();
                }
            }

            // The nested log body stores itself in RecordManager.Inst.gourdinLog, so a battle
            // reply also refreshes the stored boss log.
            if (extension != null)
            {
                extension.Set();
            }
        }
    }

    //【分数 排行榜】
    [Serializable]
    [Hotfix]
    public class RetBody_Rank_Score
    {
        [Hotfix]
        public class ScoreRankEntry
        {
            public int rank;
            public string recordName;
            public long score;
            public string kingIdc;

            public string scoreAsTime
            {
                get
                {
                    // Formats the numeric score with CommonFunctions.MakeDataTimeString so it can
                    // be shown as a time string.
                    return CommonFunctions.MakeDataTimeString(score);
                }
            }
        }

        [Hotfix]
        public class Extension
        {
            public long score;
            public int rank;
        }

        /// <summary>
        /// Shared by the score and kill rankings. It has no Set and the handler applies nothing
        /// from it.
        /// </summary>
        public ScoreRankEntry[] rank;
        public Extension extension;
    }

    [Serializable]
    [Hotfix]
    public class RetBody_Restore
    {

        [Serializable]
        [Hotfix]
        public class Record
        {
            public Record_Plot PlotMap;
        }
        public Record record;
        public Dictionary<string, int> props;
        /// <summary>
        /// Restore and store replies have the same shape: PlotMap and props each apply only when
        /// present.
        /// </summary>
        public void Set()
        {
            if (record != null)
            {
                RecordManager.rec.PlotMap = record.PlotMap;
            }
            
            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
        }
    }

    [Serializable]
    [Hotfix]
    public class RetBody_Store
    {

        [Serializable]
        [Hotfix]
        public class Record
        {
            public Record_Plot PlotMap;
        }
        public Record record;
        public Dictionary<string, int> props;
        public void Set()
        {
            if (record != null)
            {
                RecordManager.rec.PlotMap = record.PlotMap;
            }

            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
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

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            // enter is chosen by module alone, whatever exc was sent.
            if(module == Module.enter)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_enter>(jsonStr);
                if(retBody != null)
                {
                    retBody.Set();
                    RecordManager.Inst.func_UpdateRecord_hx();//更新所有
                }
                del(true, retBody);
            }
            else
            {
                 // The checks below return on their first match, so each (module, exc) pair maps
                 // to one type. For example, (MGJ, log) gives RetBody_Mongolia_Log and (Boss,
                 // battle) gives RetBody_Gourdin_Battle.
                 if(module == Module.MGJ && postBody.exc == Exc.log.ToString())
                 {
                    var retBody = JsonConvert.DeserializeObject<RetBody_Mongolia_Log>(jsonStr);
                    if(retBody != null)
                    {
                        retBody.Set();
                        RecordManager.Inst.func_UpdateRecord_hx();//更新所有
                    }
                    del(true, retBody);
                    return;
                 }
                 if (module == Module.MGJ && postBody.exc == Exc.battle.ToString())
                 {
                    var retBody = JsonConvert.DeserializeObject<RetBody_Mongolia_Battle>(jsonStr);
                    if (retBody != null)
                    {
                        retBody.Set();
                        RecordManager.Inst.func_UpdateRecord_hx();//更新所有
                    }
                    del(true, retBody);
                    return;
                 }
                 if (module == Module.Boss && postBody.exc == Exc.battle.ToString())
                 {
                    var retBody = JsonConvert.DeserializeObject<RetBody_Gourdin_Battle>(jsonStr);
                    if (retBody != null)
                    {
                        retBody.Set();
                        RecordManager.Inst.func_UpdateRecord_hx();//更新所有
                    }
                    del(true, retBody);
                    return;
                 }
                  if (module == Module.Boss && postBody.exc == Exc.log.ToString())
                  {
                     var retBody = JsonConvert.DeserializeObject<RetBody_Gourdin_Log>(jsonStr);
                     if (retBody != null)
                     {
                        // Boss log replies skip func_UpdateRecord_hx because Set only stores the
                        // body.
                        retBody.Set();
                     }
                     del(true, retBody);
                     return;
                  }


                  if (module == Module.rank && (postBody.exc == Exc.socre.ToString() || postBody.exc == Exc.kill.ToString()))
                  {
                     // Ranking replies go to the callback with no Set and no record refresh.
                     var retBody = JsonConvert.DeserializeObject<RetBody_Rank_Score>(jsonStr);

                     del(true, retBody);
                     return;
                  }

                // restore is tested for every module, so (MGJ, restore) and (Boss, restore) both
                // land here.
                if (postBody.exc == Exc.restore.ToString())
                {
                    var retBody = JsonConvert.DeserializeObject<RetBody_Restore>(jsonStr);
                    if (retBody != null)
                    {
                        retBody.Set();
                        RecordManager.Inst.func_UpdateRecord_hx();//更新所有

                    }
                    del(true, retBody);
                }
                else if (postBody.module == Module.store.ToString())
                {
                    // Matched on the module string, so it is reached only when exc is not restore
                    // and no earlier pair matched, as with (store, none).
                    var retBody = JsonConvert.DeserializeObject<RetBody_Store>(jsonStr);
                    if (retBody != null)
                    {
                        retBody.Set();
                        RecordManager.Inst.func_UpdateRecord_hx();//更新所有

                    }
                    del(true, retBody);
                }
                else//不是蒙古军报名/和排行榜通告
                {
                    // Anything else, such as (rank, log) or (MGJ, bosshp), gets the empty RetBody,
                    // whose Set does nothing before the record refresh.
                    var retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
                    if (retBody != null)
                    {
                        retBody.Set();
                        RecordManager.Inst.func_UpdateRecord_hx();//更新所有
                    }
                    del(true, retBody);
                }
            }
        }
        else
        {
            del(false, null);
        }
    }

    public override void FakeHandle()
    {
        // Reports success with a null body and makes no record changes.
        del(true, null);
    }
}
