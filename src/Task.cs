using System.Collections.Generic;

/// <summary>
/// The condition of a task row (main mission, daily task, achievement, activity task): which
/// progress counter of the player record it watches, and the value that counter must reach.
/// Progress is read from the record on every access, so it is always current.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Task
{
    TaskType taskType;
    int type;

    /// <summary>
    /// The value to reach, parsed from the row's condition; 0 when the condition is not a number.
    /// </summary>
    public long ConditionValue { get; private set; }

    public void SetData(TaskType _taskType, int _type, string _condition)
    {
        taskType = _taskType;
        type = _type;
        long value;
        ConditionValue = long.TryParse(_condition, out value) ? value : 0;
    }

    /// <summary>
    /// The counter for this task's type. Main missions, daily tasks and achievements keep their
    /// counters in lists of the task record, at the index the task index table gives for the
    /// type; activity tasks keep theirs in the activity record under the type's string key. A
    /// counter the record does not have yet counts as 0.
    /// </summary>
    public long progress
    {
        get
        {
            var rec = RecordManager.rec;
            if (rec == null)
            {
                return 0;
            }
            if (taskType == TaskType.Active)
            {
                long value;
                if (rec.activityMap.tasksn != null && rec.activityMap.tasksn.TryGetValue(type.ToString(), out value))
                {
                    return value;
                }
                return 0;
            }

            int index = ConfigManager.Inst.config_TaskIdxTable.FindIndex(taskType, type);
            switch (taskType)
            {
                case TaskType.Main:
                    return ValueAt(rec.taskMap.ManTaskData, index);
                case TaskType.Daily:
                    List<int> data = rec.taskMap.DayCountMap.data;
                    return data != null && index < data.Count ? data[index] : 0;
                case TaskType.Achievement:
                    return ValueAt(rec.taskMap.SnCountData, index);
            }
            return 0;
        }
    }

    /// <summary>
    /// How far the task has come, as progress over the condition value (1 is done). A condition
    /// of 0 counts as done.
    /// </summary>
    public float complete
    {
        get
        {
            if (ConditionValue == 0)
            {
                return 1f;
            }
            return (float)progress / ConditionValue;
        }
    }

    public bool IsDone()
    {
        return progress >= ConditionValue;
    }

    static long ValueAt(List<long> list, int index)
    {
        return list != null && index < list.Count ? list[index] : 0;
    }
}
