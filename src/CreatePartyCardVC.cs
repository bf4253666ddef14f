/*
 * Drives the party-creation card. SetData picks the name, public-toggle state, headcount, gold
 * price and required items for a party size, and fills the item grid. OnEnable reapplies
 * initPartySize each time the card is shown. OnClick_Create checks gold first, then the items
 * recorded by SetItemList, and only then sends a create request through PartyHandler. A successful
 * request swaps the party screens to the in-party view; UI test mode skips the checks and the
 * request.
 */
using M4u;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using XLua;

///创建宴会VM
[Hotfix]
public class CreatePartyCardVC : M4uContextMonoBehaviour {
    public Toggle publicToggle;
    public UIItemAlloter alloter;
    /// <summary>
    /// Count required of each listed item, shown on every item cell and checked by CheckItems.
    /// </summary>
    const int itemNumber = 5; //-goods number

    private M4uProperty<EPartySize> partySize = new M4uProperty<EPartySize> ();
    private M4uProperty<string> partyName = new M4uProperty<string> ();
    private M4uProperty<int> goldPrice = new M4uProperty<int> ();
    private M4uProperty<bool> showPublicToggle = new M4uProperty<bool> ();
    private M4uProperty<int> partySizeNumber = new M4uProperty<int> (); //- 宴会规模人数

    public EPartySize PartySize {
        get { return partySize.Value; }
        set { partySize.Value = value; }
    }

    public string PartyName {
        get { return partyName.Value; }
        set { partyName.Value = value; }
    }

    public int GoldPrice {
        get { return goldPrice.Value; }
        set { goldPrice.Value = value; }
    }
    public bool ShowPublicToggle {
        get { return showPublicToggle.Value; }
        set { showPublicToggle.Value = value; }
    }
    public int PartySizeNumber {
        get { return partySizeNumber.Value; }
        set { partySizeNumber.Value = value; }
    }

    /// <summary>
    /// Size applied on every enable, so the card resets to it whenever it is shown again.
    /// </summary>
    public EPartySize initPartySize = EPartySize.Family;
    void OnEnable () {
        SetData (initPartySize);
    }

    public void SetData (EPartySize _partySize) {
        // With no loaded player record the setup is skipped, and the previous name, price and item
        // list stay in place.
        if (RecordManager.rec == null) {
            return;
        }
        // Only Family and Goverment set a name and toggle state below: Family shows the public
        // toggle, Goverment hides it but still turns it on, and any other size keeps the earlier
        // name and toggle.
        PartySize = _partySize;

        //-宴会名称
        if (_partySize == EPartySize.Family) {
            PartyName = TextRes.Get ("Party_PartyName_Family", "家宴");
            ShowPublicToggle = true;
            publicToggle.isOn = true;
        } else if (_partySize == EPartySize.Goverment) {
            PartyName = TextRes.Get ("Party_PartyName_Goverment", "官宴");
            ShowPublicToggle = false;
            publicToggle.isOn = true;
        }

        //-设置参加人数
        PartySizeNumber = (int) PartySize;

        //-设置钱
        GoldPrice = ConstantConfigManager.Inst.GetValue<List<int>> ("DF_PARTY_CREATE_GOLD") [_partySize == EPartySize.Family ? 0 : 1];

        //-设置需要的道具
        List<string> itemList = ConstantConfigManager.Inst.GetValue<List<List<string>>> ("DF_PARTY_CREATE_PROPS") [(_partySize == EPartySize.Family ? 0 : 1)];
        // Both config lookups above are indexed by size: Family reads entry 0 and every other size
        // reads entry 1, so Goverment takes the second price and the second item list.
        SetItemList (itemList);
    }

    void SetItemList (List<string> _itemList) {
        // A null list returns before the reset, leaving the old cells and needItemList as they
        // were.
        if (_itemList == null)
            return;
        alloter.ResetAllItems ();
        needItemList.Clear ();
        for (int i = 0; i < _itemList.Count; i++) {
            needItemList.Add (new ThingGroup (_itemList[i], itemNumber));

            GameObject item = alloter.MakeNewItem ();
            ItemVC itemVC = item.GetComponent<ItemVC> ();
            if (itemVC != null) {
                itemVC.SetData (_itemList[i], itemNumber);
            }
        }
    }

    /// <summary>
    /// Items required by the current size, filled by SetItemList and read by CheckItems; it stays
    /// empty until SetData has run with a loaded record.
    /// </summary>
    List<ThingGroup> needItemList = new List<ThingGroup> ();
    public void OnClick_Create(){
        if(GameManager.Inst.UITest){
            DoCreate();
            return;
        }
        //-如果大熊币不足，跳转充值
        if(RecordManager.rec.gold< GoldPrice){
            // Short on gold: the dialog offers the recharge state, and no create request is sent
            // either way.
            ConfirmWindowVC.Show(string.Format("{0}不足，是否前往充值", CommonFunctions.GetResName(ResourceType.gold)), (bool yes)=>{
                if(yes){
                    GameStateManager.Inst.ToState(GameStateEnum.IAP);
                }
            }, ConfirmWindowVC.Style.Yes);
        }else if(!CheckItems()){
            MessageVC.Show("材料不足");
        }else{
            DoCreate();
        }
    }

    //-检查需要的道具
    bool CheckItems(){
        // Stops at the first item whose owned count is below the need, so owning 3 of a required 5
        // fails; an empty list passes.
        bool enough = true;
        for(int i=0; i<needItemList.Count; i++){
            if(RecordManager.Inst.func_GetPropsNumber_hx(needItemList[i].id)<needItemList[i].number){
                enough = false;
                break;
            }
        }
        return enough;
    }

    void DoCreate(){
        if(GameManager.Inst.UITest){
            GoIntoParty();
            return;
        }
        PartyHandler.PostBody.Extension extension = new PartyHandler.PostBody.Extension();
        extension.up = (int)PartySize;
        extension.show = publicToggle.isOn?1:0;

        PartyHandler handler = new PartyHandler(PartyHandler.Module.create, extension, (success, retBody)=>{
            // Only success moves on, opening the in-party view and then the success panel; a
            // failed request leaves the card open.
            if(success){
                GoIntoParty();
                ShowSuccess();
            }
        });
        handler.func_Send_hx();
    }

    //-进入到宴会界面
    void GoIntoParty(){
        CommonFunctions.Hide(CommonObjects.Inst.partyRoot.Component.createParty.gameObject);
        CommonFunctions.Hide(CommonObjects.Inst.partyRoot.Component.main.gameObject);
        CommonFunctions.Show(CommonObjects.Inst.partyRoot.Component.inParty.gameObject);
        CommonObjects.Inst.partyRoot.Component.inParty.SetData(RecordManager.Inst.myOwnParty);
    }
    //-显示创建宴会成功
    void ShowSuccess(){
        CommonFunctions.Show(CommonObjects.Inst.partyRoot.Component.createSuccess.gameObject);
        CommonObjects.Inst.partyRoot.Component.createSuccess.SetData(RecordManager.Inst.myOwnParty);
    }
}
