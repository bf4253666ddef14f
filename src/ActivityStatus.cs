/// <summary>
/// Where a limited-time activity stands. init (0) is also the record's status before its reward
/// is opened.
/// </summary>
public enum ActivityStatus
{
    init = 0,
    Running,
    Delaying,
    Finishing,
    Finished,
}
