using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Spends restore items (DF_MASTER_AGAIN_PROPS) to give the affairs one more time each, up to the
/// affairs cap.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class RestoreMasterHandler : HttpRequestHandler
{
    public delegate void Delegate(bool success);

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            /// <summary>How many restore items to use.</summary>
            public int num;
        }

        public Extension extension = new Extension();
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        /// <summary>The item counts left after the restore, keyed by item id.</summary>
        public Dictionary<string, int> props;

        /// <summary>Writes the item counts, then adds one time per item used, capped at masterMap.up.</summary>
        public void Set(int _num)
        {
            RecordManager.Inst.func_SetProps_hx(props);
            class_Record_Master_hx master = RecordManager.rec.masterMap;
            master.times = Mathf.Min(master.up, master.times + _num);
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    private PostBody postBody;
    private Delegate del;

    public RestoreMasterHandler(int _useNumber, Delegate _del)
    {
        postBody = new PostBody();
        postBody.extension.num = _useNumber;
        request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(postBody));
        del = _del;
    }

    public override string subAddress
    {
        get { return "restoremaster"; }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        bool success = false;
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            RetBody retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            if (retBody != null)
            {
                retBody.Set(postBody.extension.num);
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
