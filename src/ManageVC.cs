/*
 * Runs the production screen with business, agriculture and soldier buttons plus a one-key action.
 * A click records the produce type and sends a produce request if that type has times left;
 * otherwise it offers a restore item, and the restore request uses the same recorded type. On a
 * successful reply, Del checks copper, food and soldier gains, fills the matching riser for each
 * positive gain and plays its alloter animation, with the riser rising 1.5 seconds later. OnEnable
 * refreshes the view models and subscribes Refresh to record changes, and OnDisable removes that
 * subscription.
 */
using M4u;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ManageVC : M4uContextMonoBehaviour
{
    public Button bussinessButton;
    public Button agricultureButton;
    public Button soldiersButton;

    public UIItemAlloter copperAnim;
    public UIItemAlloter foodAnim;
    public UIItemAlloter soldierAnim;


    #region Properties
    public PlayerVM Player { get; set; }

    public ProductVM Business { get; set; }
    public ProductVM Agriculture { get; set; }
    public ProductVM Soldiers { get; set; }

    /// <summary>
    /// Set by OnClick_Manage before any request; DoRestore and the fallback branch of CheckResource
    /// read it, and the one-key path leaves it unchanged.
    /// </summary>
    private ProduceType currentType;

    #endregion

    #region M4u Properties
    private M4uProperty<bool> showOneKey = new M4uProperty<bool>();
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

    private M4uProperty<string> unlockCondition = new M4uProperty<string>();
    public string UnlockCondition
    {
        get
        {
            return unlockCondition.Value;
        }
        set
        {
            unlockCondition.Value = value;
        }
    }

    private M4uProperty<bool> soldierEnable = new M4uProperty<bool>();
    public bool SoldierEnable
    {
        get
        {
            return soldierEnable.Value;
        }
        set
        {
            soldierEnable.Value = value;
        }
    }

    #endregion

    private void Awake()
    {
        Player = new PlayerVM();
        Business = new ProductVM(ProduceType.business);
        Agriculture = new ProductVM(ProduceType.agriculture);
        Soldiers = new ProductVM(ProduceType.soldiers);

        bussinessButton.onClick.AddListener(() =>
        {
            OnClick_Manage(bussinessButton);
        });
        agricultureButton.onClick.AddListener(() =>
        {
            OnClick_Manage(agricultureButton);
        });
        soldiersButton.onClick.AddListener(() =>
        {
            OnClick_Manage(soldiersButton);
        });
    }

    private void OnEnable()
    {
        Player.OnChange();
        Business.OnChange();
        Agriculture.OnChange();
        Soldiers.OnChange();
        

        // One-key and its unlock text are both tied to guanzhi level 10: the toggle compares the
        // record's level, and the text shows that level's name.
        ShowOneKey = RecordManager.rec.guanzhiLevel >= 10;

        UnlockCondition = ConfigManager.Inst.FindPlayerLevel(10).level_name;

        // Added here and removed in OnDisable, so each enabled period carries exactly one handler.
        RecordManager.Inst.onRecordChange += Refresh;

        Refresh();
    }

    private void OnDisable()
    {
        RecordManager.Inst.onRecordChange -= Refresh;
    }

    void Refresh()
    {
        // Soldiers are enabled only with times left and food not below charm, for example food 100
        // and charm 120 disables them.
        SoldierEnable = Soldiers.Times > 0 && !(Player.Food < Player.Charm);
    }

    private void Update()
    {
        Business.Update();
        Agriculture.Update();
        Soldiers.Update();
    }

    private void OnClick_Manage(Button button)
    {
        int times = 0;
        if (button == bussinessButton)
        {
            currentType = ProduceType.business;
            times = Business.Times;
        }
        else if (button == agricultureButton)
        {
            currentType = ProduceType.agriculture;
            times = Agriculture.Times;
        }
        else if (button == soldiersButton)
        {
            // For soldiers the food check runs before the times check, so a player short of food
            // sees the shortage message even with no times left.
            currentType = ProduceType.soldiers;
            times = Soldiers.Times;
            //粮草不足
            if (Player.Food < Player.Charm) {
                MessageVC.Show(string.Format("{0}不足", TextRes.Get("ResName_Food", null)));
                return ;
            }
        }

        if (times > 0)
        {
            var exc = new ExcProduceHandler(currentType, Del);
            exc.func_Send_hx();
        }
        else
        {

            // The restore dialog is capped at the record's produce cap.
            AskRestore(RecordManager.Inst.playerRecord.produceMap.up);
        }
    }

    /// <summary>
    /// Reads the restore item id from constants; with at least one owned it opens the multi-use
    /// dialog up to maxUseNumber and restores only on confirm, otherwise it reports the item by
    /// name.
    /// </summary>
    private void AskRestore(int maxUseNumber)
    {
        string itemId = ConstantConfigManager.Inst.GetValue<string>("DF_PRODUCE_AGAIN_PROPS");
        class_Config_ItemEntry_hx item = ConfigManager.Inst.FindItem(itemId);
        if (RecordManager.Inst.func_GetPropsNumber_hx(itemId) > 0)
        {
            UseItemMultipleVC.Show(itemId, maxUseNumber, (yes, useNumber) =>
            {
                if (yes)
                {
                    DoRestore(useNumber);
                }
            });
        }
        else
        {
            MessageVC.Show(string.Format("你没有{0}", item.name));
        }
    }

    void DoRestore(int useNumber)
    {
        RestoreProduceHandler hr = new RestoreProduceHandler(currentType, useNumber, (success) =>
        {

        });
        hr.func_Send_hx();
    }

    /// <summary>
    /// Uses the enum name as the key into the reply's add map and plays an animation only for a
    /// positive entry, for example add {"food": 50} gives a 50 food riser. When add is null, it
    /// falls back to extension.add, but only for the resource that matches currentType.
    /// </summary>
    void CheckResource(ExcProduceHandler.class_RetBody_hx _retBody, ResourceType _resType)
    {
        string type = _resType.ToString();
        RewardRiser riser = null;
        UIItemAlloter alloter = null;
        if (_resType == ResourceType.copper)
        {
            riser = copperRiser;
            alloter = copperAnim;
        }
        else if(_resType == ResourceType.food)
        {
            riser = foodRiser;
            alloter = foodAnim;
        }
        else if(_resType == ResourceType.soldier)
        {
            riser = soldierRiser;
            alloter = soldierAnim;
        }

        //新接口 是否存在新增属性
        if (_retBody.add != null) {
            if (_retBody.add.ContainsKey(type))
            {
                if (_retBody.add[type] > 0)
                {
                    riser.ClearItems();
                    riser.AddThing(new ThingGroup(_resType, _retBody.add[type]));
                    StartCoroutine(GetResourceAnim(riser, alloter));
                }
            }
        } else if ((currentType == ProduceType.business && _resType == ResourceType.copper)
            || (currentType == ProduceType.agriculture && _resType == ResourceType.food)
            || (currentType == ProduceType.soldiers && _resType == ResourceType.soldier))
        {
            riser.ClearItems();
            riser.AddThing(new ThingGroup(_resType,_retBody.extension.add));
            StartCoroutine(GetResourceAnim(riser, alloter));
        }
    }

    /// <summary>
    /// Only a success code triggers the three resource checks; a LuckReward above 1 also shows the
    /// miracle notice for the produce sign.
    /// </summary>
    private void Del(int statusCode, ExcProduceHandler.class_RetBody_hx retBody)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            Debug.Log("Excute produce success!");
            CheckResource(retBody, ResourceType.copper);
            CheckResource(retBody, ResourceType.food);
            CheckResource(retBody, ResourceType.soldier);

            if(retBody.LuckReward > 1)
            {
                CommonObjects.Inst.miracleNotice.Component.Show(class_Config_GodSign_hx.GodSignType.Produce);
            }

        }
        else
        {
            Debug.Log("Excute produce faield!");
        }
    }

    public RewardRiser copperRiser;
    public RewardRiser foodRiser;
    public RewardRiser soldierRiser;
    private static RestoreProduceHandler.HandlerDelegate ail;

    /// <summary>
    /// The alloter item appears at once and the riser rises after 1.5 seconds.
    /// </summary>
    IEnumerator GetResourceAnim(RewardRiser riser, UIItemAlloter anim)
    {
        anim.MakeNewItem();
        yield return new WaitForSeconds(1.5f);
        riser.Rise();
    }



    /// <summary>
    /// Reads the record directly rather than the view models and is true if any of the three types
    /// has times left.
    /// </summary>
    bool CheckTimes()
    {
        if (RecordManager.rec.produceMap.business.times > 0)
        {
            return true;
        }
        if (RecordManager.rec.produceMap.agriculture.times > 0)
        {
            return true;
        }
        if (RecordManager.rec.produceMap.soldiers.times > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// One-key goes ahead when any type has times left and sends the onekey type, with replies
    /// handled by the same Del.
    /// </summary>
    public void OnClick_OneKey()
    {
        
            if (!CheckTimes())
            {
                MessageVC.Show("次数已经用完");
                return;
            }

        var exc = new ExcProduceHandler(ProduceType.onekey, Del);
        exc.func_Send_hx();
    }
}
