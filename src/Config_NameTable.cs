/*
 * Name rows split into two pools of strings: surname values go to firstNames and name values go to
 * lastNames.
 */
using System.Collections.Generic;
using System;

[System.Serializable]
[XLua.Hotfix]
public class class_Config_NameTable_hx
{
    [System.Serializable]
    [XLua.Hotfix]
    public class Config_NameEntry
    {
        public string name_id;
        public string surname;
        public string name;
    }

    public Config_NameEntry[] array;

    public List<string> firstNames;
    public List<string> lastNames;

    /// <summary>
    /// Appends to the existing lists without creating or clearing them, so both lists must be
    /// non-null and a second call adds duplicates. Null or empty values are skipped, so the two
    /// lists can end up with different lengths.
    /// </summary>
    public void func_Parse_hx()
    {
        for(int i=0;i<array.Length;i++)
        {
            if(!string.IsNullOrEmpty(array[i].surname))
            {
                firstNames.Add(array[i].surname);
            }
            if(!string.IsNullOrEmpty(array[i].name))
            {
                lastNames.Add(array[i].name);
            }
        }
    }
}
