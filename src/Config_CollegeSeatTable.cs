/*
 * Seat count-to-cost rows whose last entry defines the maximum seat count. The cost lookup prices
 * the seat that follows the current one.
 */
using System;

[System.Serializable]
[XLua.Hotfix]
public class class_Config_CollegeSeatTable_hx
{
    [System.Serializable]
    [XLua.Hotfix]
	public class Entry
	{
		public int count;
		public int cost;
	}

	public Entry[] array;

    public int maxSeatNumber
    {
        get
        {
            return array[array.Length - 1].count;
        }
    }

    /// <summary>
    /// Looks for the row with count currentSeatNumber + 1: with 3 seats and a maximum of 5, it
    /// returns the cost of the count-4 row. Returns 0 once the current count reaches the maximum,
    /// or when no row has the next count.
    /// </summary>
    public int FindCostByCurrentSeatNumber(int currentSeatNumber)
    {
        if (currentSeatNumber < maxSeatNumber)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i].count == (currentSeatNumber + 1))
                {
                    return array[i].cost;
                }
            }
        }
        return 0;
    }
}
