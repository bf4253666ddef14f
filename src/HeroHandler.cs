/*
 * Sends a hero action named by a HeroModule value to the "hero" route and writes the returned hero
 * record, property, resources and props into the player record. The constructor serializes the
 * module name, the hero id and one extra id into the request body. func_Handle_hx reads mk_up
 * replies as RetBody_Upgrade and all other modules as RetBody, applying them only when the reply's
 * hero id is already a key of heroMap.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class HeroHandler : HttpRequestHandler
{
    public delegate void Delegate(bool success, object ret);
    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        [System.Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            public string book_id = string.Empty;
            public string aura_id = string.Empty;
        }
        public string module;
        public string hero_id;
        public Extension extension = new Extension();
    }
    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        public string module;
        public string hero_id;
        public class_Record_Hero_hx heroMap;
        public Ret_Resource resource;
        public Ret_Property property;
        public Dictionary<string, int> props;
    }
    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_Upgrade
    {
        /// <summary>
        /// Stays 1 when the reply has no LuckReward field.
        /// </summary>
        public int LuckReward = 1;

        public class_Record_Hero_hx heroMap;
        public Ret_Property property;
        public Dictionary<string, long> resource;
        public int levelUpCost;
        public string hero_id;

        /// <summary>
        /// Nothing is written to the hero when hero_id is not in heroMap. levelUpCost is set on the
        /// stored entry after any replacement, so it lands on the new heroMap when one was sent and
        /// on the old record otherwise.
        /// </summary>
        public void Set()
        {
            Dictionary<string, class_Record_Hero_hx> heroMaps = RecordManager.Inst.playerRecord.heroMap;
            if (heroMaps.ContainsKey(this.hero_id))
            {
                if (heroMap != null)
                    heroMaps[this.hero_id] = heroMap;
                heroMaps[this.hero_id].levelUpCost = levelUpCost;
            }
            if (property != null)
                property.Set();

            if (resource != null)
                RecordManager.Inst.func_SetRes_hx(resource);
        }
    }

    Delegate del;
    PostBody postBody;

    /// <summary>
    /// _bookId fills aura_id for mk_halo_up and book_id for every other module; the unused field
    /// stays string.Empty in the JSON.
    /// </summary>
    public HeroHandler(HeroModule _module, string _heroId, string _bookId, Delegate _del = null)
    {
        postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.hero_id = _heroId;
        if (_module == HeroModule.mk_halo_up)
            postBody.extension.aura_id = _bookId;
        else
            postBody.extension.book_id = _bookId;

        string data = JsonConvert.SerializeObject(postBody);
        this.request.RawData = Encoding.Default.GetBytes(data);
        this.del = _del;
    }

    public override string subAddress
    {
        get { return "hero"; }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            // An empty reply body is reported as a failure.
            if (jsonStr == string.Empty)
            {
                del(false, null);
            }
            else
            {
                if (this.postBody.module == HeroModule.mk_up.ToString())
                {
                    var retBody = JsonConvert.DeserializeObject<RetBody_Upgrade>(jsonStr);
                    if (retBody != null)
                    {
                        retBody.Set();
                        RecordManager.Inst.func_UpdateRecord_hx();
                    }
                    del(true, retBody);
                }
                else
                {
                    var retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
                    
                    // For mk_book_props, a reply with no hero_id is reported as a failure, yet the
                    // parsed body is still passed and the record update still runs.
                    if (retBody != null && retBody.hero_id == null )
                    {
                        if (this.postBody.module == HeroModule.mk_book_props.ToString())
                        {
                            RecordManager.Inst.func_UpdateRecord_hx();
                            del(false, retBody);
                            return;
                        }
                    }
                   
                    if (retBody != null)
                    {
                        var heroMaps = RecordManager.Inst.playerRecord.heroMap;

                        // The hero record is replaced wholesale by the reply's heroMap. Property,
                        // resource and props are then applied in that order, before the update and
                        // the callback.
                        if (heroMaps.ContainsKey(retBody.hero_id))
                        {
                            heroMaps[retBody.hero_id] = retBody.heroMap;
                            if (retBody.property != null)
                                retBody.property.Set();
                            if (retBody.resource != null)
                                retBody.resource.Set();
                            RecordManager.Inst.func_SetProps_hx(retBody.props);
                            RecordManager.Inst.func_UpdateRecord_hx();
                            del(true, retBody);
                            return;
                        }
                    }
                }
             }
        }
        del(false, null);
    }
    public override void FakeHandle()
    {
        del(true, null);
    }
}
