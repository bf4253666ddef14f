using System.Collections.Generic;
using M4u;
using XLua;

/// <summary>
/// The visitors' messages: who came to the player's banquets and the points each one brought
/// (PartyMap.visitor), the latest first.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class Party_MessageVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;

    void OnEnable()
    {
        alloter.ResetAllItems();
        var visitor = RecordManager.rec.PartyMap.visitor;
        if (visitor == null)
        {
            return;
        }
        var uids = new List<string>(visitor.Keys);
        uids.Sort((a, b) => visitor[b].time.CompareTo(visitor[a].time));
        for (int i = 0; i < uids.Count; i++)
        {
            alloter.MakeNewItem().GetComponent<RankEntryVC>().SetData(i + 1, uids[i], visitor[uids[i]]);
        }
    }
}
