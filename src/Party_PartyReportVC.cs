/*
 * Fills an ended-banquet report from one class_Record_PartyEnd_hx. The header fields come straight
 * from the record, and the guest rows are rebuilt from joinMap.
 */
using M4u;
using XLua;

/// <summary>
/// Report of the player's banquet that has ended: its guests, its points and the guests' list.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class Party_PartyReportVC : M4uContextMonoBehaviour
{
    private M4uProperty<string> partyName = new M4uProperty<string>();
    public string PartyName { get { return partyName.Value; } set { partyName.Value = value; } }

    private M4uProperty<int> foes = new M4uProperty<int>();
    public int Foes { get { return foes.Value; } set { foes.Value = value; } }

    private M4uProperty<int> score = new M4uProperty<int>();
    public int Score { get { return score.Value; } set { score.Value = value; } }

    private M4uProperty<int> integral = new M4uProperty<int>();
    public int Integral { get { return integral.Value; } set { integral.Value = value; } }

    public UIItemAlloter alloter;

    public void SetData(class_Record_PartyEnd_hx _end)
    {
        // The name is derived from the seat count up, not stored in the record.
        PartyName = PartyHelper.GetPartyNameBySize(_end.up);
        Foes = _end.foes;
        Score = _end.score;
        Integral = _end.integral;

        // Items are cleared before the null check, so a report with no joinMap shows no rows left
        // over from an earlier one.
        alloter.ResetAllItems();
        if (_end.joinMap == null)
        {
            return;
        }
        for (int i = 0; i < _end.joinMap.Count; i++)
        {
            // Rows follow joinMap's order, and each row gets its zero-based index i.
            alloter.MakeNewItem().GetComponent<RankEntryVC>().SetData(i, _end.joinMap[i]);
        }
    }
}
