using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using XLua;

/// <summary>
/// Uses (or, with SetIsMaterial, merges) an item ("props") on the server and writes the reply into
/// the record: the new item counts, resources, the heroes and wives the item changed, and the
/// player's icon when the item was an icon change.
/// </summary>
[Hotfix]
public class PropsUseHandler : HttpRequestHandler
{
    public delegate void Delegate(bool success, object retBody);

    [Serializable]
    [Hotfix]
    public class PostBody
    {
        public string props_id;
        public int num;
        public string hero_id;
        public string wife_id;
        public string child_id;
        public string iconId;
        /// <summary>
        /// True when the request merges the item from its material instead of using it.
        /// </summary>
        public bool isMaterial;
    }

    /// <summary>
    /// What every use reply may carry. The reply is applied field by field; a missing field leaves
    /// that part of the record as it was.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody
    {
        /// <summary>New counts of the items the use changed, the used item included.</summary>
        public Dictionary<string, int> props;
        public Dictionary<string, long> resource;
        /// <summary>The changed heroes, keyed by hero id; each replaces the local record.</summary>
        public Dictionary<string, class_Record_Hero_hx> heroMap;
        /// <summary>The changed wives, keyed by wife id; each replaces the local record.</summary>
        public Dictionary<string, Record_Wife> wifeMap;
        public Ret_Property property;

        public void Set()
        {
            RecordManager.Inst.func_SetProps_hx(props);
            RecordManager.Inst.func_SetRes_hx(resource);
            if (heroMap != null)
            {
                foreach (KeyValuePair<string, class_Record_Hero_hx> pair in heroMap)
                {
                    RecordManager.rec.heroMap[pair.Key] = pair.Value;
                }
            }
            if (wifeMap != null)
            {
                foreach (KeyValuePair<string, Record_Wife> pair in wifeMap)
                {
                    RecordManager.rec.wifeMap[pair.Key] = pair.Value;
                }
            }
            if (property != null)
            {
                property.Set();
            }
        }
    }

    /// <summary>
    /// The reply of a hero item: add holds, per hero id, what each attribute gained.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_Hero : RetBody
    {
        public Dictionary<string, RetBody_HeroAdd> add = new Dictionary<string, RetBody_HeroAdd>();
    }

    /// <summary>
    /// One hero's gains, one field per HeroPropertyType member.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_HeroAdd
    {
        public int force;
        public int intelligence;
        public int political;
        public int charm;
        public int bookExp;
        public int skillExp;

        public int GetPropAdd(HeroPropertyType _type)
        {
            switch (_type)
            {
                case HeroPropertyType.force:
                    return force;
                case HeroPropertyType.intelligence:
                    return intelligence;
                case HeroPropertyType.political:
                    return political;
                case HeroPropertyType.charm:
                    return charm;
                case HeroPropertyType.bookExp:
                    return bookExp;
                case HeroPropertyType.skillExp:
                    return skillExp;
            }
            return 0;
        }
    }

    /// <summary>
    /// The reply of a random-wife item: add holds, per wife id, the intimacy and attraction gained.
    /// </summary>
    [Serializable]
    [Hotfix]
    public class RetBody_RandomWife : RetBody
    {
        public Dictionary<string, RetBody_WifeAdd> add = new Dictionary<string, RetBody_WifeAdd>();
    }

    [Serializable]
    [Hotfix]
    public class RetBody_WifeAdd
    {
        public int intimacy;
        public int attraction;
    }

    private Delegate del;
    private PostBody postBody;

    /// <summary>
    /// Uses _num of an item on a hero, a wife or a child (empty ids for none), or, with _iconId,
    /// changes the player's icon.
    /// </summary>
    public PropsUseHandler(string _propsId, string _heroId, string _wifeId, int _num, string _childId,
        string _iconId, Delegate _del)
    {
        postBody = new PostBody();
        postBody.props_id = _propsId;
        postBody.hero_id = _heroId;
        postBody.wife_id = _wifeId;
        postBody.num = _num;
        postBody.child_id = _childId;
        postBody.iconId = _iconId;
        del = _del;
    }

    /// <summary>
    /// Uses _num of an item, on the hero _heroId when the item needs one.
    /// </summary>
    public PropsUseHandler(string _propsId, int _num, Delegate _del, string _heroId)
        : this(_propsId, _heroId, string.Empty, _num, string.Empty, string.Empty, _del)
    {
    }

    public void SetIsMaterial(bool _isMaterial)
    {
        postBody.isMaterial = _isMaterial;
    }

    public override string subAddress
    {
        get { return "propsuse"; }
    }

    /// <summary>
    /// The body is serialized here rather than in the constructor, so SetIsMaterial called after
    /// construction still reaches the server.
    /// </summary>
    public override void func_Send_hx()
    {
        string postStr = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(postStr);
        base.func_Send_hx();
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            RetBody retBody = (RetBody)JsonConvert.DeserializeObject(jsonStr, GetRetBodyType());
            if (retBody != null)
            {
                retBody.Set();
            }
            // The icon the request named is the player's icon once the server has taken the item.
            if (!string.IsNullOrEmpty(postBody.iconId))
            {
                RecordManager.rec.iconId = postBody.iconId;
            }
            RecordManager.Inst.func_UpdateRecord_hx();
            del(true, retBody);
        }
        else
        {
            del(false, null);
        }
    }

    /// <summary>
    /// Hero items (an attribute type or a random hero) answer with RetBody_Hero, random-wife items
    /// with RetBody_RandomWife, every other use or merge with RetBody.
    /// </summary>
    Type GetRetBodyType()
    {
        if (!postBody.isMaterial)
        {
            class_Config_ItemEntry_hx item = ConfigManager.Inst.FindItem(postBody.props_id);
            if (item != null)
            {
                if (item.isRandomWifeItem)
                {
                    return typeof(RetBody_RandomWife);
                }
                if (item.isRandomHeroItem || item.mk_type > 0)
                {
                    return typeof(RetBody_Hero);
                }
            }
        }
        return typeof(RetBody);
    }

    public override void FakeHandle()
    {
        del(true, null);
    }
}
