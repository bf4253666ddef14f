/*
 * One option in the union build list, driven by a build config entry. SetData fills the name, cost
 * and score, taking the icon from the cost item when the cost is an item. Refresh sets Buildable
 * when LMMap.build is empty and IsUsed when it equals this entry's id, so once any option is built
 * every row becomes unbuildable. Clicking build checks gold for gold-cost entries, sends the build
 * request, and on success fetches the union base record again, records the built id and notifies
 * listeners.
 */
using M4u;
using UnityEngine;
using XLua;

[Hotfix]
public class UnionBuildItemVC : M4uContextMonoBehaviour
{
    bool inited;

    class_Config_UnionBuildTable_hx.class_Entry_hx cfg;
    public ItemVM CostItem { get; set; }

    M4uProperty<Sprite> icon = new M4uProperty<Sprite>();
    public Sprite Icon { get { return icon.Value; } set { icon.Value = value; } }

    M4uProperty<string> name = new M4uProperty<string>();
    public string Name { get { return name.Value; } set { name.Value = value; } }

    M4uProperty<bool> isCostItem = new M4uProperty<bool>();
    public bool IsCostItem { get { return isCostItem.Value; } set { isCostItem.Value = value; } }

    M4uProperty<int> costNum = new M4uProperty<int>();
    public int CostNum { get { return costNum.Value; } set { costNum.Value = value; } }

    M4uProperty<bool> isUsed = new M4uProperty<bool>();
    public bool IsUsed { get { return isUsed.Value; } set { isUsed.Value = value; } }

    M4uProperty<bool> buildable = new M4uProperty<bool>();
    public bool Buildable { get { return buildable.Value; } set { buildable.Value = value; } }

    M4uProperty<int> score = new M4uProperty<int>();
    public int Score { get { return score.Value; } set { score.Value = value; } }

    void TryInit()
    {
        if (inited)
            return;

        inited = true;

        CostItem = new ItemVM();
        // The subscription is made only once per instance, so calling SetData again does not add
        // duplicate Refresh handlers.
        RecordManager.Inst.onUnionRecardChange += Refresh;
    }



    public void SetData(class_Config_UnionBuildTable_hx.class_Entry_hx _cfg)
    {
        TryInit();

        cfg = _cfg;

        Name = cfg.name;
        // Any cost type other than Item uses the config entry's own IconTexture.
        IsCostItem = cfg.costType == class_Config_UnionBuildTable_hx.class_Entry_hx.CostType.Item;
        CostNum = cfg.costNum;
        Score = cfg.score;

        if (IsCostItem)
        {
            CostItem.SetData(cfg.cost);
            Icon = CostItem.IconTexture;
        }
        else
        {
            Icon = cfg.IconTexture;
        }

        Refresh();
    }

    void Refresh()
    {
        // For example, when build is empty, Buildable is true and IsUsed is false, unless cfg.id
        // is also empty.
        Buildable = string.IsNullOrEmpty(RecordManager.rec.LMMap.build);
        IsUsed = (cfg.id == RecordManager.rec.LMMap.build);
    }

    public void OnClick_Build()
    {
        // Only gold is checked here; other cost types go straight to the build request.
        if (cfg.costType == class_Config_UnionBuildTable_hx.class_Entry_hx.CostType.Gold && RecordManager.rec.gold < cfg.costNum)
        {
            // Offers to go to the recharge screen, inserting the gold resource name into the
            // message; answering yes switches to the IAP game state.
            ConfirmWindowVC.Show(string.Format("{0}不足，是否前往充值", CommonFunctions.GetResName(ResourceType.gold)),
               (yes) =>
            {
                if (yes)
                {
                    GameStateManager.Inst.ToState(GameStateEnum.IAP);
                }
            }, ConfirmWindowVC.Style.Yes);

            // Returning here means no build request is sent after the prompt, whatever the answer.
            return;

        }

        DoBuild();
    }

    void DoBuild()
    {
        var ext = new UnionHandler.Extension_Key();
        ext.key = cfg.id;

        var h = new UnionHandler(UnionHandler.Module.build, ext,
            (success, retBody) =>
            {
                if (success)
                {
                    // After a successful build, the union base record is fetched again before any
                    // success message appears.
                    RefreshUnionBaseInfo();
                }
            });
        h.func_Send_hx();
    }

    void RefreshUnionBaseInfo()
    {
        var overExt = new UnionHandler.Extension_UnionId();
        overExt.unionId = RecordManager.rec.LMMap.id;

        var h = new UnionHandler(UnionHandler.Module._base, overExt,
            (success, retBody) =>
            {
                if (success)
                {
                    MessageVC.Show("建设成功");
                    // The built id is stored before the event fires, so every row subscribed
                    // through onUnionRecardChange sees the new build when it refreshes.
                    RecordManager.rec.LMMap.build = cfg.id;

                    RecordManager.Inst.unionBaseData = (class_Record_UnionBase_hx)retBody;
                    RecordManager.Inst.onUnionRecardChange();

                    Refresh();


                }
            });
        h.func_Send_hx();
    }
}
