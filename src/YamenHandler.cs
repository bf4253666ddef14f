/*
 * Sends one request to the yamen or gvg endpoint and applies the reply to RecordManager. The
 * constructor serializes a PostBody, naming the module plus hero, user, key and id, into the
 * request's raw bytes. subAddress picks the endpoint from the current YamenKF mode. When the reply
 * arrives, func_Handle_hx picks a response type by module and, for several modules, by the same
 * mode. It deserializes the JSON with Newtonsoft, lets the body write itself into RecordManager,
 * and hands the body to the stored callback. A non-success status calls the callback with false
 * and null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class YamenHandler : HttpRequestHandler
{
    /// <summary>
    /// The callback gets success and the deserialized body, whose concrete type depends on module
    /// and mode, so callers cast it.
    /// </summary>
    public delegate void Delegate( bool success , System.Object retBody );
    /// <summary>
    /// del, module and postBody are set once in the constructor and read back in func_Handle_hx;
    /// card replies reuse postBody to find the hero.
    /// </summary>
    YamenHandler.Delegate del;
    YamenHandler.Module module;
    PostBody postBody;

    /// <summary>
    /// Newtonsoft writes the public field names as keys, giving
    /// {"module":...,"extension":{"hero_id":...,"user_id":...,"key":...,"id":...}}.
    /// </summary>
    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class PostBody
    {
        public string module;
        public Extension extension = new Extension();
        [Hotfix(HotfixFlag.Stateless)]
        public class Extension
        {
            public string hero_id;
            public string user_id;
            public string key;
            public string id;
        }
    }

    /// <summary>
    /// Each value selects both the module string sent and the reply type parsed in func_Handle_hx;
    /// several values share one reply type.
    /// </summary>
    public enum Module
    {
        rank ,
        gain ,
        log ,
        defend ,
        foe ,
        card ,
        battle ,
        fuchou ,
        tiaozhan ,
        zhuisha ,
        search ,
        restore ,
        enter,
        _out,
        KF_out,
        reward,
        finishget,
        join
    }

    /// <summary>
    /// Battle reply in yamen mode: the whole map record replaces RecordManager.rec.yamenMap, while
    /// add, the HP values and Abj/Bbj reach the caller only through the callback body.
    /// </summary>
    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class class_RetBody_Battle_hx
    {
        public class_Record_YamenMap_hx record;

        [Serializable]
        [Hotfix(HotfixFlag.Stateless)]
        public class class_Add_hx
        {
            public int score;
            public int green;
            public int bookExp;
        }
        public class_Add_hx add;

        public string code;
        public bool isWin{
            get{
                // A win is the code string exactly "1200"; "1200 " or a null code counts as not
                // won.
                return code == 1200.ToString();
            }
        }

        public long Ahp;

        public long Bhp;

        public int Abj;

        public int Bbj;

        public void func_Set_hx()
        {
            RecordManager.rec.yamenMap = record;
        }
    }
     
    /// <summary>
    /// The gvg counterpart of the yamen battle reply; its record goes to RecordManager.rec.gvgMap
    /// instead.
    /// </summary>
    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class class_gvgRetBody_Battle_hx
    {
        public class_Record_gvgYamenMap_hx record;

        [Serializable]
        [Hotfix(HotfixFlag.Stateless)]
        public class class_Add_hx
        {
            public int score;
            public int green;
            public int bookExp;
        }
        public class_Add_hx add;

        public string code;
        public bool isWin{
            get{
                return code == 1200.ToString();
            }
        }

        public long Ahp;

        public long Bhp;

        public int Abj;

        public int Bbj;

        public void func_Set_hx()
        {
            RecordManager.rec.gvgMap = record;
        }
    }

    /// <summary>
    /// Rank reply: the list and the player's own score and rank in extension are only passed to the
    /// callback.
    /// </summary>
    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class class_RetBody_Rank_hx
    {
        [Serializable]
        [Hotfix(HotfixFlag.Stateless)]
        public class class_RankEntry_hx 
        {
            public int rank;

            public string uid;

            public string serverid;

            public int guanzhiLevel;

            public string kingIdc;

            public string recordName;

            public long score;
        }
        public List<class_RankEntry_hx> rank;
        
        [Serializable]
        [Hotfix(HotfixFlag.Stateless)]
        public class class_Extension_hx
        {
            public long score;

            public int rank;
        }
        public class_Extension_hx extension;
    }

    /// <summary>
    /// Gain reply in yamen mode: it patches battle and store on the existing yamenMap rather than
    /// replacing it, so yamenMap must already be set when record is present.
    /// </summary>
    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class class_RetBody_Gain_hx
    {
        [Serializable]
        [Hotfix(HotfixFlag.Stateless)]
        public class class_Record_hx
        {
            public class_Record_YamenMap_hx.class_Battle_hx battle;
            public Dictionary<string,int> store;
        }
        public class_Record_hx record;
        public Dictionary<string,long> resource;
        
        public void func_Set_hx()
        {
            if(record != null)
            {
                RecordManager.rec.yamenMap.battle = record.battle;
                RecordManager.rec.yamenMap.store = record.store;
            }
            // Resources are applied only when the reply carries them; otherwise they stay as they
            // are.
            if(resource != null)RecordManager.Inst.func_SetRes_hx(resource);
        }
    }

    /// <summary>
    /// Gain reply for gvg mode, patching gvgMap the same way.
    /// </summary>
    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class class_gvgRetBody_Gain_hx
    {
        [Serializable]
        [Hotfix(HotfixFlag.Stateless)]
        public class class_Record_hx
        {
            public class_Record_gvgYamenMap_hx.class_Battle_hx battle;
            public Dictionary<string,int> store;
        }
        public class_Record_hx record;
        public Dictionary<string,long> resource;
        
        public void func_Set_hx()
        {
            if(record != null)
            {
                RecordManager.rec.gvgMap.battle = record.battle;
                RecordManager.rec.gvgMap.store = record.store;
            }
            if(resource != null)RecordManager.Inst.func_SetRes_hx(resource);
        }
    }

    /// <summary>
    /// One defense entry, used as dictionary values for defend replies and as list items for log
    /// replies.
    /// </summary>
    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class class_RetBody_DefenseMsg_hx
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

    /// <summary>
    /// Enemy entry; foe replies are a string-keyed dictionary of these, passed straight to the
    /// callback.
    /// </summary>
    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class class_RetBody_EnemyMsg_hx
    {

        public string name; 
    
        public long power;

        public long score;

        public long time;

        public int guanzhiLevel;
    
        public string uid;    
    }

    /// <summary>
    /// Card reply: extension stays a raw string, and record holds the hero's new experience values.
    /// </summary>
    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class class_RetBody_YamenCard_hx
    {
        [Hotfix(HotfixFlag.Stateless)]
        public class class_Record_hx
        {
            public int bookExp;
    
            public int skillExp;
        }
        public string extension;
    
        public class_Record_hx record;
    
        public Dictionary<string,int> props;
        
        /// <summary>
        /// Takes the request's PostBody because the hero is looked up by the extension.hero_id that
        /// was sent.
        /// </summary>
        public void func_Set_hx(PostBody postBody)
        {
            class_Record_Hero_hx _DataHero = RecordManager.Inst.func_FindHeroRecord_hx(postBody.extension.hero_id);
            if(_DataHero != null && record != null)
            {
                // A zero counts as not sent and leaves the stored value; bookExp 0 with skillExp
                // 350 updates only skillExp.
                if(record.bookExp != 0)_DataHero.bookExp = record.bookExp;
                if(record.skillExp != 0)_DataHero.skillExp = record.skillExp;
            }
            if(props != null)RecordManager.Inst.func_SetProps_hx(props);
        }
    }

    /// <summary>
    /// Search reply describing one found player; it is not stored, only passed to the callback.
    /// </summary>
    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class class_RetBody_HuntSearch_hx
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

    /// <summary>
    /// Shared by fuchou, zhuisha and tiaozhan replies in yamen mode: the map is replaced and props
    /// applied.
    /// </summary>
    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class class_RetBody_Revenge_Hunt_hx
    {
        public class_Record_YamenMap_hx record;
        public Dictionary<string,int> props;
        public void Set()
        {
            RecordManager.rec.yamenMap = record;
            RecordManager.Inst.func_SetProps_hx(props);
        }
    }

    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class class_gvgRetBody_Revenge_Hunt_hx
    {
        public class_Record_gvgYamenMap_hx record;
        public Dictionary<string,int> props;
        public void Set()
        {
            RecordManager.rec.gvgMap = record;
            RecordManager.Inst.func_SetProps_hx(props);
        }
    }

    /// <summary>
    /// Restore reply: its func_Set_hx already calls func_UpdateRecord_hx, so the handler does not
    /// call it again.
    /// </summary>
    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class class_RetBody_Restore_hx
    {
        public class_Record_YamenMap_hx record;
        public Dictionary<string,int> props;
        public void func_Set_hx()
        {
            RecordManager.rec.yamenMap = record;
            RecordManager.Inst.func_SetProps_hx(props);
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class class_gvgRetBody_Restore_hx
    {
        public class_Record_gvgYamenMap_hx record;
        public Dictionary<string,int> props;
        public void func_Set_hx()
        {
            RecordManager.rec.gvgMap = record;
            RecordManager.Inst.func_SetProps_hx(props);
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    /// <summary>
    /// Used for both reward and finishget replies. props and resource apply only when present, and
    /// the record refresh runs either way. reward and rewards are only passed to the callback.
    /// </summary>
    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class class_RetBody_Rankreward_hx
    {
        public Dictionary<string,int> props;
        public Dictionary<string,long> resource;
        public Dictionary<string,int> reward;
        public List<ThingGroup> rewards;
        public void func_Set_hx()
        {
            if(props != null)RecordManager.Inst.func_SetProps_hx(props);
            if(resource != null)RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    /// <summary>
    /// Fallback body with no fields; Set does nothing, so only the record refresh follows.
    /// </summary>
    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class class_RetBody_hx
    {
        public void Set(){}
    }

    /// <summary>
    /// When omitted, _id defaults to a single space.
    /// </summary>
    public YamenHandler( YamenHandler.Module _module , string _heroId , string _userId , string _key , string _id = " " , YamenHandler.Delegate _del = null )
    {
        module = _module;
        postBody = new PostBody();
        // TrimStart removes leading underscores only, so Module._out is sent as "out" while KF_out
        // stays "KF_out".
        this.postBody.module = _module.ToString().TrimStart('_');
        this.postBody.extension.hero_id = _heroId;
        this.postBody.extension.user_id = _userId;
        this.postBody.extension.key = _key;
        this.postBody.extension.id = _id;
        // Serialized once here, so changing postBody after construction does not change the
        // request bytes.
        string _json = JsonConvert.SerializeObject( postBody );
        this.request.RawData = Encoding.Default.GetBytes( _json );
        del = _del;
    }

    /// <summary>
    /// YamenKF.Yamen maps to "yamen" and any other mode to "gvg", read from the current mode each
    /// time.
    /// </summary>
    public override string subAddress
    {
        get
        {
            if( CommonObjects.Inst.yamen.Component.kf == YamenKF.Yamen ) return "yamen";
            else return "gvg";
        }
    }

    /// <summary>
    /// Dispatches on module. For modules with both yamen and gvg reply types, the mode is read
    /// again here at reply time, so it should still match the mode subAddress used for the request.
    /// </summary>
    public override void func_Handle_hx( int statusCode , string jsonStr )
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            // Enter, exit and join replies are a bare map record rather than a wrapper; it
            // replaces the stored map, and its isget goes into playerRecord.id.
            if( module == YamenHandler.Module.enter ||  module == YamenHandler.Module._out ||  module == YamenHandler.Module.KF_out || module == Module.join )
            {
                if( CommonObjects.Inst.yamen.Component.kf == YamenKF.Yamen )
                {
                    class_Record_YamenMap_hx _retBody = JsonConvert.DeserializeObject<class_Record_YamenMap_hx>( jsonStr ); 
                    if( _retBody != null )
                    {
                        RecordManager.Inst.playerRecord.id = _retBody.isget;
                        RecordManager.rec.yamenMap = _retBody;
                        RecordManager.Inst.func_UpdateRecord_hx();
                    }
                    del( true , _retBody );
                }
                else
                {
                    class_Record_gvgYamenMap_hx _retBody = JsonConvert.DeserializeObject<class_Record_gvgYamenMap_hx>( jsonStr ); 
                    if( _retBody != null )
                    {
                        RecordManager.Inst.playerRecord.id = _retBody.isget;
                        RecordManager.rec.gvgMap = _retBody;
                        RecordManager.Inst.func_UpdateRecord_hx();
                        // The stored gvg data is kept when the reply leaves it out.
                        if(_retBody.gvg != null)
                        {
                            RecordManager.Inst.gvg = _retBody.gvg;
                        }
                    }
                    if( del != null ) del( true , _retBody );
                }
            }
            else if( module == YamenHandler.Module.battle )
            {
                if( CommonObjects.Inst.yamen.Component.kf == YamenKF.Yamen )
                {
                    YamenHandler.class_RetBody_Battle_hx _retBody = JsonConvert.DeserializeObject<YamenHandler.class_RetBody_Battle_hx>( jsonStr ); 
                    if( _retBody != null )
                    {
                        // Each branch writes the body into RecordManager and refreshes before
                        // invoking the callback, so the callback sees the updated record.
                        _retBody.func_Set_hx();
                        RecordManager.Inst.func_UpdateRecord_hx();
                    }
                    del(true , _retBody);
                }
                else
                {
                    YamenHandler.class_gvgRetBody_Battle_hx _retBody = JsonConvert.DeserializeObject<YamenHandler.class_gvgRetBody_Battle_hx>( jsonStr ); 
                    if( _retBody != null )
                    {
                        _retBody.func_Set_hx();
                        RecordManager.Inst.func_UpdateRecord_hx();
                    }
                    del(true , _retBody);
                }
            }
            else if( module == YamenHandler.Module.gain )
            {
                if( CommonObjects.Inst.yamen.Component.kf == YamenKF.Yamen )
                {
                    YamenHandler.class_RetBody_Gain_hx _retBody = JsonConvert.DeserializeObject<YamenHandler.class_RetBody_Gain_hx>( jsonStr ); 
                    if( _retBody != null)
                    {
                        _retBody.func_Set_hx();
                        RecordManager.Inst.func_UpdateRecord_hx();
                    }
                    del(true , _retBody);
                }
                else
                {
                    YamenHandler.class_gvgRetBody_Gain_hx _retBody = JsonConvert.DeserializeObject<YamenHandler.class_gvgRetBody_Gain_hx>( jsonStr ); 
                    if( _retBody != null )
                    {
                        _retBody.func_Set_hx();
                        RecordManager.Inst.func_UpdateRecord_hx();
                    }
                    del(true , _retBody);
                }
            }
            else if( module == Module.rank )
            {
                // Rank data is not stored; only the record refresh runs before the callback.
                YamenHandler.class_RetBody_Rank_hx _retBody = JsonConvert.DeserializeObject<YamenHandler.class_RetBody_Rank_hx>( jsonStr ); 
                if(_retBody != null)
                {
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                del(true , _retBody);
            }
            else if( module == YamenHandler.Module.defend )
            {
                Dictionary<string, YamenHandler.class_RetBody_DefenseMsg_hx> _retBody = JsonConvert.DeserializeObject<Dictionary<string, YamenHandler.class_RetBody_DefenseMsg_hx>>(jsonStr);
                // Defend replies replace yamenDefenseMsgs wholesale; log replies of the same entry
                // type are not stored.
                RecordManager.Inst.yamenDefenseMsgs = _retBody;
                del(true , _retBody);
            }
            else if( module == YamenHandler.Module.log )
            {
                List<YamenHandler.class_RetBody_DefenseMsg_hx> _retBody = JsonConvert.DeserializeObject<List<YamenHandler.class_RetBody_DefenseMsg_hx>>(jsonStr);
                del(true , _retBody);
            }
            else if( module == YamenHandler.Module.foe )
            {
                Dictionary<string, YamenHandler.class_RetBody_EnemyMsg_hx> _retBody = JsonConvert.DeserializeObject<Dictionary<string, YamenHandler.class_RetBody_EnemyMsg_hx>>(jsonStr);
                del(true , _retBody);
            }
            else if( module == YamenHandler.Module.search )
            {
                YamenHandler.class_RetBody_HuntSearch_hx _retBody = JsonConvert.DeserializeObject<YamenHandler.class_RetBody_HuntSearch_hx>( jsonStr ); 
                del(true , _retBody);
            }
            else if( module == YamenHandler.Module.card )
            {
                YamenHandler.class_RetBody_YamenCard_hx _retBody = JsonConvert.DeserializeObject<YamenHandler.class_RetBody_YamenCard_hx>( jsonStr ); 
                if( _retBody != null )
                {
                    _retBody.func_Set_hx(postBody);
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                del(true , _retBody);
            }
            else if( module == YamenHandler.Module.fuchou || module == YamenHandler.Module.zhuisha || module == YamenHandler.Module.tiaozhan )
            {
                if( CommonObjects.Inst.yamen.Component.kf == YamenKF.Yamen )
                {
                    YamenHandler.class_RetBody_Revenge_Hunt_hx _retBody = JsonConvert.DeserializeObject<YamenHandler.class_RetBody_Revenge_Hunt_hx>( jsonStr ); 
                    if( _retBody != null )
                    {
                        _retBody.Set();
                        RecordManager.Inst.func_UpdateRecord_hx();
                    }
                    del(true , _retBody);
                }
                else
                {
                    YamenHandler.class_gvgRetBody_Revenge_Hunt_hx _retBody = JsonConvert.DeserializeObject<YamenHandler.class_gvgRetBody_Revenge_Hunt_hx>( jsonStr ); 
                    if( _retBody != null )
                    {
                        _retBody.Set();
                        RecordManager.Inst.func_UpdateRecord_hx();
                    }
                    del(true , _retBody);
                }
            }
            else if( module == YamenHandler.Module.restore )
            {
                if( CommonObjects.Inst.yamen.Component.kf == YamenKF.Yamen )
                {
                    YamenHandler.class_RetBody_Restore_hx _retBody = JsonConvert.DeserializeObject<YamenHandler.class_RetBody_Restore_hx>( jsonStr ); 
                    if( _retBody != null )
                    {
                        _retBody.func_Set_hx();
                    }
                    del(true , _retBody);
                }
                else
                {
                    YamenHandler.class_gvgRetBody_Restore_hx _retBody = JsonConvert.DeserializeObject<YamenHandler.class_gvgRetBody_Restore_hx>( jsonStr ); 
                    if( _retBody != null )
                    {
                        _retBody.func_Set_hx();
                    }
                    del(true , _retBody);
                }
            }
            else if( module == YamenHandler.Module.reward )
            {
                // reward and finishget parse the same type and run identical steps.
                YamenHandler.class_RetBody_Rankreward_hx _retBody = JsonConvert.DeserializeObject<YamenHandler.class_RetBody_Rankreward_hx>( jsonStr ); 
                if( _retBody != null )
                {
                    _retBody.func_Set_hx();
                }
                del(true , _retBody);
            }
            else if( module == YamenHandler.Module.finishget )
            {
                YamenHandler.class_RetBody_Rankreward_hx _retBody = JsonConvert.DeserializeObject<YamenHandler.class_RetBody_Rankreward_hx>( jsonStr ); 
                if( _retBody != null )
                {
                    _retBody.func_Set_hx();
                }
                del(true , _retBody);
            }
            else
            {
                YamenHandler.class_RetBody_hx _retBody = JsonConvert.DeserializeObject<YamenHandler.class_RetBody_hx>( jsonStr ); 
                if( _retBody != null )
                {
                    _retBody.Set();
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                del(true , _retBody);
            }
        }
        else
        {
            // Any status other than ReturnCode.EnumSuccess reports failure with no body, and
            // jsonStr is not parsed.
            del(false , null);
        }
    }

    /// <summary>
    /// Reports success with a null body without touching RecordManager, so callers must also accept
    /// a null body on success.
    /// </summary>
    public override void FakeHandle()
    {
        del(true , null);
    }
}
