/*
 * Describes daily charge tiers with sixteen reward fields, which a parse pass over every row turns
 * into a reward list. A row's status comes from the daily charge amount and the daily claim set
 * kept in RecordManager. Claims are looked up by a key built from both id and RMB, so several rows
 * may share one id and still be told apart.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 每日累充
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_ChargeDayReward_hx
{
    public class_Entry_hx[] array;

    /// <summary>
    /// 每日累充列表记录
    /// </summary>
    [System.Serializable]
    [XLua.Hotfix]
    public class class_Entry_hx
    {
        public string id; //ID           
        public int RMB; //所需金额     
        public string p1; //奖励1        
        public string p2; //奖励2        
        public string p3; //奖励3        
        public string p4; //奖励4        
        public string p5; //奖励5        
        public string p6; //奖励6        
        public string p7; //奖励7        
        public string p8; //奖励8        
        public string p9; //奖励9        
        public string p10; //奖励10      
        public string p11; //奖励11      
        public string p12; //奖励12      
        public string p13; //奖励13      
        public string p14; //奖励14      
        public string p15; //奖励15      
        public string p16; //奖励16    

        /// <summary>
        /// Joins id and amount, so id "2" with RMB 100 gives "2_100"; the claim set is searched
        /// with this key, not with the bare id.
        /// </summary>
        public string shortKey
        {
            get
            {
                return string.Format("{0}_{1}", id, RMB);
            }
        }

        public List<ThingGroup> rewards;

        public void func_Parse_hx()
        {
            rewards = CommonFunctions.ParseRewards(this,"p");
        }

        public TaskStatus CheckStatus()
        {
            TaskStatus status = TaskStatus.InProgress;
            int chargeNum = RecordManager.rec.chargeMap.AcDaysn;
            // A claimed tier reports RewardReceived before the amount is compared; unclaimed tiers
            // are Complete once the day's charge reaches RMB.
            if(RecordManager.rec.chargeMap.AcDayGet.Contains(shortKey))
            {
                status = TaskStatus.RewardReceived;
            }
            else
            {
                if(chargeNum >= RMB)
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

    public void func_Parse_hx()
    {
        for(int i=0;i<array.Length;i++)
        {
            array[i].func_Parse_hx();
        }
    }

    /// <summary>
    /// 查找指定ID的每日累充
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public List<class_Entry_hx> FindById(string _id)
    {
        // Returns every row with that id in table order, since several rows may share an id; the
        // list is empty, never null, when none match.
        List<class_Entry_hx> findList = new List<class_Entry_hx>();
        for(int i=0;i<array.Length;i++)
        {
            if(array[i].id==_id)
            {
                findList.Add(array[i]);
            }
        }
        return findList;
    }
}
