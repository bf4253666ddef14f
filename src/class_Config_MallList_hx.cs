/*
 * Holds mall rows; a parse pass turns each row's item string into a reward list, and a query
 * returns the rows of one activity and type.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 商城配置列表
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class Config_MallList_hx
{
    public Entry[] array;

    [System.Serializable]
    [XLua.Hotfix]
    public class Entry
    {
        public string ra;
        public string mall_id;
        /// <summary>
        /// Private but marked SerializeField, so JsonUtility still fills it; other code sees it
        /// only through rewards after parsing.
        /// </summary>
        [SerializeField]
        private string item_id_num;
        public int gold;
        public int vip_limit;
        public int num_limit;
        public string mall_name;
        public int all_type;

        public List<ThingGroup> rewards;

        public void func_Parse_hx()
        {
            rewards = CommonFunctions.ParseRewards(item_id_num, ",", ":");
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
    /// 限购商品
    /// </summary>
    /// <param name="_ra">活动类型</param>
    /// <param name="_type">配置类型</param>
    /// <returns></returns>
    public List<Entry> FindByRA(string _ra, int _type)
    {
        List<Entry> _list = new List<Entry>();
        for (int i = 0; i < array.Length; i++)
        {
            // Both ra and all_type must match; the result is a fresh list, empty when no row
            // matches.
            if (array[i].ra == _ra && array[i].all_type == _type)
            {
                _list.Add(array[i]);
            }
        }
        return _list;
    }
}
