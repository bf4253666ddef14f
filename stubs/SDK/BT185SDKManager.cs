// Stand-in for the BT185 sign-in and pay SDK: sign-in signs in the account named by the setting
// BT185_ACCOUNT (an environment variable, "guest" when unset), plainly; every payment answers "not
// paid" (only a test's own call sets PayAnswer otherwise); game-data reports are only logged.
using System;
using UnityEngine;

public class BT185SDKManager : MonoBehaviour
{
    /// <summary>The code a payment callback gets: the stand-in never takes money.</summary>
    public const int NotPaid = 0;
    /// <summary>The code payments answer: NotPaid unless a test sets it.</summary>
    public static int PayAnswer = NotPaid;

    public static Action OnInitSuccCb;

    static BT185SDKManager inst;
    public static BT185SDKManager instance
    {
        get
        {
            if (inst == null) inst = new GameObject("BT185SDKManager").AddComponent<BT185SDKManager>();
            return inst;
        }
    }

    public static string Account
    {
        get
        {
            string ac = Environment.GetEnvironmentVariable("BT185_ACCOUNT");
            return string.IsNullOrEmpty(ac) ? "guest" : ac;
        }
    }

    public void Login(Action<string, string> onSucceed)
    {
        Debug.Log("BT185 sign-in: " + Account);
        if (onSucceed != null) onSucceed(Account, "bt185-" + Account);
    }

    public void Pay(string productId, Action<int> cb)
    {
        Debug.Log("BT185 pay " + productId + (PayAnswer == NotPaid ? ": not paid" : ": code " + PayAnswer));
        if (cb != null) cb(PayAnswer);
    }

    public void SubmitGameData(int type)
    {
        Debug.Log("BT185 game data " + type);
    }
}
