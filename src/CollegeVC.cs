/*
 * Runs the college screen. It reads the player's college record, lays out one seat view per seat
 * entry, tracks how many seats exist and how many are vacant, and offers buying a seat or claiming
 * all finished seats at once. It listens to record changes from Awake until it is destroyed and
 * rebuilds on every enable, except while the game is loading. Seat views reach it through
 * CommonObjects to open the hero picker and to register vacant seats, and the one-key claim sends
 * each returned reward to the seat whose record holds that hero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using M4u;
using XLua;

/// <summary>
/// 大学
/// </summary>
[Hotfix]
public class CollegeVC : M4uContextMonoBehaviour
{
    /// <summary>
    /// Cached by OnChange; OnClick_AddSeat reads seatSn from it, so OnChange must first have run
    /// with a record present.
    /// </summary>
    class_Record_CollegeMap_hx collegeRec; //服务器下发
    UIItemAlloter seatAlloter;//席位物体控制器
    public CollegeHeroListVC heroList;

    /// <summary>
    /// Filled by vacant CollegeSeatVC instances when they receive data, and emptied in OnDisable.
    /// </summary>
    public List<CollegeSeatVC> collegeSeat = new List<CollegeSeatVC>();

    public M4uProperty<int> emptySeatNumber = new M4uProperty<int>();

    public int EmptySeatNumber
    {
        get
        {
            return emptySeatNumber.Value;
        }
        set
        {
            emptySeatNumber.Value = value;
        }
    }

    /// <summary>
    /// 最大席位数
    /// </summary>
    public M4uProperty<int> totalSeatNumber = new M4uProperty<int>();

    /// <summary>
    /// 最大席位数
    /// </summary>
    public int TotalSeatNumber
    {
        get
        {
            return totalSeatNumber.Value;
        }
        set
        {
            totalSeatNumber.Value = value;
        }
    }

    M4uProperty<bool> showOneKey = new M4uProperty<bool>();

    public bool ShowOneKey
    {
        get
        {
            return showOneKey.Value;
        }
        set
        {
            showOneKey.Value = value;
        }
    }

    void Awake()
    {
        // Subscribing in Awake and removing in OnDestroy keeps the handler attached while the
        // screen is disabled too, so the counts stay current between openings.
        RecordManager.Inst.onRecordChange += OnChange;
        seatAlloter = this.GetComponent<UIItemAlloter>();
    }

    void OnDestroy()
    {
        RecordManager.Inst.onRecordChange -= OnChange;
    }

    void OnEnable()
    {
        if (GameStateManager.Inst.curGameStateType == GameStateEnum.Loading)//加载界面不要刷新
        {
            return;
        }
        // OnChange and RefreshSeat both set EmptySeatNumber from the same vacant count;
        // RefreshSeat also rebuilds the seat views, and the picker is hidden after that.
        OnChange();  
        RefreshSeat();
        heroList.gameObject.SetActive(false);

        //显示一键升级按钮
        UpdateOneKeyButton();
    }

    //更新按钮按键状态
    void UpdateOneKeyButton()
    {
        // The one-key button shows once the seat count is 5 or more.
        ShowOneKey = RecordManager.rec.collegeMap.seatSn >= 5;
    }

    public void OnChange()
    {
        // Without a player record nothing is cached or counted.
        if (RecordManager.Inst.playerRecord == null)
        {//玩家记录未下发
            return;
        }
        collegeRec = RecordManager.Inst.playerRecord.collegeMap;
        TotalSeatNumber = collegeRec.seatSn;
        //刷新空位置
        RefreshEmptySeat();
    }

    void RefreshEmptySeat()
    {
        class_Record_CollegeMap_hx jlrRec = RecordManager.Inst.playerRecord.collegeMap;
        int emptyCount = 0;
        for (int i = 0; i < jlrRec.seatMap.Count; i++)
        {
            if (jlrRec.seatMap[i].seatStatus == class_Record_CollegeSeat_hx.CollegeSeatStatus.Vacant)
            {
                emptyCount += 1;
            }
        }
        EmptySeatNumber = emptyCount;
    }

    //刷新席位
    public void RefreshSeat()
    {
        class_Record_CollegeMap_hx jlrRec = RecordManager.Inst.playerRecord.collegeMap;
        // Every item is reset and reassigned, and each seat gets its list index i as its seat id,
        // so the seat views follow seatMap order.
        seatAlloter.ResetAllItems();
        int emptySeatNumber = 0;
        for (int i = 0; i < jlrRec.seatMap.Count; i++)
        {
            if (jlrRec.seatMap[i].seatStatus == class_Record_CollegeSeat_hx.CollegeSeatStatus.Vacant)
            {
                emptySeatNumber++;
            }
            GameObject availableItem = seatAlloter.FindAvailableItem();
            CollegeSeatVC seatView = availableItem.GetComponent<CollegeSeatVC>();
            if (seatView != null)
            {
                seatView.func_SetData_hx(i);
            }
            availableItem.SetActive(true);
        }
        EmptySeatNumber = emptySeatNumber;      
    }

    private void OnDisable()
    {
        collegeSeat.Clear();
    }
   
    //增加席位
    public void OnClick_AddSeat()
    {
        // A seat can only be bought below the configured maximum. The cost is looked up by the
        // current seat count, and the request goes out only after the player confirms the gold
        // spend.
        if (collegeRec.seatSn < ConfigManager.Inst.config_CollegeSeatTable.maxSeatNumber)
        {
            int costNumber = ConfigManager.Inst.config_CollegeSeatTable.FindCostByCurrentSeatNumber(collegeRec.seatSn);

            UseItemSingleVC.Show(ResourceType.gold, costNumber, "增加席位", delegate (bool yes, int useNumber)
            {
                if (yes)
                {//花费金银币                  
                    // The add request needs no seat or hero, so it passes 0 and an empty id.
                    CollegeHandler handler = new CollegeHandler(CollegeHandler.Module.add, 0, string.Empty, delegate (bool success, CollegeHandler.class_RetBody_hx ret)
                    {
                        if (success)
                        {
                            MessageVC.Show("增加成功！");
                            //增加成功以后，可能会解锁一键升级功能
                            UpdateOneKeyButton();

                            //刷新,重置所有席位控件
                            RefreshSeat();
                        }

                    });
                    handler.func_Send_hx();
                }
            });
        }
    }

    //一键升级
    public void OnClick_OneKey()
    {
        bool hasSeatCompleted = false;
        // Only active seat items are scanned, and the request is sent only if at least one of them
        // shows Completed, so pressing the button with nothing finished does nothing.
        var availList = seatAlloter.GetAvailableItems();
        for (int i = 0; i < availList.Count; i++)
        {
            var seat = availList[i].GetComponent<CollegeSeatVC>();
            if (seat.Status == class_Record_CollegeSeat_hx.CollegeSeatStatus.Completed)
            {
                hasSeatCompleted = true;
                break;
            }
        }
        
        if (hasSeatCompleted)
        {
            //发起一键请求
            DoOneKey();
        }

    }

    /// <summary>
    /// Returns the first active seat whose record id equals the hero id, or null when none matches.
    /// </summary>
    CollegeSeatVC FindSeatForHero(string _heroId)
    {
        CollegeSeatVC ret = null;
        var availList = seatAlloter.GetAvailableItems();
        for (int i = 0; i < availList.Count; i++)
        {
            var seat = availList[i].GetComponent<CollegeSeatVC>();
            if(seat.seatRec.id == _heroId)
            {
                ret = seat;
                break;
            }           
        }
        return ret;
    }

    //执行一键
    void DoOneKey()
    {
        CollegeHandler handler = new CollegeHandler(CollegeHandler.Module.onekey, 0, string.Empty, delegate (bool success, CollegeHandler.class_RetBody_hx ret)
        {
            if (success)
            {
                if (ret.LuckReward != null && ret.LuckReward.Count > 0)
                {
                    CommonObjects.Inst.miracleNotice.Component.Show(class_Config_GodSign_hx.GodSignType.College);
                }
                //每个席位都刷新
                foreach (var pair in ret.reward)
                {
                    var seatView =FindSeatForHero(pair.Key);
                    if(seatView != null)
                    {
                        seatView.ShowReward(pair.Value);
                        seatView.func_Refresh_hx();
                    }
                }
            }
        });
        handler.func_Send_hx();
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
