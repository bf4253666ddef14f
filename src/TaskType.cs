/// <summary>
/// The kinds of task. The numbers are the "task" column of the task index table (taskidx), so
/// they must not be renumbered.
/// </summary>
public enum TaskType
{
    Main = 1,           // 主线任务
    Daily = 2,          // 每日必做
    Achievement = 3,    // 成就
    Active = 4,         // 活动任务
}
