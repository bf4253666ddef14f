/// <summary>
/// Whether an XGSR event's rank reward can be claimed.
/// </summary>
public enum XGSRRankRewardStatus
{
    TooEarly,
    RankTooLow,
    Enable,
    RewardReceived,
}
