// Stand-in for the app store's purchase service (the device's in-app purchase plugin): every purchase
// answers "not paid" (the transaction fails). Only a test's own call sets Paid, and then a purchase
// reports a transaction id and a receipt.
using System;
using System.Text;
using UnityEngine;

public static class AppStore
{
    /// <summary>Whether purchases go through: false unless a test sets it.</summary>
    public static bool Paid;

    public static void Buy(string productId, Action<string, string> onPurchased, Action<string> onFailed)
    {
        if (!Paid)
        {
            Debug.Log("App store purchase " + productId + ": not paid");
            onFailed(productId);
            return;
        }
        string transactionId = "store" + DateTime.UtcNow.Ticks;
        onPurchased(transactionId, Convert.ToBase64String(Encoding.UTF8.GetBytes(productId + ":" + transactionId)));
    }
}
