using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 商城配置列表
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_MallList_hx
{
    public class_Entry_hx[] array;

    [System.Serializable]
    [XLua.Hotfix]
    public class class_Entry_hx
    {
        public string ra;
        public string mall_id;
        /// <summary>
        /// Private but serialized so JsonUtility still fills it; callers read only the parsed
        /// rewards.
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
            // Entries are split on "," and each entry on ":", giving item and count pairs.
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
    public List<class_Entry_hx> FindByRA(string _ra, int _type)
    {
        // Both the activity key and the type must match; an empty list means nothing is on sale.
        List<class_Entry_hx> _list = new List<class_Entry_hx>();
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].ra == _ra && array[i].all_type == _type)
            {
                _list.Add(array[i]);
            }
        }
        return _list;
    }
}
