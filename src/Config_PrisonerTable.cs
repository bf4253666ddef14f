/*
 * Prisoner rows: each names a role and holds its items and resource codes as comma-separated
 * strings. Parsing turns those strings into itemList and resList. Sprites come from the role
 * config that ConfigManager returns for role on each access.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[System.Serializable]
[XLua.Hotfix]
public class class_Config_PrisonerTable_hx
{
	[System.Serializable]
	[XLua.Hotfix]
	public class Entry
	{
        public string prisoner_id;
        public int hp;
        public string name;
        public string des;
        public string role;
		public int use;
		public string item;
        public string res;

        // 道具
        public List<string> itemList;
        // 资源
        public List<ResourceType> resList;

        /// <summary>
        /// Looked up on every access and not cached. iconSprite and drawSprite each call it and
        /// return null when no role is found.
        /// </summary>
        public Config_RoleEntry roleConfig
        {
            get
            {
                return ConfigManager.Inst.FindRole(role);
            }
        }

        public Sprite iconSprite
        {
            get
            {
                if(roleConfig==null)
                {
                    return null;
                }
                return roleConfig.iconSprite;
            }
        }

        public Sprite drawSprite
        {
            get
            {
                if (roleConfig == null)
                {
                    return null;
                }
                return roleConfig.drawSprite;
            }
        }

        /// <summary>
        /// itemList gets the raw comma parts, including empty ones, so "a,,b" yields three items.
        /// Resource codes map 1 to gold, 2 to copper, 3 to food and 4 to soldier, so "1,3,9" gives
        /// [gold, food]. Unknown codes, and tokens with spaces such as " 3", are skipped. When item
        /// or res is empty, the matching list is not assigned.
        /// </summary>
        public void func_Parse_hx()
        {
            if (!string.IsNullOrEmpty(item))
            {
                itemList = new List<string>(item.Split(",".ToCharArray()));
            }
            if (!string.IsNullOrEmpty(res))
            {
                resList = new List<ResourceType>();
                string[] resArr = res.Split(",".ToCharArray());
                foreach (var r in resArr)
                {
                    if (r == "1")
                    {
                        resList.Add(ResourceType.gold);
                    }
                    else if(r=="2")
                    {
                        resList.Add(ResourceType.copper);
                    }
                    else if(r=="3")
                    {
                        resList.Add(ResourceType.food);
                    }
                    else if(r=="4")
                    {
                        resList.Add(ResourceType.soldier);
                    }
                }
            }
        }
    }

	public Entry[] array;


    public void func_Parse_hx()
    {
        foreach (var e in array)
        {
            e.func_Parse_hx();
        }
    }
}
