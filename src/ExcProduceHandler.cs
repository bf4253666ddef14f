using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Runs one trade, farming or recruiting action (or all three at once) of the manage screen: the
/// server adds the produce, and the record's times for the action are spent.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ExcProduceHandler : HttpRequestHandler
{
    public delegate void HandlerDelegate(int statusCode, class_RetBody_hx retBody);

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
        }

        /// <summary>The ProduceType name: business, agriculture, soldiers or onekey.</summary>
        public string module;
        public Extension extension = new Extension();
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_RetBody_hx
    {
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            /// <summary>What the single action produced (older replies without an add map).</summary>
            public long add;
        }

        /// <summary>The player's resource totals after the action.</summary>
        public Dictionary<string, long> resource;

        /// <summary>What was gained, keyed by resource id (copper, food, soldier).</summary>
        public Dictionary<string, long> add;

        public Extension extension = new Extension();

        /// <summary>The luck multiplier of the produce; above 1 is a miracle.</summary>
        public int LuckReward = 1;

        /// <summary>
        /// Writes the resource totals, then spends the times: one-key uses up every action that
        /// still has times (RecordProduceMap.OneKey), a single action one time.
        /// </summary>
        public void Set(ProduceType _type)
        {
            RecordManager.Inst.func_SetRes_hx(resource);

            RecordProduceMap produceMap = RecordManager.rec.produceMap;
            if (_type == ProduceType.onekey)
            {
                produceMap.OneKey();
            }
            else
            {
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

                if (produce != null && produce.times > 0)
                {
                    produce.times--;
                    // Using the last time restarts the refill clock, as one-key does.
                    if (produce.times == 0)
                    {
                        produce.time = NetConfigManager.Inst.SimServerTime;
                    }
                }
            }

            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    private PostBody postBody;
    private ProduceType produceType;
    private HandlerDelegate del;

    public ExcProduceHandler(ProduceType _type, HandlerDelegate _del)
    {
        produceType = _type;
        postBody = new PostBody();
        postBody.module = _type.ToString();

        string postStr = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.UTF8.GetBytes(postStr);

        del = _del;
    }

    public override string subAddress
    {
        get { return "excproduce"; }
    }

    /// <summary>
    /// The callback gets the status code whatever it is; the body only on success.
    /// </summary>
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        class_RetBody_hx retBody = null;
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            retBody = JsonConvert.DeserializeObject<class_RetBody_hx>(jsonStr);
            if (retBody != null)
            {
                retBody.Set(produceType);
            }
        }

        if (del != null)
        {
            del(statusCode, retBody);
        }
    }

    public override void FakeHandle()
    {
        if (del != null)
        {
            del((int)ReturnCode.EnumSuccess, new class_RetBody_hx());
        }
    }
}
