using M4u;
using XLua;

/// <summary>
/// The banquet store: the slots of the player's store (PartyMap.store), bought with banquet points;
/// a refresh asks the server for new slots (Rstore).
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class Party_StoreVC : M4uContextMonoBehaviour
{
    private M4uProperty<int> integral = new M4uProperty<int>();
    public int Integral { get { return integral.Value; } set { integral.Value = value; } }

    public UIItemAlloter alloter;

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        var partyMap = RecordManager.rec.PartyMap;
        Integral = partyMap.integral;

        alloter.ResetAllItems();
        if (partyMap.store == null)
        {
            return;
        }
        for (int i = 0; i < partyMap.store.Count; i++)
        {
            alloter.MakeNewItem().GetComponent<Party_StoreItemVC>().SetData(i, partyMap.store[i]);
        }
    }

    public void OnClick_Refresh()
    {
        PartyHandler handler = new PartyHandler(PartyHandler.Module.Rstore, new PartyHandler.PostBody.Extension(), (success, obj) =>
        {
            if (success)
            {
                Refresh();
                MessageVC.Show("刷新成功");
            }
        });
        handler.func_Send_hx();
    }
}
