/*
 * Lists the package items of the current shop group while the record's activity runs. Refresh
 * decides whether the view is Open and fills one Shop_PackageItemVC per mall entry of type 2.
 * Update recalculates the countdown text every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using M4u;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class Shop_PackageViewVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;

    class_Record_ActivityDetail_hx currentActivity;

    M4uProperty<string> countDown = new M4uProperty<string>();
    M4uProperty<bool> open = new M4uProperty<bool>();

    #region UI

    public string CountDown
    {
        get { return countDown.Value; }
        set { countDown.Value = value; }
    }

    public bool Open
    {
        get { return open.Value; }
        set { open.Value = value; }
    }

    #endregion

    #region UI Event
    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        // With no record loaded, the list is not touched.
        if (RecordManager.rec == null)
            return;

        alloter.ResetAllItems();

        RecordManager.Inst.activityRunLog.list.TryGetValue(RecordManager.rec.activityMap.activityId, out currentActivity);
        // A missing activity, or one whose end is before the simulated server time, closes the
        // view.
        if (currentActivity == null || currentActivity.end < NetConfigManager.Inst.SimServerTime)
        {
            Open = false;
        }
        else
        {

            string groupId = RecordManager.Inst.currentShopMallGroup;
            if (!string.IsNullOrEmpty(groupId))
            {
                // Group type 2 holds the packages; Open is true only when that group has at least
                // one entry.
                List<Config_MallList_hx.Entry> list = ConfigManager.Inst.config_MallList.FindByRA(groupId, 2);

                for (int i = 0; i < list.Count; i++)
                {
                    GameObject item = alloter.MakeNewItem();
                    Shop_PackageItemVC itemVC = item.GetComponent<Shop_PackageItemVC>();
                    itemVC.SetData(list[i]);

                }
             
                Open = list.Count > 0;
            }
            else
            {
                Open = false;
            }

            
            

            UpdateCountDown();
        }

        
    }

    void Update()
    {
        UpdateCountDown();
    }

    void UpdateCountDown()
    {
        if (currentActivity != null)
        {
            // Seconds left until the activity end, by the simulated server clock.
            long leftSecond = currentActivity.end - NetConfigManager.Inst.SimServerTime;
            CountDown = CommonFunctions.MakeCountDownString(leftSecond);
        }
    }
    #endregion
}
