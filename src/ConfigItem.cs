/*
 * Item config rows and their table. Parsing the table rebuilds ConfigManager's itemKeys list and
 * lets each row split its material string into a required item id and count. IsMergeEnable later
 * checks that id and count against the player's holdings in RecordManager. Rows also map mk_type
 * to a hero property name and path through a static lookup array, which is built once on first use
 * and shared by every row.
 */
using System;
using UnityEngine;

[System.Serializable]
[XLua.Hotfix]
public class class_Config_ItemEntry_hx
{
    public string id;
    public string name;
    public int type;
    public string describe;
    public int mk_random;
    public int mk_type;
    public int mksx_min;
    public int mksx_max;
    public int hy_random;
    public int hysx_type;
    public int hysx_min;
    public int hysx_max;
    public int Res_type;
    public int Res_min;
    public int Ras_max;
    public string item_possible;
    public string icon;

    public long mk;
    public string material;

    /// <summary>
    /// Filled by func_Parse_hx from the second part of material. It stays 0 when material is empty
    /// or does not split into exactly two parts.
    /// </summary>
    public int materialItemNum;

    /// <summary>
    /// Defaults to empty so that IsMergeEnable reports false for rows whose material was never
    /// parsed or is empty.
    /// </summary>
    public string materialItemId = string.Empty;
    public ItemType itemType
    {
        get
        {
            return (ItemType)type;
        }
    }

    public bool isRandomHeroItem
    {
        get
        {
            // Only the value 1 counts; any other mk_random gives false.
            return mk_random == 1;
        }
    }
    public bool isRandomWifeItem
    {
        get
        {
            return hy_random == 1;
        }
    }

    /// <summary>
    /// Expects material as "id,count": for "A,5" this sets materialItemId to "A" and
    /// materialItemNum to 5. Any other number of comma parts leaves both fields at their defaults,
    /// and a non-numeric count makes Convert.ToInt32 throw.
    /// </summary>
    public void func_Parse_hx()
    {
        if (!string.IsNullOrEmpty(material))
        {
            string[] array = material.Split(",".ToCharArray());
            if (array.Length == 2)
            {
                materialItemId = array[0];
                materialItemNum = Convert.ToInt32(array[1]);
            }
        }
    }

    /// <summary>
    /// Returns true when RecordManager reports at least materialItemNum of materialItemId; with a
    /// need of 5 and a holding of 3 it returns false. Rows without a material item id return false.
    /// </summary>
    public bool IsMergeEnable()
    {
        bool ret = false;
        if (!string.IsNullOrEmpty(materialItemId))
        {
            int itemCount = RecordManager.Inst.func_GetPropsNumber_hx(materialItemId);
            ret = itemCount >= materialItemNum;
        }
        return ret;
    }

    struct HeroPropConfig
    {
        public int id;
        public string propName;
        public string propPath;
    }

    /// <summary>
    /// Shared by all item rows and null until func_TryInitPropConfig_hx runs.
    /// </summary>
    static HeroPropConfig[] heroPropConfigs = null;

    /// <summary>
    /// Builds heroPropConfigs once, guarded by the static inited flag. Ids 2 to 7 take their names
    /// from TextRes at that moment, while id 1 uses a fixed literal. The resolved strings are
    /// stored in the array and reused by every later read.
    /// </summary>
    static void func_TryInitPropConfig_hx()
    {
        if (!inited)
        {
            inited = true;
            heroPropConfigs = new HeroPropConfig[]
            {
                new HeroPropConfig()
                {
                    id = 1,
                    propName = "属性",
                    propPath = "Power",
                },
                new HeroPropConfig()
                {
                    id = 2,
                    propName = TextRes.Get("PropName_Force"),
                    propPath = "Force",
                },
                new HeroPropConfig()
                {
                    id = 3,
                    propName = TextRes.Get("PropName_Intelligence"),
                    propPath = "Intelligence"
                },
                new HeroPropConfig()
                {
                    id = 4,
                    propName = TextRes.Get("PropName_Political"),
                    propPath = "Political",
                },
                new HeroPropConfig()
                {
                    id = 5,
                    propName = TextRes.Get("PropName_Charm"),
                    propPath = "Charm",
                },
                new HeroPropConfig()
                {
                id = 6,
                propName = TextRes.Get("ResName_BookExp"),
                propPath = "BookExp",
                },
                new HeroPropConfig()
                {
                id = 7,
                propName = TextRes.Get("ResName_SkillExp"),
                propPath = "SkillExp",
                }
            };
        }
    }

    /// <summary>
    /// mk_type is 1-based, so mk_type 3 reads index 2, the Intelligence entry. Zero, negative
    /// values and values above the array length of 7 return an empty string.
    /// </summary>
    public string heroPropName
    {
        get
        {
            func_TryInitPropConfig_hx();
            if(mk_type > 0 && mk_type<=heroPropConfigs.Length)
            {
                return heroPropConfigs[mk_type - 1].propName;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Uses the same 1-based mapping as heroPropName but returns the propPath key; for example,
    /// mk_type 6 gives "BookExp".
    /// </summary>
    public string heroPropPath
    {
        get
        {
            func_TryInitPropConfig_hx();
            if (mk_type > 0 && mk_type <= heroPropConfigs.Length)
            {
                return heroPropConfigs[mk_type - 1].propPath;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Guards the one-time build of heroPropConfigs. It is static, so it is shared across every
    /// row.
    /// </summary>
    static bool inited = false;
}

[System.Serializable]
[XLua.Hotfix]
public class class_Config_ItemTable_hx
{
    public class_Config_ItemEntry_hx[] array;


    /// <summary>
    /// Clears itemKeys first, so a repeated parse rebuilds the list instead of appending to it. Ids
    /// are added in array order, and each row then parses its material.
    /// </summary>
    public void func_Parse_hx()
    {
        ConfigManager.Inst.itemKeys.Clear();
        for (int i = 0; i < array.Length; i++)
        {
            ConfigManager.Inst.itemKeys.Add(array[i].id);
            array[i].func_Parse_hx();
        }
    }
}
