/*
 * Holds exchange rows tagged with a group code, read from JSON without a parse step.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 宴会兑换表
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_XGSR_TokenExchange_hx
{
    public class_Entry_hx[] array;

    /// <summary>
    /// 配置表记录
    /// </summary>
    [System.Serializable]
    [XLua.Hotfix]
    public class class_Entry_hx
    {
        public string group;        //对应商品组（xgsr_main.token_exchange_group表的填写的数字）
        public string item_id;      //物品ID
        public int limit;           //限制数量
        public int price;           //兑换价格
    }

    /// <summary>
    /// 查找
    /// </summary>
    /// <param name="_group"></param>
    /// <returns></returns>
    public List<class_Entry_hx> FindByGroup(string _group)
    {
        // Collects every row whose group string matches exactly, in table order, so "1" and "01"
        // are different groups; a fresh list is returned on each call, empty when none match.
        List<class_Entry_hx> findList = new List<class_Entry_hx>();
        foreach(class_Entry_hx _entry in array)
        {
            if(_entry.group==_group)
            {
                findList.Add(_entry);
            }
        }
        return findList;
    }
}
