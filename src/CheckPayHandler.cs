/*
 * Sends an order number to the logic server's "payCheck" endpoint and, on a successful reply,
 * folds the returned charge state, VIP level, first-pay reward flag and resources into the local
 * record. The constructor serializes the request body once as UTF-8 JSON and keeps the optional
 * callback. func_Handle_hx later deserializes RetBody, calls its Set, and then reports the outcome
 * to that callback.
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

/*******************************
 * 检查订单
 * ******************************/

[Hotfix]
public class CheckPayHandler : HttpRequestHandler
{
    public override ServerType serverType
    {
        get
        {
            return ServerType.LogicServer;
        }
    }

    public delegate void Delegate(bool success, object retBody);
    private Delegate del;

    public CheckPayHandler(string order_id, Delegate _del = null)
    {
        string postStr = JsonConvert.SerializeObject(new PostBody() {orderNo = order_id });
        request.RawData = System.Text.Encoding.UTF8.GetBytes(postStr);
        del = _del;
    }

    [Serializable]
    [Hotfix]
    public class PostBody
    {
        public string orderNo;
    }

    [Serializable]
    [Hotfix]
    public class RetBody
    {
        public void Set()
        {
            if (record != null)
            {
                if (RecordManager.rec.chargeMap.paySn < record.chargeMap.paySn)
                {
                    MessageVC.Show("您有一笔充值到账");
                    IAPManager.Inst.elapse = 0;
                    IAPManager.Inst.isCXpay = false;
                    IAPManager.Inst.isSuccess = true;
                }

                RecordManager.rec.fuliMap.fistPayReward = record.fistPayReward;
                RecordManager.rec.chargeMap = record.chargeMap;
                RecordManager.rec.vipLevel = record.vipLevel;
            }
            // This runs even when record is null, so resources from the reply are applied and the
            // record is refreshed in either case.
            RecordManager.Inst.func_SetRes_hx(resource);
            RecordManager.Inst.func_UpdateRecord_hx();
        }
        [Hotfix]
        public class Record
        {
            public int fistPayReward;
            public int vipLevel;
            public class_Record_ChargeMap_hx chargeMap;
        }
        public Record record;
        public Dictionary<string, long> resource;
    }

    //实现基类中的抽象接口

    public override string subAddress
    {
        get
        {
            return "payCheck";
        }
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            var retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            if(retBody != null)
            {
                retBody.Set();
                del(true, retBody);
                return;
            }
        }
        // Reached both for a non-success status and for a reply that deserializes to null, and
        // both report (false, null).
        del(false, null);
    }

    public override void FakeHandle()
    {
        // Reports success with a null body and applies nothing to the record.
        del(true, null);
    }
}
