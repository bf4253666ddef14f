/*
 * Runs a browser-based payment. A request for the product returns pay info, a success code opens
 * its URL, and closing the page starts a server check of the order. The pay info is kept in a
 * field from the request callback until the check, and the check clears it, so each stored pay
 * info is checked at most once.
 */
using UnityEngine;

public class BananaMgr : MonoSingleton<BananaMgr>
{
    public BananaHandler.class_RetBody_hx payInfo;
    string productId = string.Empty;

    public void func_StartEat_hx(string _productId)
    {
        productId = _productId;
        BananaHandler BananaReq = new BananaHandler(_productId, delegate (bool status, BananaHandler.class_RetBody_hx _payInfo)
        {
            payInfo = _payInfo;
            // Only the code "1000" opens the payment page; any other reply is stored in payInfo
            // but nothing further happens.
            if (payInfo.code == "1000")
            {
                func_OpenUrl_hx(payInfo.url);
            }
        });

        BananaReq.func_Send_hx();
    }

    private void func_OpenUrl_hx(string _url)
    {
        CommonObjects.Inst.iapLoading.Component.gameObject.SetActive(true);

        Application.OpenURL(_url);
        // The transaction is reported to IAPManager right after the page opens and before any
        // check, with the order from the reply and the literal string "null".
        IAPManager.Inst.TransactionStatePurchased(productId, payInfo.order, "null");
    }

    /// <summary>
    /// 香蕉页面关闭时通知
    /// 检测是否已经购买成功，发起检测请求
    /// </summary>
    public void func_UrlOver_hx()
    {
        CommonObjects.Inst.iapLoading.Component.gameObject.SetActive(false);

        func_CheckBananaSuccess_hx();
    }

    public void func_CheckBananaSuccess_hx()
    {
        if (payInfo == null)
        {
            return;
        }

        // The order is copied into a local so the callback still has it after payInfo is cleared
        // below.
        string _order = payInfo.order;
        CheckBananaHandler _checkReq = new CheckBananaHandler(_order, delegate (bool _ok, CheckBananaHandler.class_RetBody_hx ret)
        {
            if (_ok)
            {
                IAPManager.Inst.DoPayCheck(_order);
                DataStatistics.instance.OnChargeSuccess(_order);
            }
            else
            {
                MessageVC.Show("支付失败");
            }
        });
        _checkReq.func_Send_hx();

        payInfo = null; //处理完成，要清空
    }
}
