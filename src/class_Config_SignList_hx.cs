/*
 * Holds daily sign-in rewards keyed by day of month; parsing builds each row's reward list from
 * its props string and its gold amount.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 签到表
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_SignList_hx
{
    public class_Entry_hx[] array; //签到表格表

    /// <summary>
    /// 签到表格记录
    /// </summary>
    [System.Serializable]
    [XLua.Hotfix]
    public class class_Entry_hx
    {
        public int day;         //该月第几天
        public string props;    //奖励物品
        public int glod;        //金币
        public List<ThingGroup> rewards;

        public void func_Parse_hx()
        {
            rewards = CommonFunctions.ParseRewards(props, ",", ":");
            // Gold is appended after the parsed items, so glod 100 adds a gold ThingGroup of 100,
            // while zero or a negative value adds nothing.
            if (glod > 0)
            {
                rewards.Add(new ThingGroup(ResourceType.gold, glod));
            }
        }
    }

    public void func_Parse_hx()
    {
        for(int i=0;i<array.Length;i++)
        {
            array[i].func_Parse_hx();
        }
    }

    /// <summary>
    /// 查找指定天数
    /// </summary>
    /// <param name="_idx"></param>
    /// <returns></returns>
    public class_Entry_hx FindByDayIdx(int _idx)
    {
        for (int i = 0; i < array.Length; i++)
        {
            // Matches the day field, not the array position, so gaps or reordering in the table do
            // not shift the results.
            if(array[i].day==_idx)
            {
                return array[i];
            }
        }
        return null;
    }
}
