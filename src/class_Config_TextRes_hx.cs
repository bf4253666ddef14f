/*
 * Turns key/value rows into a dictionary during parsing, so dict is null until the parse pass
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 资源表
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_TextRes_hx
{
    public class_Entry_hx[] array; //资源表数组

    public Dictionary<string, string> dict; //字典

    /// <summary>
    /// 资源表记录
    /// </summary>
    [System.Serializable]
    [XLua.Hotfix]
    public class class_Entry_hx
    {
        public string key; //键值
        public string value; //内容
    }

    public void func_Parse_hx()
    {
        dict = new Dictionary<string, string>();
        for (int i = 0; i < array.Length; i++)
        {
            // Keys are trimmed first, so "a " and "a" collide, and Dictionary.Add throws on such
            // duplicates.
            dict.Add(array[i].key.Trim(), array[i].value);
        }
    }
}
