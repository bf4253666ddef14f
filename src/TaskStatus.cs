/// <summary>
/// Where a task or reward stands: not reached yet, reached and claimable, or claimed.
/// </summary>
public enum TaskStatus
{
    InProgress,
    Complete,
    RewardReceived,
    Enable,
}
