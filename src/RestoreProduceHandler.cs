using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Spends restore items (DF_PRODUCE_AGAIN_PROPS) to give a trade, farming or recruiting action of
/// the manage screen one more time each, up to the produce cap.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class RestoreProduceHandler : HttpRequestHandler
{
    public delegate void HandlerDelegate(bool success);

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

        /// <summary>The ProduceType name: business, agriculture or soldiers.</summary>
        public string module;
        public Extension extension = new Extension();
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        /// <summary>The item counts left after the restore, keyed by item id.</summary>
        public Dictionary<string, int> props;

        /// <summary>
        /// Writes the item counts, then adds one time per item used, capped at produceMap.up.
        /// </summary>
        public void Set(ProduceType _type, int _num)
        {
            RecordManager.Inst.func_SetProps_hx(props);

            RecordProduceMap produceMap = RecordManager.rec.produceMap;
            RecordProduce produce = null;
            switch (_type)
            {
                case ProduceType.business:
                    produce = produceMap.business;
                    break;
                case ProduceType.agriculture:
                    produce = produceMap.agriculture;
                    break;
                case ProduceType.soldiers:
                    produce = produceMap.soldiers;
                    break;
            }

            if (produce != null)
            {
                produce.times = Mathf.Min(produceMap.up, produce.times + _num);
            }

            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    private PostBody postBody;
    private ProduceType produceType;
    private HandlerDelegate del;

    public RestoreProduceHandler(ProduceType _type, int _useNumber, HandlerDelegate _del)
    {
        produceType = _type;
        postBody = new PostBody();
        postBody.module = _type.ToString();
        postBody.extension.num = _useNumber;

        string postStr = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(postStr);

        del = _del;
    }

    public override string subAddress
    {
        get { return "restoreproduce"; }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        bool success = false;
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            var retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            if (retBody != null)
            {
                retBody.Set(produceType, postBody.extension.num);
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
