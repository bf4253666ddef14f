/*
 * Holds the banquet gift rows read from JSON and, after a parse pass, records for each gift
 * whether it is paid with an item or with gold. The outer parse walks every row, and each row
 * decides its cost type by looking up its cost string in the item table of ConfigManager, so that
 * table must be loaded first.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 宴会配置表
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_BanquetList_hx
{
    public class_Entry_hx[] array; //宴会配置列表

    /// <summary>
    /// 配置表记录
    /// </summary>
    [System.Serializable]
    [XLua.Hotfix]
    public class class_Entry_hx
    {
        public string id; //宴会礼物ID 
        public string cost; //礼物花费        
        public int score; //获得积分      
        public string name; //礼物名称        
        public string icon; //礼物图标

        // 消费类型
        public enum CostType
        {
            Gold=0,     // 消耗元宝
            Item=1,     // 消耗道具
        }

        public CostType costType;   //消费类型
        public int costNum;         //消费数量


        /// <summary>
        /// 礼物图片
        /// </summary>
        public Sprite IconTexture
        {
            // Loads the sprite anew on every read; nothing is cached here.
            get
            {
                return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.partyGiftIconPath, icon));
            }
        }

        /// <summary>
        /// 配置解析
        /// </summary>
        public void func_Parse_hx()
        {
            // Example: a cost naming a known item gives Item with costNum 1, while a cost of "50"
            // that matches no item gives Gold with costNum 50; a non-numeric cost that is no item
            // makes Convert.ToInt32 throw.
            class_Config_ItemEntry_hx _item = ConfigManager.Inst.FindItem(cost);
            if(_item!=null)
            {
                //存在物品信息，解释为消费物品
                costType = CostType.Item;
                costNum = 1;
            }
            else
            {
                //元宝消费
                costType = CostType.Gold;
                costNum = System.Convert.ToInt32(cost);
            }
        }
    }

    public void func_Parse_hx()
    {
        foreach(class_Entry_hx _entry in array)
        {
            _entry.func_Parse_hx();
        }
    }

    /// <summary>
    /// 根据花费查找配置
    /// </summary>
    /// <param name="_cost"></param>
    /// <returns></returns>
    public class_Entry_hx FindEntryByCost(string _cost)
    {
        for(int i=0;i<array.Length;i++)
        {
            // Compares the raw cost string and returns the first row with that exact text, or
            // null.
            if(array[i].cost==_cost)
            {
                return array[i];
            }
        }
        return null;
    }
}
