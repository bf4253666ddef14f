using System;
using UnityEngine;
using XLua;

[Hotfix]
public class Config_UnionBossTable
{
    public Entry[] array;

    public void Parse()
    {
        foreach (Entry entry in array)
        {
            entry.Parse();
        }
    }

    public Entry Find(string bossId)
    {
        foreach (Entry entry in array)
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
    public class Entry
    {
        public string ID;
        public int level;
        public string name;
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
                // Loads the sprite again on every access; nothing is cached here.
                Sprite sprite = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.unionBossPath, texture));
                return sprite;
            }
        }

        public void Parse()
        {

        }
    }
}
