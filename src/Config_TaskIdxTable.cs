/*
 * Maps a task category and a task type to a slot index: func_Parse_hx fills a nested dictionary
 * from the rows, and FindIndex reads it. If FindIndex is called before parsing, every lookup logs
 * an error and returns 0.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

[Hotfix]
[System.Serializable]
public class class_Config_TaskIdxTable_hx
{
    public Entry[] array;

    //<taskType, <taskId, idx>>
    private Dictionary<int, Dictionary<int, int>> idxDict = new Dictionary<int, Dictionary<int, int>>();

    public void func_Parse_hx()
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (!idxDict.ContainsKey(array[i].task))
            {
                idxDict.Add(array[i].task, new Dictionary<int, int>());
            }
            // A later row with the same category and type overwrites an earlier one. The
            // dictionary is never cleared, so parsing twice keeps keys from the first pass.
            idxDict[array[i].task][array[i].type] = array[i].idx;
        }
    }

    public int FindIndex(TaskType taskType, int type)
    {
        int idx = 0;
        int taskTypeInt = (int)taskType;
        // A missing key makes the indexer throw, which is caught and logged. The result is then 0,
        // the same as a real index 0, so callers cannot tell the two apart.
        try
        {
            idx = idxDict[taskTypeInt][type];
        }
        catch (System.Exception)
        {
            Debug.LogErrorFormat("Cannot find task idx: taskType={0} type={1}", taskType.ToString(), type);
        }
        return idx;
    }

    [Hotfix]
    [System.Serializable]
    public class Entry
    {
        public int type;
        public int idx;
        public int task;
    }
}
