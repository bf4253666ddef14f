using System;
using UnityEngine;

/// <summary>
/// In-app purchase manager: buys a product by the payment method the login server names
/// (eatMethod): the app store, the web pay page (BananaMgr), QuickSDK pay or BT185 pay. The record
/// changes only through the server's replies: a store receipt is verified by the pay server
/// (ReceiptVerifier) and an order checked (payCheck) until the server credits it; an SDK payment is
/// credited by LYpay. The client itself never grants anything.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class IAPManager : MonoBehaviour
{
    /// <summary>
    /// Parsed by name from the login reply's eat_method; an unknown name falls back to Apple.
    /// </summary>
    public enum EatMethod
    {
        Apple,
        Banana,
        QuickSDK,
        BT185
    }

    public EatMethod eatMethod = EatMethod.Apple;

    /// <summary>
    /// The pay code that means the payment went through (QuickMsg.onPaySuccess passes it); every
    /// other code, such as the SDK's "not paid", is a failed payment.
    /// </summary>
    public const int Paid = 1;

    /// <summary>
    /// Seconds spent so far waiting for the server to credit a paid order.
    /// </summary>
    public float elapse;

    /// <summary>
    /// True while a paid order is being checked with the server: payCheck is asked again every
    /// checkInterval seconds until the server credits the charge or waitTime runs out.
    /// </summary>
    public bool isCXpay;

    /// <summary>
    /// Set by CheckPayHandler when the server's charge count went up; the next Update ends the
    /// purchase as a success.
    /// </summary>
    public bool isSuccess;

    public float checkInterval = 3.0f;
    public float waitTime = 15.0f;

    string productId = string.Empty;
    string order = string.Empty;
    Action<bool> buyCallback;
    float nextCheck;
    bool checkInFlight;

    private static IAPManager _sInst = null;
    public static IAPManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = FindObjectOfType(typeof(IAPManager)) as IAPManager;
            }
            if (_sInst == null)
            {
                GameObject go = new GameObject("IAPManager");
                _sInst = go.AddComponent<IAPManager>();
                Debug.Log("Could not locate an IAPManager object. It was Generated Automaticly.");
            }
            return _sInst;
        }
    }

    /// <summary>
    /// Called each time the activity data arrives with the home info: the QuickSDK bridge is made
    /// ready before its first payment.
    /// </summary>
    public void Init()
    {
        if (eatMethod == EatMethod.QuickSDK)
        {
            _ = QuickMsg.Inst;
        }
    }

    /// <summary>
    /// Buys one product behind the loading mask: _cb (may be null) gets true only once the server
    /// has credited the charge, false when the payment or the check fails.
    /// </summary>
    public void func_BuyProduct_hx(string _productId, Action<bool> _cb)
    {
        productId = _productId;
        order = string.Empty;
        buyCallback = _cb;
        isSuccess = false;
        CommonObjects.Inst.iapLoading.Inst.SetActive(true);
        if (eatMethod == EatMethod.Banana)
        {
            BananaMgr.instance.func_StartEat_hx(_productId);
        }
        else if (eatMethod == EatMethod.QuickSDK)
        {
            QuickMsg.Inst.onPay(_productId, BTsdkPay);
        }
        else if (eatMethod == EatMethod.BT185)
        {
            SDkManager.Inst.Pay(_productId, BTsdkPay);
        }
        else
        {
            AppStore.Buy(_productId, (transactionId, receipt) => TransactionStatePurchased(_productId, transactionId, receipt), TransactionStateFailed);
        }
    }

    /// <summary>
    /// The SDK's answer to a payment. Only Paid goes on to the server, which credits it (LYpay);
    /// any other code ends the purchase as failed with nothing changed.
    /// </summary>
    public void BTsdkPay(int _code)
    {
        if (_code != Paid)
        {
            Debug.Log("IAP " + productId + " not paid, code " + _code);
            TransactionStateFailed(productId);
            return;
        }
        int paySn = RecordManager.rec.chargeMap.paySn;
        LYpayHandler handler = new LYpayHandler((bool success, object retBody) =>
        {
            if (success && RecordManager.rec.chargeMap.paySn > paySn)
            {
                MessageVC.Show("您有一笔充值到账");
                Finish(true);
            }
            else
            {
                TransactionStateFailed(productId);
            }
        });
        handler.func_Send_hx();
    }

    /// <summary>
    /// A payment page or store reports the transaction of _productId as purchased under _order.
    /// The store's receipt is verified by the pay server before the order is checked; the web pay
    /// page's order is checked when the page closes (BananaMgr).
    /// </summary>
    public void TransactionStatePurchased(string _productId, string _order, string _receipt)
    {
        productId = _productId;
        order = _order;
        Debug.Log(string.Format("IAP transaction purchased: {0} order {1}", _productId, _order));
        if (eatMethod != EatMethod.Apple)
        {
            return;
        }
        ReceiptVerifier.VerifyInfo info = new ReceiptVerifier.VerifyInfo();
        info.productId = _productId;
        info.transactionId = _order;
        info.receipt = _receipt;
        ReceiptVerifier.Verify(info, (bool verified) =>
        {
            if (verified)
            {
                DoPayCheck(_order);
            }
            else
            {
                TransactionStateFailed(_productId);
            }
        });
    }

    /// <summary>
    /// The store, the SDK or the server refused the payment of _productId.
    /// </summary>
    public void TransactionStateFailed(string _productId)
    {
        MessageVC.Show("支付失败");
        Finish(false);
    }

    /// <summary>
    /// Starts asking the server whether the order has been credited.
    /// </summary>
    public void DoPayCheck(string _order)
    {
        order = _order;
        isSuccess = false;
        isCXpay = true;
        elapse = 0;
        nextCheck = checkInterval;
        SendPayCheck();
    }

    void SendPayCheck()
    {
        checkInFlight = true;
        CheckPayHandler handler = new CheckPayHandler(order, delegate(bool success, object retBody)
        {
            checkInFlight = false;
        });
        handler.func_Send_hx();
    }

    void Update()
    {
        if (isSuccess)
        {
            isSuccess = false;
            Finish(true);
            return;
        }
        if (!isCXpay)
        {
            return;
        }
        elapse += Time.deltaTime;
        if (elapse >= waitTime)
        {
            // The server never credited the order in time: the purchase ends without a reward.
            isCXpay = false;
            elapse = 0;
            MessageVC.Show("网络波动");
            Finish(false);
            return;
        }
        if (!checkInFlight && elapse >= nextCheck)
        {
            nextCheck = elapse + checkInterval;
            SendPayCheck();
        }
    }

    /// <summary>
    /// Ends the purchase: the loading mask hides and the buyer hears the outcome.
    /// </summary>
    void Finish(bool _success)
    {
        CommonObjects.Inst.iapLoading.HideInst();
        Action<bool> cb = buyCallback;
        buyCallback = null;
        if (cb != null)
        {
            cb(_success);
        }
    }
}
