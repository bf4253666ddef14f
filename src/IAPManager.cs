using System;
using UnityEngine;

/// <summary>
/// In-app purchase manager: holds the payment method the login server names and runs a purchase.
/// A purchase goes to the billing SDK (SDkManager.Pay); only when the SDK answers "paid" is the
/// server asked (payCheck) whether it has credited the charge, and the record changes only through
/// that reply (CheckPayHandler.RetBody.Set). The client itself never grants anything.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class IAPManager : MonoBehaviour
{
    /// <summary>
    /// Parsed by name from the login reply's eat_method; an unknown name falls back to Apple.
    /// </summary>
    public enum EatMethod
    {
        Apple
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
    /// Called each time the activity data arrives with the home info. Nothing is prepared here
    /// yet.
    /// </summary>
    public void Init()
    {
    }

    /// <summary>
    /// Buys one product: the billing SDK is asked to pay, and _cb (may be null) gets true only once
    /// the server has credited the charge, false when the payment or the check fails.
    /// </summary>
    public void func_BuyProduct_hx(string _productId, Action<bool> _cb)
    {
        productId = _productId;
        order = string.Empty;
        buyCallback = _cb;
        isSuccess = false;
        SDkManager.Inst.Pay(_productId, BTsdkPay);
    }

    /// <summary>
    /// The SDK's answer to a payment. Only Paid goes on to the server check; any other code ends
    /// the purchase as failed with nothing changed.
    /// </summary>
    public void BTsdkPay(int _code)
    {
        if (_code == Paid)
        {
            DoPayCheck(order);
        }
        else
        {
            Debug.Log("IAP " + productId + " not paid, code " + _code);
            MessageVC.Show("支付失败");
            Finish(false);
        }
    }

    /// <summary>
    /// A payment page or store reports the transaction of _productId as purchased under _order;
    /// that order is the one the server is asked about afterwards.
    /// </summary>
    public void TransactionStatePurchased(string _productId, string _order, string _receipt)
    {
        productId = _productId;
        order = _order;
        Debug.Log(string.Format("IAP transaction purchased: {0} order {1}", _productId, _order));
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

    void Finish(bool _success)
    {
        Action<bool> cb = buyCallback;
        buyCallback = null;
        if (cb != null)
        {
            cb(_success);
        }
    }
}
