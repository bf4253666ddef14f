/*
 * Each method packs its arguments into a fresh dictionary under fixed keys and sends it as one
 * named event through TalkingDataGA.OnEvent. Nothing is kept between calls, so a charge request
 * and its success are tied together only by the orderId the caller passes to both.
 */
using System.Collections.Generic;

/// <summary>
/// Analytics wrapper: hands the account and charge events on to TalkingData as custom events.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class DataStatistics : MonoSingleton<DataStatistics>
{
    /// <summary>
    /// The serverId argument goes out under the key gameServer, not serverId.
    /// </summary>
    public void SetAccount(string accountId, string accountName, string serverId, int level)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("accountId", accountId);
        parameters.Add("accountName", accountName);
        parameters.Add("gameServer", serverId);
        parameters.Add("level", level);
        TalkingDataGA.OnEvent("SetAccount", parameters);
    }

    public void OnChargeRequest(string orderId, string iapId, int currencyAmount, string currencyType, int virtualCurrencyAmount, string paymentType)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("orderId", orderId);
        parameters.Add("iapId", iapId);
        parameters.Add("currencyAmount", currencyAmount);
        parameters.Add("currencyType", currencyType);
        parameters.Add("virtualCurrencyAmount", virtualCurrencyAmount);
        parameters.Add("paymentType", paymentType);
        TalkingDataGA.OnEvent("ChargeRequest", parameters);
    }

    /// <summary>
    /// Only the order id is sent; any amounts must be read from the matching ChargeRequest event.
    /// </summary>
    public void OnChargeSuccess(string orderId)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("orderId", orderId);
        TalkingDataGA.OnEvent("ChargeSuccess", parameters);
    }
}
