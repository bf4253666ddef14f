/*
 * Sends an App Store receipt to the pay server for verification. The body combines the receipt
 * data, the product price from the IAP table, and the current player and logic server details. Any
 * reply, whatever its code, reaches the callback as success along with that code. A timeout or
 * offline mode gives failure with code 0.
 */
using UnityEngine;
using BestHTTP;
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class iOSCheckPayHandler : HttpRequestHandler
{
    public override ServerType serverType { get { return ServerType.PayServer; } }
    public override string subAddress { get { return "iOSpayCheck"; } }
    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        public string Product_Id;
        public string order_id;
        public string valid_str;
        public int Product_Price;
        public string User_Id;
        public string UserName;
        public int Server_Id;
        public string serverName;
        public string channel_id;
        public string device_info;
        public string GS = string.Empty;
    }
    
    /// <summary>
    /// Replaces the base retry, so a timeout reports once and never resends.
    /// </summary>
    public override void TimeOut()
    {
        del.Invoke(false, 0);
    }
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        del.Invoke(true, statusCode);
    }

    public override void FakeHandle()
    {
        del(false, 0);
    }

    private Delegate del;
	public iOSCheckPayHandler(ReceiptVerifier.VerifyInfo _info, Delegate _del = null)
	{
		var goods = ConfigManager.Inst.config_IAPTable.FindGoods(_info.productId);
        var postBody = new PostBody()
        {
            Product_Id = _info.productId,
            order_id = _info.transactionId,
            valid_str = _info.receipt,
            GS = NetConfigManager.Inst.logicServerInfo.location,
            Product_Price = goods.pay,
            User_Id = RecordManager.rec.uid,
            UserName = RecordManager.rec.recordName,
            Server_Id = NetConfigManager.Inst.logicServerInfo.id,
            serverName = NetConfigManager.Inst.logicServerInfo.name,
            channel_id = NetConfigManager.Inst.channelId,
            device_info = NetConfigManager.Inst.deviceInfo
        };
        string parameter = Newtonsoft.Json.JsonConvert.SerializeObject(postBody);
        request.RawData = System.Text.Encoding.UTF8.GetBytes(parameter);
        // Replaces the 8 second timeout set in the base constructor.
        request.Timeout = System.TimeSpan.FromSeconds(20);
        del = _del;
    }

    /// <summary>
    /// Returning false stops the base from printing error codes and from its return to login on
    /// 1007, so every code reaches func_Handle_hx.
    /// </summary>
    public override bool IsPrintErrCode()
    {
        return false;
    }

    public delegate void Delegate(bool success, int retCode);
}
