/*
 * Lets the player post a marriage request for one child, either to the whole server or to one
 * typed user id, paying with gold or with the child's marry item. SetData loads the item and gold
 * cost from the child's pick-table entry; each pay button validates input and balance, records the
 * cost type in costTp and calls DoApply. DoApply reads the toggles again to choose the request
 * module and closes the window on success.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ApplyMatchVC : M4uContextMonoBehaviour
{
    public InputField idInput;
    public Toggle globalToggle;
    public Toggle specifyToggle;
    public M4u.M4uProperty<int> goldPrice = new M4u.M4uProperty<int>();

	public int GoldPrice
	{
		get { return goldPrice.Value; }
		set { goldPrice.Value = value; }
	}

    private string childId;
    private string costTp = string.Empty;
    private bool inited;
    
    public ChildVM Child { get; set; }

    public PlayerVM Player { get; set; }
    public ItemVM Item { get; set; }

    private void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Child = new ChildVM();
            Player = new PlayerVM();
            Item = new ItemVM();
        }
    }

    void Awake()
    {
        TryInit();
    }

    public void SetData(string _childId)
    {
        TryInit();
        childId = _childId;

        // An empty id stops after setting childId and leaves the bindings as they were; a missing
        // child record or config entry stops later, with Child already set.
        if (childId == string.Empty)
        {
            return;
        }

        Child.SetData(childId);

        class_Record_Child_hx child = RecordManager.Inst.func_FindChild_hx(childId);
        if (child == null)
        {
            return;
        }
        class_Config_ChildPickTable_hx.Entry childCfg = ConfigManager.Inst.config_childPickTable.FindEntryByIDC(child.IDC);
        if (childCfg == null)
        {
            return;
        }
        Item.SetData(childCfg.marry_item);
        GoldPrice = childCfg.marry_cost;
    }

    public void OnToggleChanged_Global(bool isOn)
    {
        // Global sending ignores the typed id, so the field is locked while that toggle is on.
        idInput.interactable = !isOn;
    }

    public void OnClick_Gold()
    {
        // The id check comes first, so an empty id is reported even when gold would also be short.
        if (specifyToggle.isOn && idInput.text.Trim() == string.Empty)
        {
            MessageVC.Show("请输入用户ID");
        }
        else if (Player.Gold >= GoldPrice)
        {
            costTp = "gold";
            DoApply();
        }
        else 
        {
            ConfirmWindowVC.Show("仙玉不足，是否充值", (yes) => 
            {
                if (yes)
                {
                    GameStateManager.Inst.ToState(GameStateEnum.IAP);
                }
            }, ConfirmWindowVC.Style.Yes);
        }
    }

    public void OnClick_Item()
    {
        if (specifyToggle.isOn && idInput.text.Trim() == string.Empty)
        {
            MessageVC.Show("请输入用户ID");
        }
        else if (Item.InventoryNumber >= 1)
        {
            costTp = "props";
            // At least one marry item in the inventory is required; the count is not changed here.
            DoApply();
         }
        else
        {
            MessageVC.Show("道具不足");
        }
    }

    private void DoApply()
    {
        MarryHandler.Module module;
        if (globalToggle.isOn)
        {
            module = MarryHandler.Module.server;
        }
        else
        {
            module = MarryHandler.Module.specify;
        }

        // The full uid is built even for the global module, but only the specify module sends it;
        // the other passes an empty target.
        string targetId = CommonFunctions.MakeFullUID(idInput.text);
        MarryHandler handler = new MarryHandler(module, childId, (module == MarryHandler.Module.specify) ? targetId : string.Empty, 0, string.Empty, costTp, (bool success, object obj) => 
        {
            if (success)
            {
                gameObject.SetActive(false); 
            }
        });
        handler.func_Send_hx();
    }
}
