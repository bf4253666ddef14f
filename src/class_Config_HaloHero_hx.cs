/*
 * Rows are read straight from JSON without a parse pass. Each query scans the whole array in
 * order, matching on type or hero, and returns either the first hit or all hits.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 武将光环
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_HaloHero_hx
{
    public class_Entry_hx[] array;

    [System.Serializable]
    [XLua.Hotfix]
    public class class_Entry_hx
    {
        public string id;           //属性编号
        public string item;         //效果
        public string hero;         //武将
        public int number;          //属性数值
        public int type;            //属性类型
        public string typename;     //属性类型名
    }

    public class_Config_HaloHero_hx() { }

    /// <summary>
    /// 获取属性类型的中文名
    /// </summary>
    /// <param name="_type">属性类型</param>
    /// <returns></returns>
    public string GetTypeName(int _type)
    {
        // The name comes from the first row with that type, so if rows of one type carry different
        // names only the first counts; an empty string means no row matched.
        for (int i=0;i<array.Length;i++)
        {
            if(array[i].type==_type)
            {
                return array[i].typename;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 根据类型查找光环
    /// </summary>
    /// <param name="_type"></param>
    /// <returns>相同属性类型的属性列表</returns>
    public List<class_Entry_hx> FindByType(int _type)
    {
        // Returns a new list on each call, empty rather than null when nothing matches.
        List<class_Entry_hx> findList = new List<class_Entry_hx>();
        for (int i=0;i<array.Length;i++)
        {
            if(array[i].type==_type)
            {
                findList.Add(array[i]);
            }
        }
        return findList;
    }

    /// <summary>
    /// 根据武将查找光环
    /// </summary>
    /// <param name="_heroId">武将</param>
    /// <returns></returns>
    public class_Entry_hx FindByHero(string _heroId)
    {
        // Only the first row for a hero is returned, so a hero with several rows yields just one.
        for (int i=0;i<array.Length;i++)
        {
            if(array[i].hero==_heroId)
            {
                return array[i];
            }
        }
        return null;
    }
}
