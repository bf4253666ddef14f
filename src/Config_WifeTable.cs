/*
 * Wife rows and their table. Parsing splits the comma-separated speak, skill and unlock strings
 * into arrays, resolves each skill id to a wife skill row through ConfigManager, and takes the
 * related hero name from the first skill found. Sprites and the voice clip are loaded through
 * ResourceManager on each access. The table offers a lookup by id and a list of wife ids by
 * building.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


[System.Serializable]
[XLua.Hotfix]
public class Config_WifeTable
{
    public enum UnlockMethod
    {
        GuanzhiLevel=1,
        Travel=2,
        Power=3,
        Vip=4,
    }

    [System.Serializable]
    [XLua.Hotfix]
	public class Entry
	{
        public string id;
        public string name;
        public int charm;
        public string icon;
        public string sex_draw;
        public string wife_speak;
        public string meet_speak;
        public string date_speak;
        public string sound;
        public string skill;
        /// <summary>
        /// Deserialized from the numeric unlock type: 1 is GuanzhiLevel, 2 Travel, 3 Power and 4
        /// Vip.
        /// </summary>
        public UnlockMethod luck_tp;
        public string unlock;
        public string introduce;
        public string build;
        public string title;
        public string bg;

        //==========lua extend field=====
        public string[] wifeSpeakArray;
        public string[] skillArray;
        public string[] unlockArray;

        public List<Config_WifeSkillTable.Entry> skills;
        public string relatedHeroName;

        public Sprite iconTexture
        {
            get
            {
                return ResourceManager.Inst.LoadSprite( PathDef.MakePath( PathDef.wifeDrawPath, icon ) );
            }
        }

        public Sprite sexDrawTexture
        {
            get
            {
                return ResourceManager.Inst.LoadSprite( PathDef.MakePath( PathDef.wifeSexDrawPath, sex_draw ) );
            }
        }

        public Sprite bgTexture
        {
            get
            {
                return ResourceManager.Inst.LoadSprite( PathDef.MakePath( PathDef.wifeBGPath, bg ) );
            }
        }

        /// <summary>
        /// Loaded as an AudioClip from PathDef.wifeSoundPath on every read.
        /// </summary>
        public AudioClip soundAC
        {
            get
            {
                return ResourceManager.Inst.Load<AudioClip>(PathDef.MakePath(PathDef.wifeSoundPath, sound));
            }
        }

        /// <summary>
        /// wife_speak, skill and unlock must all be non-null, since Split is called on each of
        /// them. Skill ids that FindWifeSkill cannot resolve are dropped: for "s1,x,s2" with x
        /// unknown, skills holds two rows. relatedHeroName comes from the first resolved skill's
        /// heroName, which Config_WifeSkillTable.Entry.func_Parse_hx fills in, so that parse needs
        /// to have run on those rows first. With no resolved skills, relatedHeroName is left as it
        /// was.
        /// </summary>
        public void func_Parse_hx()
        {
            wifeSpeakArray = wife_speak.Split(",".ToCharArray());
            skillArray = skill.Split(',');
            unlockArray = unlock.Split(',');

            skills = new List<Config_WifeSkillTable.Entry>();
            for(int i=0;i<skillArray.Length;i++)
            {
                var skillConfig = ConfigManager.Inst.FindWifeSkill(skillArray[i]);
                if(skillConfig!=null)
                {
                    skills.Add(skillConfig);
                }
            }
            if(skills.Count>0)
            {
                relatedHeroName = skills[0].heroName;
            }
        }
    }

	public Entry[] array;

    public void func_Parse_hx()
    {
        for(int i=0;i<array.Length;i++)
        {
            array[i].func_Parse_hx();
        }
    }

    /// <summary>
    /// Collects ids in array order; returns an empty list when no wife has that building.
    /// </summary>
    public List<string> FindWivesByBuilding(string bid)
    {
        List<string> list = new List<string>();
        for(int i=0;i<array.Length;i++)
        {
            if(array[i].build==bid)
            {
                list.Add(array[i].id);
            }
        }
        return list;
    }

    /// <summary>
    /// Returns the first row with that id, or null.
    /// </summary>
    public Entry func_Find_hx(string id)
    {
        for(int i=0;i<array.Length;i++)
        {
            if(array[i].id==id)
            {
                return array[i];
            }
        }
        return null;
    }
}
