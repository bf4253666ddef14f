/*
 * Tables behind timed activities: the activity list, two rank-reward tables, task rewards for
 * activities, and task-condition names. Each table with a func_Parse_hx runs Parse on its rows.
 * The rank list then groups its rows into lookup dictionaries, and those dictionaries depend on
 * the start and end ranks that Parse has just filled in. Activity task rows pair a Task with a
 * saved record of claimed levels to report their status.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

///<summary> 限时活动列表 </summary>
[Hotfix]
[System.Serializable]
public class class_Config_RAList_hx
{
    public class_Entry_hx[] array;
    public void func_Parse_hx()
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i].Parse();
            // Only the row at the end of the array gets isLastActivity true, so this flag follows
            // the serialized row order.
            array[i].isLastActivity = i == array.Length - 1;
        }
    }

    /// <summary>
    /// Linear search; returns the first row whose cb_id matches, or null.
    /// </summary>
    public class_Entry_hx Find(string _id)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].cb_id == _id)
            {
                return array[i];
            }
        }
        return null;
    }

    [Hotfix]
    [System.Serializable]
    public class class_Entry_hx
    {
        public string cb_id;
        public int cb_type;
        public string cb_name;
        public int time;
        public int delay;
        [SerializeField] private string icon;
        public string chargeday;
        public int tp;             //充值钻石数
        public string rank;
        public string rankloop;
        public string reward;
        public string rewardloop;
        public int hero;            //纳贤，府衙界面跳转
        public string cbTypeName;       //表示排行榜类型
        public int ranklimit;       //排行榜开启条件，限制上榜的最小值
        /// <summary>
        /// Not read from the row data in a meaningful way; func_Parse_hx overwrites it.
        /// </summary>
        public bool isLastActivity;

        public Sprite iconSprite
        {
            get { return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.activityBGPath,icon)); }
        }

        public void Parse()
        {
            //从1开始
            switch (cb_type)
            {
                case 1:
                    cbTypeName = "关卡";
                    break;
                case 2:
                    cbTypeName = "势力";
                    break;
                case 3:
                    cbTypeName = "衙门分数";
                    break;
                case 4:
                    cbTypeName = "亲密度";
                    break;
                case 5:
                    cbTypeName = "联盟经验";
                    break;
                case 6:
                    cbTypeName = "跨服";
                    break;
                default:
                    break;
            }
        }
    }
}

///<summary> 衙门等级排行奖励表 </summary>
[Hotfix]
[System.Serializable]
public class class_Config_YamenRankList_hx
{
    public Entry[] array;

    public void func_Parse_hx()
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i].Parse();
        }
    }

    // 通过ID索引
    public Entry FindYamenId(string _id)
    {
        foreach (Entry entry in array)
        {
            if (entry.id == _id)
            {
                return entry;
            }
        }
        return null;
    }

    /// <summary> 衙门等级排名条目 </summary>
    [Hotfix]
    [System.Serializable]
    public class Entry
    {
        public string id;
        public string rank;
        public int startRank;
        public int endRank;
        public int result;
        [SerializeField] private string reward;
        public List<ThingGroup> rewards;      //衙门等级排名活动奖励

        public void Parse()
        {
            // The raw reward string is handed to the shared parser with ',' and ':' as the
            // separators.
            rewards = CommonFunctions.ParseRewards(reward, ",", ":");

            // rank "4,10" gives startRank 4 and endRank 10, while "1" gives 1 for both; parts
            // after the second are ignored. When rank is null, both fields keep their serialized
            // values, and a non-numeric part throws.
            if (rank != null)
            {
                string[] titleStrs = rank.Split(",".ToCharArray());
                if (titleStrs.Length == 1)
                {
                    startRank = System.Convert.ToInt32(titleStrs[0]);
                    endRank = startRank;
                }
                else
                {
                    startRank = System.Convert.ToInt32(titleStrs[0]);
                    endRank = System.Convert.ToInt32(titleStrs[1]);
                }
            }
        }
    }
}

[Hotfix][System.Serializable]
public class class_Config_RankList_hx
{
    public Entry[] array;

    //<id<ranking<list>>>
    public Dictionary<string, Dictionary<int, List<Entry>>> typeDict;

    //<id, maxReward>
    public Dictionary<string, int> maxRewardRankDict;

    /// <summary>
    /// Rows must be parsed before _MakeDict, because grouping reads the startRank and endRank that
    /// Parse sets.
    /// </summary>
    public void func_Parse_hx()
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i].Parse();
        }

        _MakeDict();
    }

    private void _MakeDict()
    {
        // Both dictionaries are rebuilt from scratch, so calling func_Parse_hx again does not
        // stack old entries.
        typeDict = new Dictionary<string, Dictionary<int, List<Entry>>>();
        maxRewardRankDict = new Dictionary<string, int>();
        for (int i = 0; i < array.Length; i++)
        {
            if (!typeDict.ContainsKey(array[i].id))
            {
                typeDict.Add(array[i].id, new Dictionary<int, List<Entry>>());
            }

            // Rows are grouped by id and then by startRank; rows that share both values end up in
            // one list in array order.
            var groupDict = typeDict[array[i].id];
            if (!groupDict.ContainsKey(array[i].startRank))
            {
                groupDict.Add(array[i].startRank, new List<Entry>());
            }

            List<Entry> lst = typeDict[array[i].id][array[i].startRank];
            lst.Add(array[i]);

            // Keeps the largest endRank seen per id. For example, id rows with ranks "1", "2,5"
            // and "6,10" leave 10.
            if (!maxRewardRankDict.ContainsKey(array[i].id) || maxRewardRankDict[array[i].id] < array[i].endRank)
            {
                maxRewardRankDict[array[i].id] = array[i].endRank;
            }
        }
    }

    // 获取某id排名的最大值
    public int GetMaxRewardRank(string _groupId)
    {
        // Returns 0 for an id with no rows, which is the same value as no rewarded ranks.
        if (maxRewardRankDict.ContainsKey(_groupId))
        {
            return maxRewardRankDict[_groupId];
        }

        return 0;
    }

    [Hotfix]
    [System.Serializable]
    public class Entry
    {
        public string id;           //分组
        [SerializeField] private string rank;       //排名 "2"
        public int startRank;       // 起始排名
        public int endRank;         // 结束排名
        public int job;             //职位，奖励的职位

        public string p1;           //文本说明：当天排名第X名
        public string p2;           //文本说明：当天排名第X至X名
        public string p3;           //文本说明：X月X日排名第X名
        public string p4;           //文本说明：X月X日排名第X至X名

        public string p5;           //文本说明：活动说明
        public string p6;           //文本说明：X月X日排名第X名
        public string p7;           //文本说明：X月X日排名第X至X名

        public string p8;           //文本说明：您为：X
        public string p9;           //文本说明：今日排名：X，0表示未上榜
        public string p10;          //文本说明：X月X日排名，0表示未上榜
        public string p11;          //文本说明：X月X日排名，0表示未上榜

        public string p12;          //文本说明：编号(X)

        public List<ThingGroup> rewards;

        public void Parse()
        {
            rewards = CommonFunctions.ParseRewards(this, "p");

            // rank has no null check here, unlike the yamen rank table; an empty or non-numeric
            // part makes Convert.ToInt32 throw.
            string[] rankStrs = rank.Split(",".ToCharArray());
            if (rankStrs.Length == 1)
            {
                startRank = System.Convert.ToInt32(rankStrs[0]);
                endRank = startRank;
            }
            else
            {
                startRank = System.Convert.ToInt32(rankStrs[0]);
                endRank = System.Convert.ToInt32(rankStrs[1]);
            }
        }
    }
}

/// <summary> 活动任务奖励表 </summary>
[Hotfix]
[System.Serializable]
public class class_Config_ActivityTaskRewardList_hx
{
    public class_Entry_hx[] array;
    public void func_Parse_hx()
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i].Parse();
        }
    }

    public List<class_Entry_hx> FindTasks(string _id, int _type)
    {
        // Collects every row matching both id and type, in array order; the list is empty when
        // none match.
        List<class_Entry_hx> tasks = new List<class_Entry_hx>();
        for (int i = 0; i < array.Length; i++)
        {
            if ((array[i].id == _id) && (array[i].type == _type))
            {
                tasks.Add(array[i]);
            }
        }

        return tasks;
    }

    [Hotfix]
    [System.Serializable]
    public class class_Entry_hx
    {
        public string id;           //用作活动监听
        public int type;            //活动类型
        public int level;           //活动编号
        public string condition;    //活动条件
        public string reward1;
        public string reward2;
        public string reward3;
        public string reward4;
        public List<ThingGroup> rewards;

        public Task task = new Task();
        public void Parse()
        {
            rewards = CommonFunctions.ParseRewards(this, "reward");

            task.SetData(TaskType.Active, type, condition);
        }

        /// <summary>
        /// 任务状态
        /// </summary>
        /// <returns>The task status.</returns>
        public TaskStatus CheckTaskStatus()
        {
            var status = TaskStatus.InProgress;
            // Claimed levels are stored per activity type under the type's string form. A claimed
            // level wins over completion. When no record exists for the type, the task alone
            // decides between Complete and InProgress.
            if (RecordManager.rec.activityMap.task.ContainsKey(type.ToString()))
            {
                if (RecordManager.rec.activityMap.task[type.ToString()].Contains(level))
                {
                    status = TaskStatus.RewardReceived;
                }
                else if (task.IsDone())
                {
                    status = TaskStatus.Complete;
                }
            }
            else if (task.IsDone())
            {
                status = TaskStatus.Complete;
            }
            return status;
        }
    }
}

///<summary> 活动任务条件名称列表</summary>
[Hotfix]
[System.Serializable]
public class class_Config_ActivityTaskName_hx
{
    public Entry[] array;

    // 任务对应的名字，如果没找到，返回未知
    public string FindNameForTaskType(int _type)
    {
        // Returns the name of the first row with this type, and the fixed fallback text when none
        // has it.
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].type == _type)
            {
                return array[i].name;
            }
        }

        return "未知任务";
    }

    [Hotfix]
    [System.Serializable]
    public class Entry
    {
        public int type;
        public string name;
    }
}
