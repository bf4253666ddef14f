/*
 * Shows the master event screen. OnChange copies the player record's master map into bound
 * properties: cap, times, two multipliers and the start time. It also looks up the event text,
 * options and background by the map's type and a serial id taken from a task's progress. Each of
 * the two choices sends a resource or experience request; on success the riser shows the reward
 * built from the masterMap fetched at click time, and DelayRefresh masks clicks, reverses the
 * background, waits half a second, re-reads and restarts it. Restore spends an item up to Up
 * times. Update adds recovered times locally for each whole refresh period passed and shows a
 * countdown once times reach zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class MasterVC : M4uContextMonoBehaviour
{
    public RewardRiser rewardRiser;
    public GameObject clickMask;
    public DOTweenAnimation bgAnim;

    /// <summary>
    /// Server time seen at the previous Update or OnChange, used to count period boundaries crossed
    /// since then.
    /// </summary>
    long lastUpdateTime;
    /// <summary>
    /// The record's master time, the anchor from which whole refresh periods are counted.
    /// </summary>
    long startRecoverTime;
    /// <summary>
    /// Period length in the same units as server time, read from DF_MASTER_RE_TIME in OnChange.
    /// </summary>
    int Refresh;

    #region 属性
    public M4uProperty<int> up = new M4uProperty<int>();
    /// <summary>
    /// 上限
    /// </summary>
    public int Up
    {
        get
        {
            return up.Value;
        }
        set
        {
            up.Value = value;
        }
    }

    /// <summary>
    /// 次数
    /// </summary>
    public M4uProperty<int> times = new M4uProperty<int>();
    public int Times {
        get
        {
            return times.Value;
        }
        set
        {
            times.Value = value;
        }
    }

    /// <summary>
    /// 倍率1
    /// </summary>
    public M4uProperty<long> v1 = new M4uProperty<long>();
    public long V1
    {
        get
        {
            return v1.Value;
        }
        set
        {
            v1.Value = value;
        }
    }

    /// <summary>
    /// 倍率2
    /// </summary>
    public M4uProperty<int> v2 = new M4uProperty<int>();
    public int V2
    {
        get
        {
            return v2.Value;
        }
        set
        {
            v2.Value = value;
        }
    }

    /// <summary>
    /// 选择1的范例
    /// </summary>
    public M4uProperty<string> option1 = new M4uProperty<string>();
    public string Option1
    {
        get
        {
            return option1.Value;
        }
        set
        {
            option1.Value = value;
        }
    }

    /// <summary>
    /// 选择2的范例
    /// </summary>
    public M4uProperty<string> option2 = new M4uProperty<string>();
    public string Option2
    {
        get
        {
            return option2.Value;
        }
        set
        {
            option2.Value = value;
        }
    }

    /// <summary>
    /// 选择1的奖励
    /// </summary>
    public M4uProperty<string> award1 = new M4uProperty<string>();
    public string Award1
    {
        get
        {
            return award1.Value;
        }
        set
        {
            award1.Value = value;
        }
    }

    /// <summary>
    /// 选择2的奖励
    /// </summary>
    public M4uProperty<string> award2 = new M4uProperty<string>();
    public string Award2
    {
        get
        {
            return award2.Value;
        }
        set
        {
            award2.Value = value;
        }
    }

    /// <summary>
    /// 故事文字
    /// </summary>
    public M4uProperty<string> storyText = new M4uProperty<string>();
    public string StoryText
    {
        get
        {
            return storyText.Value;
        }
        set
        {
            storyText.Value = value;
        }
    }

    /// <summary>
    /// 故事图片
    /// </summary>
    public M4uProperty<Sprite> storySprite = new M4uProperty<Sprite>();
    public Sprite StorySprite
    {
        get
        {
            return storySprite.Value;
        }
        set
        {
            storySprite.Value = value;
        }
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    public M4uProperty<string> countDown = new M4uProperty<string>();
    public string CountDown
    {
        get
        {
            return countDown.Value;
        }
        set
        {
            countDown.Value = value;
        }
    }
    #endregion

    #region 数据
    public PlayerVM Player { get; set; }
    public ItemVM RecoverItem { get; set; }
    #endregion

    private string recoverItemid = string.Empty;
    private List<string> awardItemId_Key = new List<string>();
    

    private void Awake()
    {
        Player = new PlayerVM();
        RecoverItem = new ItemVM();
        recoverItemid = ConstantConfigManager.Inst.GetValue<string>("DF_MASTER_AGAIN_PROPS");
        // Types 4, 5 and 6 index this list at 0, 1 and 2 respectively.
        awardItemId_Key = ConstantConfigManager.Inst.GetValue<List<string>>("DF_MASTER_EXC_PROPS");
        
    }

    private void OnDestroy()
    {

    }

    private void OnEnable()
    {
        OnChange();

        clickMask.SetActive(false);  
    }

    public void OnChange()
    {
        // With no record nothing is read, so the fields keep their previous values.
        if(RecordManager.Inst.playerRecord == null)
        {
            return;
        }
        Player.OnChange();

        class_Record_Master_hx master = RecordManager.Inst.playerRecord.masterMap;

        Task task = new Task();
        task.SetData(TaskType.Achievement, 4, "99999999");
        // The task's progress, cast to int, is the serial id that selects the event text together
        // with the master type.
        int serialId = (int)task.progress;

        Debug.LogFormat("master serialId = {0}", serialId);

        class_Config_EventEntry_hx cfgEvent = ConfigManager.Inst.FindEvent(master.type, serialId);

        Up = master.up;
        Times = master.times;
        V1 = master.v1;
        V2 = master.v2;
        Option1 = cfgEvent.option_item;
        Option2 = cfgEvent.option_exp;
        Award1 = GetAwardNameByType(master.type);
        Award2 = TextRes.Get("ResName_GuanzhiExp");
        StoryText = cfgEvent.text;
        StorySprite = cfgEvent.bgSprite;
       

        RecoverItem.SetData(recoverItemid);
        // Resetting the last-seen time here means Update counts only periods that end after this
        // refresh, since Times was just taken from the record.
        lastUpdateTime = NetConfigManager.Inst.SimServerTime;
        startRecoverTime = master.time;

        Refresh = ConstantConfigManager.Inst.GetValue<int>("DF_MASTER_RE_TIME");
    }

    /// <summary>
    /// Types 1 to 3 map to resource text names and 4 to 6 to item names from the configured list;
    /// any other type, or an item not found, gives an empty string.
    /// </summary>
    private string GetAwardNameByType(int type)
    {
        string name = string.Empty;
        switch (type)
        {
            case 1:
                name = TextRes.Get("ResName_Copper");
                break;
            case 2:
                name = TextRes.Get("ResName_Food");
                break;
            case 3:
                name = TextRes.Get("ResName_Soldier");
                break;
            case 4:
                class_Config_ItemEntry_hx item = ConfigManager.Inst.FindItem(awardItemId_Key[0]);
                if (item != null)
                {
                    name = item.name;
                }
                break;
            case 5:
                item = ConfigManager.Inst.FindItem(awardItemId_Key[1]);
                if (item != null)
                {
                    name = item.name;
                }
                break;
            case 6:
                item = ConfigManager.Inst.FindItem(awardItemId_Key[2]);
                if (item != null)
                {
                    name = item.name;
                }
                break;
        }
        return name;
    }

    /// <summary>
    /// Returns the key used for the reward riser: resource names for types 1 to 3 and the
    /// configured item ids for 4 to 6, otherwise empty.
    /// </summary>
    private string GetAwardByType(int type)
    {
        string award = string.Empty;
        switch (type)
        {
            case 1:
                award = "copper";
                break;
            case 2:
                award = "food";
                break;
            case 3:
                award = "soldier";
                break;
            case 4:                
                award = awardItemId_Key[0];
                break;
            case 5:
                award = awardItemId_Key[1];
                break;
            case 6:                
                award = awardItemId_Key[2];
                break;
        }
        return award;
    }

    public void OnClick_Exc1()
    {
        class_Record_Master_hx masterMap = RecordManager.Inst.playerRecord.masterMap;
        ExcMasterHandler hr = new ExcMasterHandler(ExcMasterHandler.MasterModule.resource, (success) =>
        {
            if (success)
            {
                rewardRiser.ClearItems();
                rewardRiser.AddThing(new ThingGroup(GetAwardByType(masterMap.type), masterMap.v1));
                rewardRiser.Rise();

                StartCoroutine(DelayRefresh());
            }
        });
        hr.func_Send_hx();
    }

    public void OnClick_Exc2()
    {
        class_Record_Master_hx masterMap = RecordManager.Inst.playerRecord.masterMap;
        ExcMasterHandler hr = new ExcMasterHandler(ExcMasterHandler.MasterModule.exp, (success) =>
        {
            if (success)
            {
                rewardRiser.ClearItems();
                rewardRiser.AddThing(new ThingGroup(ResourceType.guanzhiExp, masterMap.v2));
                rewardRiser.Rise();

                StartCoroutine(DelayRefresh());
            }
        });
        hr.func_Send_hx();
    }



    IEnumerator DelayRefresh()
    {
        clickMask.SetActive(true);
        bgAnim.DOPlayBackwards();

        yield return new WaitForSeconds(0.5f);
        OnChange();
        bgAnim.DORestart();
        clickMask.SetActive(false);

    }

    void DoRestore(int useNumber)
    {
        RestoreMasterHandler hr = new RestoreMasterHandler(useNumber, (success) =>
        {
            if (success)
            {
                MessageVC.Show("恢复成功!");
                OnChange();
            }
        });
        hr.func_Send_hx();
    }

    public void OnClick_Restore()
    {
        if (RecoverItem.InventoryNumber > 0)
        {
            // The number of items used in one restore is capped at Up.
            UseItemMultipleVC.Show(RecoverItem.itemId, Up, (yes, useNumber) =>
            {
                if (yes)
                {
                    DoRestore(useNumber);
                }
            });
        }
        else
        {
            MessageVC.Show("道具不足");
        }
    }

    public void Update()
    {
        long tick = NetConfigManager.Inst.SimServerTime;
        long lastUpdate = startRecoverTime;
        // Finds the next period boundary after tick, for example start 1000, period 600 and tick
        // 2300 give 1000 + (2 + 1) * 600 = 2800, so left is 500.
        long nextUpdate = lastUpdate + ((tick - lastUpdate) / Refresh + 1) * Refresh;

        long left = nextUpdate - tick;

        // Counts whole periods at the previous frame and now; with start 1000, period 600,
        // previous 2150 and tick 2300, that is 1 against 2, so Times gains 1.
        int newUpdateNumber = (int)(((lastUpdateTime - startRecoverTime) / Refresh));
        int nowUpdateNumber = (int)((tick - startRecoverTime) / Refresh);

        if (nowUpdateNumber > newUpdateNumber)
        {
            // Gains are added only below the cap and then clamped, so Times never exceeds Up
            // through this path.
            if (Times < Up)
            {
                Times += nowUpdateNumber - newUpdateNumber;
                Times = Mathf.Min(Times, Up);
            }
        }

        lastUpdateTime = tick;

        // The countdown runs to the next whole period after the record's start time. Example:
        // left 3725 shows 01:02:05.
        if (Times <= 0)
        {
            int hour = (int)(left / 3600);
            int minute = (int)((left % 3600) / 60);
            int second = (int)(left % 60);


            CountDown = string.Format("{0:00}:{1:00}:{2:00}", hour, minute, second);
        }
    }
}
