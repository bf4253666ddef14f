/*
 * Holds the banquet store rows from JSON; a parse pass fills each row's number from its type, and
 * a lookup by id returns the first matching row or null.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 宴会商店配置表
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_BanquetStore_hx
{
    public class_Entry_hx[] array; //宴会商店配置列表

    /// <summary>
    /// 配置表记录
    /// </summary>
    [System.Serializable]
    [XLua.Hotfix]
    public class class_Entry_hx
    {
        public string id; //商品编号          
        public string item; //物品             
        public int cost; //兑换花费（元宝）           
        public int type; //道具类型            
        // 1:门客遣散 6 妻子品阶 
        public int number; //数量           

        public void func_Parse_hx()
        {
            // Overwrites whatever number the JSON held: type 1 gives 3, type 6 gives 6, and any
            // other type gives 0.
            if (type == 1) //1:门客遣散
            {
                number = 3;
            }
            else if (type == 6) //6 妻子品阶
            {
                number = 6;
            }
            else
            {
                number = 0;
            }
        }
    }

    /// <summary>
    /// 表解析
    /// </summary>
    public void func_Parse_hx()
    {
        for(int i=0;i<array.Length;i++)
        {
            array[i].func_Parse_hx();
        }
    }

    /// <summary>
    /// 查找指定ID
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public class_Entry_hx FindById(string _id)
    {
        // Ids are compared as exact strings; if ids repeat, only the first row is found.
        for (int i = 0; i < array.Length; i++)
        {
            class_Entry_hx _refEntry = array[i];
            if (_refEntry.id == _id)
            {
                return _refEntry;
            }
        }
        return null;
    }
}
