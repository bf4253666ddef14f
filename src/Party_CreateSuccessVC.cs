using M4u;
using XLua;

/// <summary>
/// Popup shown once the player's banquet is open: its kind and its seats.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class Party_CreateSuccessVC : M4uContextMonoBehaviour
{
    private M4uProperty<string> partyName = new M4uProperty<string>();
    public string PartyName { get { return partyName.Value; } set { partyName.Value = value; } }

    private M4uProperty<int> partySize = new M4uProperty<int>();
    public int PartySize { get { return partySize.Value; } set { partySize.Value = value; } }

    public void SetData(class_Record_PartyInst_hx _party)
    {
        PartyName = PartyHelper.GetPartyNameBySize(_party.up);
        PartySize = _party.up;
    }
}
