/*
 * Seat count-to-cost rows. GetCostByTargetNumber returns the cost of the first row whose count
 * equals the requested number, or 0 when no row matches.
 */
using System;

[System.Serializable]
[XLua.Hotfix]
public class class_Config_ChildSeatTable_hx
{
    [System.Serializable]
    [XLua.Hotfix]
	public class Entry
	{
		public int count;
		public int cost;
	}

	public Entry[] array;

    public int GetCostByTargetNumber(int num)
    {
        foreach(var e in array)
        {
            if(e.count==num)
            {
                return e.cost;
            }
        }
        return 0;
    }
}
