using System;

[System.Serializable]
[XLua.Hotfix]
public class Config_PrisonSpeakTable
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
