using M4u;
using UnityEngine;

/// <summary>
/// The plot store: one PlotStoreItemVC for each row of the plot store table, bought with the plot
/// points (PlotMap.integral) shown above them.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class PlotStoreVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;

    private M4uProperty<int> integral = new M4uProperty<int>();
    public int Integral { get { return integral.Value; } set { integral.Value = value; } }

    private void OnEnable()
    {
        RecordManager.Inst.onRecordChange += ShowIntegral;
        ShowIntegral();

        alloter.ResetAllItems();
        foreach (var entry in ConfigManager.Inst.config_PlotStoreTable.array)
        {
            alloter.MakeNewItemAndGetComponent<PlotStoreItemVC>().SetData(entry.item, entry.cost);
        }
    }

    private void OnDisable()
    {
        RecordManager.Inst.onRecordChange -= ShowIntegral;
    }

    private void ShowIntegral()
    {
        Integral = RecordManager.rec.PlotMap.integral;
    }

    public void OnClick_Close()
    {
        gameObject.SetActive(false);
    }
}
