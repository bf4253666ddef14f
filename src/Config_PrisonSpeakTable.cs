/*
 * A plain array of prison speak lines, each an int id with its text.
 */
using System;

[System.Serializable]
[XLua.Hotfix]
public class class_Config_PrisonSpeakTable_hx
{
    [System.Serializable]
    [XLua.Hotfix]
	public class Entry
	{
		public int id;
		public string speak;
	}

	public Entry[] array;
}
