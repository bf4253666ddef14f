/*
 * Fills the ranking panel with one entry row for each rank in the reply, sets the score label
 * text, and shows the player's own row from the reply's extension.
 */
using M4u;
using UnityEngine;


[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityRankingVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;
    public RankEntryVC myInfo;
    
    M4uProperty<string> scoreValueName = new M4uProperty<string>();
    public string ScoreValueName { get { return scoreValueName.Value; } set { scoreValueName.Value = value; } }


    public void SetData(RankHandler.RetBody_Get rankInfo, string _valueName)
    {
        alloter.ResetAllItems();
        for (int i=0; i<rankInfo.rank.Count; i++)
        {
            GameObject go = alloter.MakeNewItem();
            RankEntryVC vc = go.GetComponent<RankEntryVC>();
            // A row with no RankEntryVC still keeps its allotted object and is just left unfilled.
            if (vc != null)
            {
                vc.SetData(rankInfo.rank[i]);
            }
        }

        ScoreValueName = _valueName;
        myInfo.SetData(rankInfo.extension);
    }
}
