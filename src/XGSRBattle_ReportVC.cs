/*
 * Shows the result of an attack: the score and the reward item from the server response. The
 * reward is passed to the item view with a count argument of 1.
 */
using UnityEngine;
using M4u;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class XGSRBattle_ReportVC : M4uContextMonoBehaviour {

    public ItemVC item;

    M4uProperty<int> score = new M4uProperty<int>();
    public int Score
    {
        get { return score.Value; }
        set { score.Value = value; }
    }

    public void SetData(XGSRHandler.RetBody_Attack attackResult)
    {
        Score = attackResult.score;
        item.SetData(attackResult.add, 1);
    }
}
