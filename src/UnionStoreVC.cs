/*
 * Builds the union store list. Each enable outside login requests store data and, on success,
 * makes one item per store config row. Rows more than one level above the union's level are
 * skipped. Each item gets the count the response's store map holds for its id, or 0 when the id is
 * absent.
 */
using XLua;
using UnityEngine;

[Hotfix(HotfixFlag.Stateless)]
public class UnionStoreVC : MonoBehaviour
{
    public UIItemAlloter alloter;
    bool inited = false;

    void TryInit()
    {
        if(!inited)
        {
            inited = true;
        }
    }

    void OnEnable()
    {
        if(GameStateManager.Inst.curGameStateType == GameStateEnum.Login)
        {
            return;
        }
        SendRequest();
    }

    void SendRequest()
    {
        UnionHandler handler = new UnionHandler(UnionHandler.Module.storeup, null, delegate(bool success, object retBody)
        {
            if(success)
            {
                UnionHandler.RetBody_StoreUp retBody_StoreUp = (UnionHandler.RetBody_StoreUp)retBody;
                SetData(retBody_StoreUp);
            }
        });
        handler.func_Send_hx();
    }

    void SetData(UnionHandler.RetBody_StoreUp data)
    {
        alloter.ResetAllItems();

        class_Config_UnionStoreTable_hx.class_Entry_hx[] entries = ConfigManager.Inst.config_UnionStoreTable.array;
        for (int i = 0; i < entries.Length; ++i)
        {
            // Rows up to one level above the union are still listed. At union level 2, rows of
            // level 3 appear (shown with LevelEnough false) and rows of level 4 are skipped.
            if (entries[i].level > RecordManager.Inst.unionBaseData.level + 1)
            {
                continue;
            }
            GameObject go = alloter.MakeNewItem();
            UnionStoreItemVC storeItemVC = go.GetComponent<UnionStoreItemVC>();
            if(storeItemVC != null)
            {
                int count = 0;
                // A row missing from the response keeps count at 0.
                data.store.TryGetValue(entries[i].id, out count);
                storeItemVC.SetData(entries[i], count);
            }
        }
    }
}
