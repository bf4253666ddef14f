/*
 * Lists one Shop_SingleItemVC for each mall entry of type 1 in the current shop group. Each open
 * clears the list and builds it again.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using M4u;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class Shop_SingleViewVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;

    #region UI Event
    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        alloter.ResetAllItems();

        string groupId = RecordManager.Inst.currentShopMallGroup;
        // With no group set, the list stays empty after the reset.
        if (!string.IsNullOrEmpty(groupId))
        {
            List<Config_MallList_hx.Entry> list = ConfigManager.Inst.config_MallList.FindByRA(groupId, 1);
            
            for (int i = 0; i < list.Count; i++)
            {
                GameObject item = alloter.MakeNewItem();
                Shop_SingleItemVC itemVC = item.GetComponent<Shop_SingleItemVC>();
                itemVC.SetData(list[i]);
            }
        }
    }
    #endregion
}
