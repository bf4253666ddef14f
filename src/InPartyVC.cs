/*
 * Shows one banquet through bound properties and fills its guest list with one RankEntryVC per
 * join entry. OnClick_Join hands DoJoin to the gift panel as its callback, so the join request
 * goes out only after a gift is chosen. A successful reply redraws this panel through SetData and
 * then opens the join reward panel. A failed reply changes nothing.
 */
using M4u;
using XLua;

/// <summary>
/// Inside one banquet: its host, kind, seats taken and points, and the guests' list; joining it
/// asks for a gift first (PartyGiftVC) and then sends the join.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class InPartyVC : M4uContextMonoBehaviour
{
    private M4uProperty<string> hostName = new M4uProperty<string>();
    public string HostName { get { return hostName.Value; } set { hostName.Value = value; } }

    private M4uProperty<string> partyName = new M4uProperty<string>();
    public string PartyName { get { return partyName.Value; } set { partyName.Value = value; } }

    private M4uProperty<int> partySize = new M4uProperty<int>();
    public int PartySize { get { return partySize.Value; } set { partySize.Value = value; } }

    private M4uProperty<int> memberNow = new M4uProperty<int>();
    public int MemberNow { get { return memberNow.Value; } set { memberNow.Value = value; } }

    private M4uProperty<int> score = new M4uProperty<int>();
    public int Score { get { return score.Value; } set { score.Value = value; } }

    public UIItemAlloter alloter;

    /// <summary>
    /// The banquet on show. DoJoin reads its uid as the host to join, so SetData must run before a
    /// join can be clicked.
    /// </summary>
    private class_Record_PartyInst_hx party;

    public void SetData(class_Record_PartyInst_hx _party)
    {
        party = _party;
        HostName = party.name;
        // The same party.up value picks the banquet's name and sets its seat count.
        PartyName = PartyHelper.GetPartyNameBySize(party.up);
        PartySize = party.up;
        MemberNow = party.joins;
        Score = party.score;

        // The list is cleared before the null check, so a banquet with no join list shows no
        // guests rather than the previous banquet's rows.
        alloter.ResetAllItems();
        if (party.joinMap == null)
        {
            return;
        }
        for (int i = 0; i < party.joinMap.Count; i++)
        {
            // Each row gets its position i in joinMap along with the entry.
            alloter.MakeNewItem().GetComponent<RankEntryVC>().SetData(i, party.joinMap[i]);
        }
    }

    public void OnClick_Join()
    {
        var partyGift = CommonObjects.Inst.partyRoot.Component.partyGift;
        partyGift.SetData(DoJoin);
        CommonFunctions.Show(partyGift.gameObject);
    }

    /// <summary>
    /// Joins with the chosen gift; the reply's banquet takes the place of the one shown.
    /// </summary>
    void DoJoin(string _giftId)
    {
        var extension = new PartyHandler.PostBody.Extension();
        extension.user_id = party.uid;
        extension.key = _giftId;

        PartyHandler handler = new PartyHandler(PartyHandler.Module._join, extension, (success, obj) =>
        {
            if (success)
            {
                var ret = (PartyHandler.RetBody_Join)obj;
                // A reply without an open banquet keeps the shown data, but the join reward still
                // opens.
                if (ret.record != null && ret.record.open != null)
                {
                    SetData(ret.record.open);
                }
                var joinReward = CommonObjects.Inst.partyRoot.Component.joinReward;
                joinReward.SetData(ret);
                CommonFunctions.Show(joinReward.gameObject);
            }
        });
        handler.func_Send_hx();
    }
}
