/*
 * Fills the reward popup with one item card for each reward in the list and shows the zero-based
 * rank plus one; for example, rank 0 shows "1".
 */
using M4u;
using System.Collections.Generic;
using UnityEngine;


[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityGetRewardVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;
    
    M4uProperty<string> myRank = new M4uProperty<string>();
    public string MyRank { get { return myRank.Value; } set { myRank.Value = value; } }

    List<ThingGroup> data;


    public void SetData(List<ThingGroup> _data, int _rank)
    {
        data = _data;
        MyRank = (_rank+1).ToString();
        alloter.ResetAllItems();
        for(int i=0; i<data.Count; i++)
        {
            GameObject item = alloter.MakeNewItem();
            ItemVC itemVC = item.GetComponent<ItemVC>();
            itemVC.SetData(data[i]);
        }
    }
}
