/*
 * Describes cumulative charge goals, each paying gold once the player's charged sum reaches its
 * pay threshold.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 单日累充
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_ChargeDayGold_hx
{
    public class_Entry_hx[] array;

    /// <summary>
    /// 配置列表记录
    /// </summary>
    [System.Serializable]
    [XLua.Hotfix]
    public class class_Entry_hx
    {
        public string id;       //编号
        public int pay;         //达标原宝数
        public int gold;        //奖励元宝数

        public TaskStatus CheckStatus()
        {
            TaskStatus status = TaskStatus.InProgress;
            int chargeNum = RecordManager.rec.chargeMap.AcSumsn;

            // Claimed ids are checked first, so a claimed goal reports RewardReceived even if the
            // sum still meets pay; otherwise, with pay 300, a sum of 500 gives Complete and a sum
            // of 200 gives InProgress.
            if (RecordManager.rec.chargeMap.AcSumGet.Contains(id))
            {
                status = TaskStatus.RewardReceived;
            }
            else
            {
                if (chargeNum >= pay)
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
