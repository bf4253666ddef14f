/*
 * Story plot lines, each with background, role, text and music names. They are kept in a List
 * rather than an array and used without parsing.
 */
using System.Collections.Generic;
using System;

[System.Serializable]
[XLua.Hotfix]
public class class_Config_StoryTable_hx
{
    [System.Serializable]
    [XLua.Hotfix]
	public class Entry
	{
        public string plot_id;
        public string bg;
        public string role;
        public string text;
        public string bgm;
    }

	public List<Entry> array;
}
