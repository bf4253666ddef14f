/*
 * Holds the sign rows and, after a parse pass, gives each row a GodSignType read from the digits
 * that follow the "godsign" prefix of its id. Find then returns the first row of the given type,
 * or null if none has it.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 神签配置表
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_GodSign_hx
{
    public class_Entry_hx[] array;

    public enum GodSignType
    {
        Unknow=-1,
        Produce=1,
        College=2,
        Hero=3,
        Child=4,
        Mobai=5,
        Wife=6,
    }

    /// <summary>
    /// 配置表记录
    /// </summary>
    [System.Serializable]
    [XLua.Hotfix]
    public class class_Entry_hx
    {
        public GodSignType type;//类型ID
        public string id; //ID 格式
        public string name; //签文标题
        public string introduce; //简介
        public string text; //神签文字

        /// <summary>
        /// 解析配置表 生成枚举
        /// </summary>
        /// <returns></returns>
        public void func_Parse_hx()
        {
            // Example: id "godsign3" leaves "3", which is stored as Hero, and a non-numeric tail
            // such as "godsignX" becomes Unknow. An id shorter than seven characters throws before
            // the try, and a number with no enum member, such as 9, is still cast and kept.
            string typeString = id.Substring("godsign".Length);
            try
            {
                int _type = System.Convert.ToInt32(typeString);
                type = (GodSignType)_type;
            }
            catch
            {
                type = GodSignType.Unknow;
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
    /// 查找神签
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public class_Entry_hx Find(GodSignType _type)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].type == _type)
            {
                return array[i];
            }
        }
        return null;
    }
}
