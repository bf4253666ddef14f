/*
 * Alliance boss table: func_Parse_hx calls each row's Parse, which does nothing, and Find returns
 * the first row whose ID matches exactly, or null. textureRes loads the boss sprite from the
 * alliance boss path every time it is read.
 */
using System;
using UnityEngine;
using XLua;

[Hotfix]
public class class_Config_UnionBossTable_hx
{
    public class_Entry_hx[] array;

    public void func_Parse_hx()
    {
        foreach (class_Entry_hx entry in array)
        {
            entry.Parse();
        }
    }

    public class_Entry_hx Find(string bossId)
    {
        foreach (class_Entry_hx entry in array)
        {
            if (entry.ID == bossId)
            {
                return entry;
            }
        }
        return null;
    }

    [Hotfix]
    [Serializable]
    public class class_Entry_hx
    {
        public string ID;
        public int level;
        public string name;
        /// <summary>
        /// Stored as long, unlike the other numeric fields here.
        /// </summary>
        public long hp;
        public int exp;
        public int point;
        public int cost;    // 消耗体力
        public int gold;

        [SerializeField] private string texture;
        public Sprite textureRes
        {
            get
            {
                Sprite sprite = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.unionBossPath, texture));
                return sprite;
            }
        }

        public void Parse()
        {

        }
    }
}
