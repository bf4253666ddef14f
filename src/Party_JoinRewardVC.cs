using M4u;
using XLua;

/// <summary>
/// Popup after joining a banquet: the points the gift earned and the player's points now.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class Party_JoinRewardVC : M4uContextMonoBehaviour
{
    private M4uProperty<int> add = new M4uProperty<int>();
    public int Add { get { return add.Value; } set { add.Value = value; } }

    private M4uProperty<int> integral = new M4uProperty<int>();
    public int Integral { get { return integral.Value; } set { integral.Value = value; } }

    public void SetData(PartyHandler.RetBody_Join _ret)
    {
        Add = _ret.add;
        Integral = RecordManager.rec.PartyMap.integral;
    }
}
