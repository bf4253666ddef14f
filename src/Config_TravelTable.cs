/*
 * Travel events tied to a role and a building. Parsing resolves each row's role_id to a role
 * config through ConfigManager and stores it, so rows returned by later lookups have roleCfg set.
 * The table can list the roles at a building or find the row for a role.
 */
using System.Collections.Generic;
using System;

[System.Serializable]
[XLua.Hotfix]
public class ConfigTravelTable
{
    public enum EventType
    {
        AddRes = 1,
        Nothing = 2,
        DecRes = 3,
    }

    [System.Serializable]
    [XLua.Hotfix]
	public class Entry
	{
        public string id;
        /// <summary>
        /// Deserialized from the numeric event type: 1 is AddRes, 2 Nothing and 3 DecRes.
        /// </summary>
        public EventType type;
        public string role_id;
        public string build;
        public string text;

        //====extend field=====
        public Config_RoleEntry roleCfg;

        /// <summary>
        /// Resolved once here, so ConfigManager.FindRole must be able to find the role before this
        /// parse runs.
        /// </summary>
        public void func_Parse_hx()
        {
            roleCfg = ConfigManager.Inst.FindRole(role_id);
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
    /// Returns role ids in array order, with duplicates if several rows share a role, or an empty
    /// list when no row matches.
    /// </summary>
    public List<string> FindRolesByBuilding(string building)
    {
        var ret = new List<String>();
        for(int i=0;i<array.Length;i++)
        {
            if(array[i].build==building)
            {
                ret.Add(array[i].role_id);
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns the first row for the role, or null.
    /// </summary>
    public Entry FindEntryByRoleId(string _roleId)
    {
        Entry ret = null;
        foreach(var e in array)
        {
            if(e.role_id==_roleId)
            {
                ret = e;
                break;
            }
        }
        return ret;
    }
}
