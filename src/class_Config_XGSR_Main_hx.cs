/*
 * Holds the event templates and, during parsing, links each template to its weapon rows from the
 * weapons table held by ConfigManager. That table must therefore be loaded before this one is
 * parsed. Parsing also writes the template id and position back onto those shared weapon rows.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 宴会配置表
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_XGSR_Main_hx
{
    public class_Entry_hx[] array; //宴会配置列表

    /// <summary>
    /// 配置表记录
    /// </summary>
    [System.Serializable]
    [XLua.Hotfix]
    public class class_Entry_hx
    {
        public string id; //事件模板          
        public string name; //名称              
        public string asset_id; //模型组           
        public long boss_hp; //Boss血量          
        public string personal_rank_reward; //个人伤害排行奖励  奖励组id（未使用）
        public string union_rank_reward; //工会伤害排行奖励   奖励组id（未使用）
        public string weapon_config; //兵器配置        集合（配置表Xgsr_weapons的id以逗号相隔）
        public string token_exchange_group; //凭证兑换组       集合（配置表Xgsr_mall的group字段的id以逗号相隔）

        public List<string> weaponIds;
        public List<class_Config_XGSR_Weapons_hx.class_Entry_hx> weaponCfgs;

        /// <summary>
        /// 解析
        /// </summary>
        public void func_Parse_hx()
        {
            weaponCfgs = new List<class_Config_XGSR_Weapons_hx.class_Entry_hx>();
            // Splits on commas without trimming, so "a, b" yields "a" and " b"; weaponIds keeps
            // every id, even when its weapon is not found.
            weaponIds = new List<string>(weapon_config.Split(",".ToCharArray()));
            for (int i = 0; i < weaponIds.Count; i++)
            {
                class_Config_XGSR_Weapons_hx.class_Entry_hx _cfg = ConfigManager.Inst.config_xgsr_weapons.FindWeapon(weaponIds[i]);
                if (_cfg == null)
                {
                    // Missing weapons are skipped, so for "a,b,c" with b absent, weaponCfgs holds
                    // a with index 0 and c with index 2; index follows weaponIds, not weaponCfgs.
                    continue;
                }
                // These rows belong to the weapons table, so a weapon listed by two templates
                // keeps the id and index of whichever template is parsed last.
                _cfg.event_template_id = id;    //配置表的活动模板id
                _cfg.index = i;                 //武器的顺序id
                weaponCfgs.Add(_cfg);
            }
        }
    }

    /// <summary>
    /// 表格解析
    /// </summary>
    public void func_Parse_hx()
    {
        for(int i=0;i<array.Length;i++)
        {
            array[i].func_Parse_hx();
        }
    }

    /// <summary>
    /// 查找指定配置
    /// </summary>
    /// <param name="_template_id">模板id，而非保存的活动id</param>
    /// <returns></returns>
    public class_Entry_hx Find(string _template_id)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].id == _template_id)
            {
                return array[i];
            }
        }
        return null;
    }
}
