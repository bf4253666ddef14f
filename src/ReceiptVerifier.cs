using System;

/// <summary>
/// Has the pay server verify an app store receipt (iOSCheckPayHandler, "iOSpayCheck"): the answer is
/// verified only with status 1000.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public static class ReceiptVerifier
{
    /// <summary>A purchased transaction of the store: the product, its transaction id and receipt.</summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class VerifyInfo
    {
        public string productId;
        public string transactionId;
        public string receipt;
    }

    public static void Verify(VerifyInfo _info, Action<bool> _cb)
    {
        iOSCheckPayHandler handler = new iOSCheckPayHandler(_info, (success, retCode) =>
        {
            _cb(success && retCode == (int)ReturnCode.EnumSuccess);
        });
        handler.func_Send_hx();
    }
}
