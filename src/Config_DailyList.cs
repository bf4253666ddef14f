/*
 * Two daily tables: daily tasks, each with one reward and a Task, and liveness milestones, each
 * with a list of rewards. Both tables' func_Parse_hx call Parse on every row. A daily row's status
 * first checks the saved set of claimed ids and only then asks its Task whether it is done.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// 每日必做数据表 id type condition liveness res
/// </summary>
[Hotfix]
public class Config_DailyList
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
        public string id;                       // 编号
        public int type;                        // 活动类型
        public string condition;                // 完成条件
        // 奖励
        public string res;

        /// <summary>
        /// Liveness points this task grants; the milestone rows compare against such points through
        /// their condition value.
        /// </summary>
        public int Liveness;                    // 所得活跃值

        public string name;                     // 描述
        public string gamestate;                // 界面跳转

        public Task task = new Task();
        /// <summary>
        /// Starts as an empty ThingGroup, so an unparsed or malformed res still leaves a non-null
        /// reward.
        /// </summary>
        public ThingGroup reward = new ThingGroup();       // 奖励

        public void Parse()
        {
            //解析res
            ParseReward();

            //解析task
            task.SetData(TaskType.Daily, type, condition);
        }

        //针对res，生成一个ThingGroup
        private void ParseReward()
        {
            // res must not be null, because ParseOneReward calls Split on it directly.
            reward = ParseOneReward(res);
        }

        //解析一个奖励
        private ThingGroup ParseOneReward(string str)
        {
            ThingGroup thingGroup = new ThingGroup();
            // Accepts keys "1" to "5", where "5" is guanzhiExp. Unlike the achievement table, any
            // other key or any string that is not two parts leaves the empty ThingGroup; for
            // example, "5:30" gives guanzhiExp 30.
            string[] reward = str.Split(":".ToCharArray());
            if (reward.Length == 2)
            {
                int num = System.Convert.ToInt32(reward[1]);
                if (reward[0] == "1")
                {
                    thingGroup = new ThingGroup(ResourceType.gold, num);
                }
                else if (reward[0] == "2")
                {
                    thingGroup = new ThingGroup(ResourceType.copper, num);
                }
                else if (reward[0] == "3")
                {
                    thingGroup = new ThingGroup(ResourceType.food, num);
                }
                else if (reward[0] == "4")
                {
                    thingGroup = new ThingGroup(ResourceType.soldier, num);
                }
                else if (reward[0] == "5")
                {
                    thingGroup = new ThingGroup(ResourceType.guanzhiExp, num);
                }
            }
            return thingGroup;
        }

        //任务的状态，是否可领取奖励，返回TaskStatus
        public TaskStatus GetTaskStatus()
        {
            //获取已领取奖励记录
            if (RecordManager.rec.taskMap.DayCountMap.reward.Contains(id))
            {
                return TaskStatus.RewardReceived;
            }

            //任务是否完成
            if (task.IsDone())
            {
                return TaskStatus.Complete;
            }

            return TaskStatus.InProgress;
        }
    }
}

/// <summary>
/// 每日活跃度列表 id condition reward
/// </summary>
[Hotfix]
[System.Serializable]
public class Config_LivenessTable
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
        public string id;
        public int condition;
        /// <summary>
        /// reward holds comma-separated reward pieces; reward1 holds an optional single extra
        /// "key:count" reward.
        /// </summary>
        [SerializeField] private string reward;
        [SerializeField] private string reward1;

        /// <summary>
        /// Created at declaration, and ParseRewards only appends, so each further call to Parse
        /// adds the same rewards again.
        /// </summary>
        public List<ThingGroup> rewards = new List<ThingGroup>();
        public void Parse()
        {
            ParseRewards();
        }

        private void ParseRewards()
        {
            // reward must not be null here, since it is split without a check.
            string[] rws = reward.Split(",".ToCharArray());
            // reward1 is added ahead of every piece from reward, and only when it contains ':'; a
            // reward1 with no count is dropped.
            if (reward1 != null)
            {
                if (reward1.Contains(":"))
                {
                    string[] str = reward1.Split(":".ToCharArray());
                    rewards.Add(ParseOneReward(str[0], str[1]));
                }

            }
            for (int i = 0; i < rws.Length; i++)
            {
                // A piece with ':' supplies key and count, and a piece without one gets count 1.
                // For example, "1:100,abc" gives gold 100 and item "abc" x1; in "a:b:c" only "a"
                // and "b" are used.
                if (rws[i].Contains(":"))
                {
                    string[] str = rws[i].Split(":".ToCharArray());
                    rewards.Add(ParseOneReward(str[0], str[1]));
                }
                else
                {
                    rewards.Add(ParseOneReward(rws[i]));
                }
            }
        }
        /// <summary>
        /// When num is null or not a whole number, TryParse fails and the count falls back to 1.
        /// Counts are long here, while the other tables parse int.
        /// </summary>
        private ThingGroup ParseOneReward(string str, string num = null)
        {

            long id = 1;         //默认数量为1
            if (!long.TryParse(num, out id))
            {
                id = 1;
            }
            if (str == "1")
            {
                return new ThingGroup(ResourceType.gold, id);
            }
            else if (str == "2")
            {
                return new ThingGroup(ResourceType.copper, id);
            }
            else if (str == "3")
            {
                return new ThingGroup(ResourceType.food, id);
            }
            else if (str == "4")
            {
                return new ThingGroup(ResourceType.soldier, id);
            }
            else
            {
                return new ThingGroup(str, id);
            }
        }
    }
}
