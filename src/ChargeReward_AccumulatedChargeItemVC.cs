using M4u;

/// <summary>
/// One row of the accumulated-charge list (单日累充): the amount to charge, the gold it gives, and
/// whether it is reached or claimed.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ChargeReward_AccumulatedChargeItemVC : M4uContextMonoBehaviour
{
    M4uProperty<int> pay = new M4uProperty<int>();
    M4uProperty<int> gold = new M4uProperty<int>();
    M4uProperty<TaskStatus> status = new M4uProperty<TaskStatus>();

    /// <summary>
    /// 达标原宝数
    /// </summary>
    public int Pay
    {
        get { return pay.Value; }
        set { pay.Value = value; }
    }

    /// <summary>
    /// 奖励元宝数
    /// </summary>
    public int Gold
    {
        get { return gold.Value; }
        set { gold.Value = value; }
    }

    public TaskStatus Status
    {
        get { return status.Value; }
        set { status.Value = value; }
    }

    public void SetData(class_Config_ChargeDayGold_hx.class_Entry_hx entry)
    {
        Pay = entry.pay;
        Gold = entry.gold;
        Status = entry.CheckStatus();
    }
}
