/*
 * Shows one subscription product chosen by style: whether the player owns it, plus the first gold,
 * daily gold and price from the IAP table entry of the matching type. Refresh runs on enable and
 * again after a successful purchase; OnClick_Buy maps the style to an IAP type and starts a
 * purchase with that entry's id.
 */
using M4u;
using System;
using UnityEngine;
using UnityEngine.UI;
[XLua.Hotfix]
public class SubscribeVC : M4uContextMonoBehaviour
{
    #region 数据绑定属性

    private M4uProperty<bool> alreadyHave = new M4uProperty<bool>();

    private M4uProperty<int> firstGold = new M4uProperty<int>();

    private M4uProperty<int> dailyGold = new M4uProperty<int>();

    private M4uProperty<int> price = new M4uProperty<int>();

    /// <summary>
    /// 需要绑定的属性：是否已经订阅
    /// </summary>
    public bool AlreadyHave
    {
        get
        {
            return this.alreadyHave.Value;
        }
        set
        {
            this.alreadyHave.Value = value;
        }
    }

    public int FirstGold
    {
        get
        {
            return firstGold.Value;
        }
        set
        {
            firstGold.Value = value;
        }
    }

    public int DailyGold
    {
        get
        {
            return dailyGold.Value;
        }
        set
        {
            dailyGold.Value = value;
        }
    }

    public int Price
    {
        get
        {
            return price.Value;
        }
        set
        {
            price.Value = value;
        }
    }

    public enum Style
    {
        MonthCard = 0,
        YearCard,
        MiShu
    }

    // 订阅类型
    public Style style;

    /// <summary>
    /// Set only for month and year cards.
    /// </summary>
    private class_Record_ChargeMap_hx.class_SubscribeMap_hx rec;

    private class_Config_IAPTable_hx.Entry cfg;    

    #endregion 数据绑定属性

    #region MonoBehaviour 相关

    private void OnEnable()
    {
        this.Refresh();
    }

    #endregion MonoBehaviour 相关

    #region 数据响应

    public void Refresh()
    {
        // Without a record, bound values keep their earlier contents.
        if (RecordManager.rec == null)
        {
            return;
        }
        if (this.style == Style.MonthCard)
        {
            this.rec = RecordManager.rec.chargeMap.ProductMonth;
            this.cfg = ConfigManager.Inst.config_IAPTable.FindByType(class_Config_IAPTable_hx.Type.MonthCard);
            // Owned when the record's time is non-zero.
            this.AlreadyHave = this.rec.time != 0;
        }
        else if(this.style == Style.YearCard)
        {
            this.rec = RecordManager.rec.chargeMap.ProductYear;
            this.cfg = ConfigManager.Inst.config_IAPTable.FindByType(class_Config_IAPTable_hx.Type.YearCard);
            this.AlreadyHave = this.rec.time != 0;
        }
        else if (this.style == Style.MiShu)
        {
            Debug.Log("MIshu"+4);
            this.cfg = ConfigManager.Inst.config_IAPTable.FindByType(class_Config_IAPTable_hx.Type.MiShu);
            // Ownership here comes from a single charge-map value being non-zero, not from rec.
            this.AlreadyHave = RecordManager.rec.chargeMap.ProductMiShu != 0;
        }
        else
        {
            // For any other style, the values are left unchanged.
            return;
        }

        // first maps to FirstGold, normal to DailyGold and pay to Price.
        this.FirstGold = this.cfg.first;
        this.DailyGold = this.cfg.normal;
        this.Price = this.cfg.pay;
    }

    /// <summary>
    /// 点击按钮进行购买
    /// </summary>
    public void OnClick_Buy()
    {
        // Starts as MonthCard, so any style outside the three handled below buys the month card.
        class_Config_IAPTable_hx.Type type = class_Config_IAPTable_hx.Type.MonthCard;
        if(this.style == Style.MonthCard)
        {
            type = class_Config_IAPTable_hx.Type.MonthCard;
        }
        else if(this.style == Style.YearCard)
        {
            type = class_Config_IAPTable_hx.Type.YearCard;
        }
        else if(this.style == Style.MiShu)
        {
            type = class_Config_IAPTable_hx.Type.MiShu;
        }
        class_Config_IAPTable_hx.Entry iapCfg = ConfigManager.Inst.config_IAPTable.FindByType(type);
        // If the table has no entry of that type, the click does nothing.
        if (iapCfg != null)
        {
            this.DoBuy(iapCfg.id);
        }
    }

    private void DoBuy(string _id)
    {
        // Refresh runs only on success, so the owned flag and values update after a completed
        // purchase.
        IAPManager.Inst.func_BuyProduct_hx(_id, (bool success) => 
        {
            if(success)
            {
                this.Refresh();
            }
        });
    }
    #endregion 数据响应

    #region 模拟数据

    private void SimRecordChange()
    {
        switch (this.style)
        {
            case Style.MonthCard:

                break;
            case Style.YearCard:
                break;
            default:
                break;
        }
    }

    #endregion 模拟数据
}
