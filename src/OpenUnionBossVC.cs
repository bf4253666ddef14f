/*
 * Opens an alliance boss, paying either with alliance wealth or with the player's gold. SetData
 * must run first, because it loads the boss's table entry into cfg, which both buttons read. Each
 * button checks its balance against the entry's cost before calling DoOpen, which sends the open
 * request tagged with the payment kind. On success the panel hides and the alliance's boss list
 * refreshes.
 */
using XLua;
using M4u;
using UnityEngine;

/// <summary>
/// The panel that opens an idle alliance boss, paid with the alliance's wealth or with the
/// player's gold (open). Once open the boss list is fetched again.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class OpenUnionBossVC : M4uContextMonoBehaviour
{
    /// <summary>
    /// Set only by SetData; it is null until SetData has run.
    /// </summary>
    class_Config_UnionBossTable_hx.class_Entry_hx cfg;

    M4uProperty<string> name = new M4uProperty<string>();
    public string Name
    {
        get { return name.Value; }
        set { name.Value = value; }
    }

    M4uProperty<int> cost = new M4uProperty<int>();
    public int Cost
    {
        get { return cost.Value; }
        set { cost.Value = value; }
    }

    M4uProperty<int> gold = new M4uProperty<int>();
    public int Gold
    {
        get { return gold.Value; }
        set { gold.Value = value; }
    }

    public void SetData(string _bossId)
    {
        cfg = ConfigManager.Inst.config_UnionBossTable.Find(_bossId);
        Name = cfg.name;
        Cost = cfg.cost;
        Gold = cfg.gold;
    }

    public void OnClick_Wealth()
    {
        // The wealth balance comes from the shared alliance record, while gold is checked against
        // the player's record.
        if (RecordManager.Inst.unionBaseData.wealth < cfg.cost)
        {
            MessageVC.Show("联盟财富不足");
            return;
        }
        DoOpen("wealth");
    }

    /// <summary>
    /// Short of gold the player is offered the recharge screen instead.
    /// </summary>
    public void OnClick_Gold()
    {
        if (RecordManager.rec.gold < cfg.gold)
        {
            // The window shows the Yes style, and only a yes answer switches the game to the IAP
            // state. Either way nothing is sent.
            ConfirmWindowVC.Show(string.Format("{0}不足，是否前往充值", CommonFunctions.GetResName(ResourceType.gold)), (yes) =>
            {
                if (yes)
                {
                    GameStateManager.Inst.ToState(GameStateEnum.IAP);
                }
            }, ConfirmWindowVC.Style.Yes);
            return;
        }
        DoOpen("gold");
    }

    void DoOpen(string _exc)
    {
        UnionHandler.Extension_OpenBoss extension = new UnionHandler.Extension_OpenBoss();
        extension.bossId = cfg.ID;
        // exc tells the server which balance pays: "wealth" or "gold".
        extension.exc = _exc;
        UnionHandler handler = new UnionHandler(UnionHandler.Module.open, extension, delegate(bool success, object retBody)
        {
            if (success)
            {
                MessageVC.Show("开启成功");
                gameObject.SetActive(false);
                // The panel hides first; the boss list is then reloaded through the alliance
                // root's in-alliance view.
                CommonObjects.Inst.union.Component.inUnion.boss.Refresh();
            }
        });
        handler.func_Send_hx();
    }
}
