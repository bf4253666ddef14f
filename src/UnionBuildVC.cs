/*
 * The build panel: each time it is enabled, it rebuilds one UnionBuildItemVC row per entry of the
 * union build config table, in table order.
 */
using M4u;
using UnityEngine;
using XLua;

[Hotfix]
public class UnionBuildVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;

    bool inited;
    public PlayerVM Player { get; set; }

    void TryInit()
    {
        if (inited)
            return;

        inited = true;

        // The PlayerVM is created only once and then reused for binding.
        Player = new PlayerVM();
    }


    void InitList()
    {
        alloter.ResetAllItems();

        var array = ConfigManager.Inst.config_UnionBuildTable.array;
        for (int i = 0; i < array.Length; i++)
        {
            var go = alloter.MakeNewItem();
            var vc = go.GetComponent<UnionBuildItemVC>();
            vc.SetData(array[i]);
        }
    }

    void OnEnable()
    {
        TryInit();
        InitList();
    }
}
