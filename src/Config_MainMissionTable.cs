/*
 * Story mission table: func_Parse_hx gives each row a Task of type Main built from its condition,
 * plus up to three parsed rewards, and Find returns the first row whose id matches, or null.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

///<summary>
/// 剧情任务表
///</summary>
[Hotfix]
[System.Serializable]
public class class_Config_MainMissionTable_hx
{
    public Entry[] array;

    public void func_Parse_hx()
    {
        foreach (Entry entry in array)
        {
            entry.Parse();
        }
    }

    //通过id查找
    public Entry Find(string _id)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].id == _id)
            {
                return array[i];
            }
        }
        return null;
    }

    [Hotfix]
    [System.Serializable]
    public class Entry
    {
        public int num;
        public string id;
        public int type;
        [SerializeField] private string condition;
        [SerializeField] private string reward1;
        [SerializeField] private string reward2;
        [SerializeField] private string reward3;
        public string name;
        public string introduce;
        public int jump;
        public Task task = new Task();
        /// <summary>
        /// Created at declaration and only appended to, so parsing a row twice doubles its rewards.
        /// </summary>
        public List<ThingGroup> rewards = new List<ThingGroup>();

        //解析任务条件，写到task里
        public void Parse()
        {
            // The condition is set on the task before the rewards are parsed; a failing reward
            // string throws after the task is already set.
            task.SetData(TaskType.Main, type, condition);
            ParseRewards();
        }

        //解析任务奖励
        private void ParseRewards()
        {
            // Empty slots are skipped, so rewards holds zero to three entries in slot order.
            if (!string.IsNullOrEmpty(reward1))
            {
                rewards.Add(ParseOneReward(reward1));
            }
            if (!string.IsNullOrEmpty(reward2))
            {
                rewards.Add(ParseOneReward(reward2));
            }
            if (!string.IsNullOrEmpty(reward3))
            {
                rewards.Add(ParseOneReward(reward3));
            }
        }

        //解析任务奖励
        private ThingGroup ParseOneReward(string str)
        {
            ThingGroup thingGroup = new ThingGroup();
            // Key "5" treats the second part as an item id with count 1 and never converts it to a
            // number, so "5:abc" gives item "abc" x1. Other unknown keys use the first part as the
            // item id and the second part as the count. A string that is not exactly two parts
            // returns the empty ThingGroup.
            string[] reward = str.Split(":".ToCharArray());
            if (reward.Length == 2)
            {
                if (reward[0] == "1")
                {
                    int gold = System.Convert.ToInt32(reward[1]);
                    thingGroup = new ThingGroup(ResourceType.gold, gold);
                }
                else if (reward[0] == "2")
                {
                    int copper = System.Convert.ToInt32(reward[1]);
                    thingGroup = new ThingGroup(ResourceType.copper, copper);
                }
                else if (reward[0] == "3")
                {
                    int food = System.Convert.ToInt32(reward[1]);
                    thingGroup = new ThingGroup(ResourceType.food, food);
                }
                else if (reward[0] == "4")
                {
                    int num = System.Convert.ToInt32(reward[1]);
                    thingGroup = new ThingGroup(ResourceType.soldier, num);
                }
                else if (reward[0] == "5")
                {
                    thingGroup = new ThingGroup(reward[1], 1);
                }
                else
                {
                    int num = System.Convert.ToInt32(reward[1]);
                    thingGroup = new ThingGroup(reward[0], num);
                }
            }
            return thingGroup;
        }
    }
}
