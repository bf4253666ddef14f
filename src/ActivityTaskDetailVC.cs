/*
 * Shows the list of reward tiers for one accumulation task and remembers the first tier in
 * Complete status so the view can scroll to it. SetData builds the cards and forces a layout
 * rebuild. OnEnable then starts a coroutine that waits for the end of the frame, when item
 * positions are known, and moves the scroll content to that item. A context-menu test method
 * cycles the same scroll through each allotted item in turn.
 */
using M4u;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityTaskDetailVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;
    public ScrollRect scroll;
    public LayoutGroup layout;

    string taskId;
    int taskType;

    M4uProperty<string> title = new M4uProperty<string>();
    public string Title { get { return title.Value; } set { title.Value = value; } }

    GameObject scrollToObj = null;
    List<class_Config_ActivityTaskRewardList_hx.class_Entry_hx> task = new List<class_Config_ActivityTaskRewardList_hx.class_Entry_hx>();
    /// <summary>
    /// Limits scrollToObj to the first Complete tier found in one SetData pass.
    /// </summary>
    bool iskai;
    public void SetData(string _taskId, int _taskType)
    {
        taskId = _taskId;
        taskType = _taskType;
        iskai = true;
        // Resets the scroll position so a new task does not open at the last task's offset.
        scroll.content.localPosition = Vector3.zero;

        Title = string.Format("累积{0}", ConfigManager.Inst.config_ActivityTaskName.FindNameForTaskType(_taskType));
        alloter.ResetAllItems();

        scrollToObj = null;

        List<class_Config_ActivityTaskRewardList_hx.class_Entry_hx> cfgList = ConfigManager.Inst.config_ActivityTaskRewardList.FindTasks(taskId, taskType);
        // Collects tiers in Complete or Enable status and stops once six are collected, because
        // the break comes when the count goes past five.
        for (int i = 0; i < cfgList.Count; i++)
        {
            if (cfgList[i].CheckTaskStatus() == TaskStatus.Complete || cfgList[i].CheckTaskStatus() == TaskStatus.Enable)
            {
                task.Add(cfgList[i]);
                if (task.Count > 5)
                {
                    break;
                }
            }
        }

        // If fewer than five tiers were collected, the full tier list is shown instead. For
        // example, 3 matches give the full list, while 5 or 6 matches show only those tiers.
        if (task.Count < 5)
        {
            task = ConfigManager.Inst.config_ActivityTaskRewardList.FindTasks(taskId, taskType);
        }
        for (int i = 0; i < task.Count; i++)
        {
            GameObject go = alloter.MakeNewItem();
            ActivityTaskDetailItemVC vc = go.GetComponent<ActivityTaskDetailItemVC>();
            vc.SetData(task[i]);
            if (scrollToObj == null && task[i].CheckTaskStatus() == TaskStatus.Complete && iskai)
            {
                iskai = false;
                scrollToObj = go;
            }
        }

        // task is cleared once the cards are built, so the next SetData starts collecting from an
        // empty list.
        task.Clear();
        // scrollRect refresh
        RectTransform rt = layout.GetComponent<RectTransform>();
        // Forces the layout to rebuild now, so the item positions are up to date before AutoScroll
        // reads them.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rt);
    }

    /// <summary>
    /// Scrolling only happens when the panel is enabled, so SetData has to run before the panel is
    /// shown for the jump to take effect.
    /// </summary>
    private void OnEnable()
    {
        if (scrollToObj != null)
        {
            StartCoroutine(AutoScroll(scrollToObj));
        }
    }

    /// <summary>
    /// Sets the content's y to the item's local y and then negates the whole vector, so the x and z
    /// of the content position are negated too.
    /// </summary>
    IEnumerator AutoScroll(GameObject _go)
    {
        yield return new WaitForEndOfFrame();
        Vector3 pos = scroll.content.localPosition;
        pos.y = _go.transform.localPosition.y;
        scroll.content.localPosition = -pos;
    }

    int testIdx = 0;

    /// <summary>
    /// Runs from the Unity inspector's context menu. Each call scrolls to the next available item
    /// and wraps back to 0 after the last one.
    /// </summary>
    [ContextMenu("Test")]
    void TestScroll()
    {
        List<GameObject> items = alloter.GetAvailableItems();
        StartCoroutine(AutoScroll(items[testIdx]));
        testIdx++;
        if (testIdx >= items.Count)
        {
            testIdx = 0;
        }
    }
}
