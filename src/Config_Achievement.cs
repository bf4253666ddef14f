/*
 * Two config tables for achievements: one row per achievement group and one row per achievement,
 * each filled from serialized data and then finished by its func_Parse_hx, which calls Parse on
 * every row in array order. A group's Parse counts the achievement rows that share its type, so
 * the achievement table must already be set on ConfigManager.Inst before groups are parsed, or
 * childNumber stays as it was. An achievement row's Parse turns its reward strings into ThingGroup
 * values and sets up its Task. GetStatus then compares the row's target value with a saved
 * per-type counter, found through the task index table, to decide whether the reward is claimed,
 * claimable or still in progress.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// 成就类型表 grounp_id name type icon
/// </summary>
[Hotfix]
[System.Serializable]
public class class_Config_AchievementGroup_hx
{
    public Entry[] array;

    public void func_Parse_hx()
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i].Parse();
        }
    }

    [Hotfix]
    [System.Serializable]
    public class Entry
    {
        //0日常 1能力 2战斗 3人物 4经济 5建设 6军事 7探索
        public string grounp_id;                // 组编号
        public string name;                     // 名称
        public int type;                        // 类型
        public string icon;                     // 类型图片名
        public int childNumber;                 // 成就条目数

        /// <summary>
        /// Loads the sprite again on every read; nothing is cached on the entry.
        /// </summary>
        public Sprite iconTexture
        {
            get { return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.achievementIconPath, icon)); }
        }

        // 计算总条目
        public void Parse()
        {
            if (ConfigManager.Inst.config_Achievement != null)
            {
                // Group type and achievement type are matched directly, so a group of type 2 with
                // three type-2 achievement rows gets childNumber 3.
                childNumber = ConfigManager.Inst.config_Achievement.FindAcvByType(type).Count;
            }
        }
    }
}

/// <summary>
/// 成就单条数据表  id num condition type
/// </summary>
[Hotfix]
[System.Serializable]
public class class_Config_Achievement_hx
{
    public Entry[] array;

    public void func_Parse_hx()
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i].Parse();
        }
    }

    //通过活动类型查找条目，将同一类型的条目按顺序加入数组
    public List<Entry> FindAcvByType(int type)
    {
        // A new list is built on every call, keeping array order; it is empty, not null, when no
        // row has the type.
        List<Entry> acvList = new List<Entry>();
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].type == type)
            {
                acvList.Add(array[i]);
            }
        }
        return acvList;
    }
    /// <summary>
    /// Returns the _index-th row (counting from zero) among the rows of the given type, in array
    /// order. With types [1,2,1,1], Find(1,2) skips array[0] and array[2] and returns array[3]; it
    /// returns null when fewer rows of that type exist.
    /// </summary>
    public Entry Find(int _type, int _index)
    {
        int index = 0;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].type == _type)
            {
                if (index == _index)
                {
                    return array[i];
                }
                else
                {
                    index++;
                }
            }
        }

        return null;
    }


    [Hotfix]
    [System.Serializable]
    public class Entry
    {
        public string id;                       // 编号
        public int num;                         // 达成条件值
        public int type;                        // 成就类型
        public string condition;                // 完成条件
        /// <summary>
        /// Raw "key:count" reward strings, turned into the rewards list by Parse.
        /// </summary>
        [SerializeField] private string reward1;
        [SerializeField] private string reward2;
        public string name;                     // 名称

        public List<ThingGroup> rewards;        // 奖励

        public Task task = new Task();         // 条件结构

        public void Parse()
        {
            // The list is recreated, so calling Parse again replaces the rewards instead of adding
            // duplicates.
            rewards = new List<ThingGroup>();
            if (!string.IsNullOrEmpty(reward1))
            {
                rewards.Add(ParseOneReward(reward1));
            }
            if (!string.IsNullOrEmpty(reward2))
            {
                rewards.Add(ParseOneReward(reward2));
            }
            task.SetData(TaskType.Achievement, type, condition);
        }

        //解析一个奖励
        private ThingGroup ParseOneReward(string str)
        {
            ThingGroup thing;
            thing = new ThingGroup();
            // Only a string that splits into exactly two parts yields a typed reward; anything
            // else returns the empty ThingGroup made above. A count that is not an integer makes
            // Convert.ToInt32 throw.
            string[] reward = str.Split(":".ToCharArray());
            if (reward.Length == 2)
            {
                int num = System.Convert.ToInt32(reward[1]);
                // Keys "1" to "4" map to gold, copper, food and soldier, and any other key is
                // passed on as an item id. For example, "3:500" gives food 500 and "abc:2" gives
                // item "abc" with count 2.
                if (reward[0] == "1")
                {
                    thing = new ThingGroup(ResourceType.gold, num);
                }
                else if (reward[0] == "2")
                {
                    thing = new ThingGroup(ResourceType.copper, num);
                }
                else if (reward[0] == "3")
                {
                    thing = new ThingGroup(ResourceType.food, num);
                }
                else if (reward[0] == "4")
                {
                    thing = new ThingGroup(ResourceType.soldier, num);
                }
                else
                {
                    thing = new ThingGroup(reward[0], num);
                }
            }
            return thing;
        }

        //获取成就状态
        public TaskStatus GetStatus()
        {
            TaskStatus status = TaskStatus.InProgress;    //进行中
            // If the (Achievement, type) pair is missing, FindIndex logs an error and returns 0,
            // so slot 0 of the counter array is read.
            int index = ConfigManager.Inst.config_TaskIdxTable.FindIndex(TaskType.Achievement, type);  //根据类型Id获取索引
            // The saved counter for this achievement type is compared with this row's num. With a
            // counter of 20, a row with num 10 counts as already claimed, a row with num 30 is
            // still in progress, and a row with num 20 is complete only once its task reports
            // done.
            int rewardNum = RecordManager.rec.taskMap.SnCountReward[index];      //获取累计成就点
            // 已领取奖励
            if (num < rewardNum)
            {
                status = TaskStatus.RewardReceived;
            }
            else if (num > rewardNum)
            {
                status = TaskStatus.InProgress;
            }
            // 可领取
            else
            {
                if (task.IsDone())   //判断是否完成，返回一个bool值
                {
                    status = TaskStatus.Complete;
                }
                else
                {
                    status = TaskStatus.InProgress;
                }
            }
            return status;
        }
    }
}
