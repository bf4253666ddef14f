using UnityEngine;
using DG.Tweening;

/// <summary>
/// 宴会兵器配置表
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_XGSR_Weapons_hx
{
    public class_Entry_hx[] array;

    /// <summary>
    /// 配置记录
    /// </summary>
    [System.Serializable]
    [XLua.Hotfix]
    public class class_Entry_hx
    {
        public string xgsr_weapon_id; //兵器ID
        public string name; //兵器名
        public string icon; //兵器图标
        public string introduction; //兵器介绍
        public int cooper; //铜钱价格 
        public int gold; //元宝价格
        public int jump_to_shop; //跳商城（商城id）
        public int jump_to_charge; //跳充值（充值id）         
        public int damage; //兵器伤害         
        public int limit; //兵器使用上限
        public int factor1; //构建士兵类型1
        public int factor2; //构建士兵类型2
        public int factor3; //构建士兵类型3
        public string item1; //道具id1         
        public string item2; //道具id2         
        public string item3; //道具id3         
        /// <summary>
        /// Empty in the JSON; set while the main table is parsed.
        /// </summary>
        public string event_template_id;   //宴会模板id，游戏中生成
        /// <summary>
        /// Position in the owning template's weapon_config list, starting from 0.
        /// </summary>
        public int index;   //建造兵器的编号，游戏中生成
    }

    /// <summary>
    /// 查找
    /// </summary>
    /// <param name="_weaponId"></param>
    /// <returns></returns>
    public class_Entry_hx FindWeapon(string _weaponId)
    {
        // The first row with the id wins; null when absent.
        for(int i=0;i<array.Length;i++)
        {
            if(array[i].xgsr_weapon_id==_weaponId)
            {
                return array[i];
            }
        }
        return null;
    }
}
