using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Requests of the children module (subAddress "child"): name a child, train one or every seated
/// child, restore energy with an item (one or all), the exam that makes an adult and a new seat.
/// The reply carries the changed parts of the record (the children and the seat map), resources and
/// items.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ChildHandler : HttpRequestHandler
{
    public override string subAddress { get { return "child"; } }

    public enum Module
    {
        renamed,
        bringup,
        onekey,
        restoreAll,
        restore,
        exam,
        create,
    }

    public delegate void Delegate(bool success, object retBody);

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            public string child_id;     // one child, or every seated child joined by commas
            public string name;
        }
        public string module;
        public Extension extension = new Extension();
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Record
        {
            public Dictionary<string, class_Record_Child_hx> chidrenMap;
            public class_Record_ChildSeatMap_hx chidrenSeatMap;
        }
        public Record record;
        public Dictionary<string, long> resource;
        public Dictionary<string, int> props;
        /// <summary>The player's new totals, sent when a child's stats have grown.</summary>
        public Ret_Property property;

        /// <summary>
        /// The children in the reply replace those of the record, and its seat map replaces the
        /// record's (a child that sat its exam has left it).
        /// </summary>
        public void Set()
        {
            if (record != null)
            {
                if (record.chidrenMap != null)
                {
                    foreach (var item in record.chidrenMap)
                    {
                        RecordManager.rec.chidrenMap[item.Key] = item.Value;
                    }
                }
                if (record.chidrenSeatMap != null)
                {
                    RecordManager.rec.chidrenSeatMap = record.chidrenSeatMap;
                }
            }
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_SetProps_hx(props);
            if (property != null)
            {
                property.Set();
            }
        }
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_RetBody_bringup_hx : RetBody
    {
        /// <summary>The blessing's multiple: above 1 when it doubled the training.</summary>
        public int LuckReward = 1;
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_RetBody_onekey_hx : RetBody
    {
        /// <summary>The children the blessing touched, with its multiple.</summary>
        public Dictionary<string, int> LuckReward;
    }

    Delegate del;
    Module module;

    public ChildHandler(Module _module, Delegate _del, string _childId, string _name)
    {
        module = _module;
        PostBody postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.extension.child_id = _childId;
        postBody.extension.name = _name;
        request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(postBody));
        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        RetBody retBody = null;
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            if (module == Module.bringup)
            {
                retBody = JsonConvert.DeserializeObject<class_RetBody_bringup_hx>(jsonStr);
            }
            else if (module == Module.onekey)
            {
                retBody = JsonConvert.DeserializeObject<class_RetBody_onekey_hx>(jsonStr);
            }
            else
            {
                retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            }
            if (retBody != null)
            {
                retBody.Set();
                RecordManager.Inst.func_UpdateRecord_hx();
            }
        }
        if (del != null)
        {
            del(statusCode == (int)ReturnCode.EnumSuccess, retBody);
        }
    }

    public override void FakeHandle()
    {
        if (del != null)
        {
            del(true, null);
        }
    }
}
