using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Answers the current affairs event with one of its two options: the resource or item reward
/// (resource) or the title exp (exp). The server adds the reward and hands the next event.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ExcMasterHandler : HttpRequestHandler
{
    public enum MasterModule
    {
        resource,
        exp,
    }

    public delegate void Delegate(bool success);

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        public string module;
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        /// <summary>The player's resource totals after the reward (title exp included).</summary>
        public Dictionary<string, long> resource;
        /// <summary>The item counts after the reward, keyed by item id.</summary>
        public Dictionary<string, int> props;
        /// <summary>The affairs record with the next event and the times left.</summary>
        public class_Record_Master_hx masterMap;

        /// <summary>
        /// The record's affairs entry is replaced, not changed in place, so a caller holding the old
        /// one still reads the event just answered.
        /// </summary>
        public void Set()
        {
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_SetProps_hx(props);
            if (masterMap != null)
            {
                RecordManager.rec.masterMap = masterMap;
            }
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    private Delegate del;

    public ExcMasterHandler(MasterModule _module, Delegate _del)
    {
        PostBody postBody = new PostBody();
        postBody.module = _module.ToString();
        request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(postBody));
        del = _del;
    }

    public override string subAddress
    {
        get { return "excmaster"; }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        bool success = false;
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            RetBody retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            if (retBody != null)
            {
                retBody.Set();
                success = true;
            }
        }

        if (del != null)
        {
            del(success);
        }
    }

    public override void FakeHandle()
    {
        if (del != null)
        {
            del(true);
        }
    }
}
