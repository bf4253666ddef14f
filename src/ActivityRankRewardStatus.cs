/// <summary>
/// Whether an activity's rank reward can be claimed.
/// </summary>
public enum ActivityRankRewardStatus
{
    TooEarly,
    RankTooLow,
    Enable,
    RewardReceived,
}
