/*
 * Gift picker for parties. On its first enable it creates one PartyGiftCardVC per entry in the
 * banquet list config and hands each card Callback_ChooseGift. When a card reports a choice, the
 * picker hides itself and passes the gift id to the callback stored by the last SetData call.
 */
using System;
using M4u;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class PartyGiftVC : M4uContextMonoBehaviour {
    
    public PlayerVM Player { get; set; }
    
    public UIItemAlloter alloter;
    
    private bool inited = false;
    private Action<string> callback;
    #region property
    #endregion

    #region life cycle
    /// <summary>
    /// Builds the list only once per component, so later enables reuse the cards made the first
    /// time.
    /// </summary>
    private void TryInit() {
        if (false == inited) {
            inited = true;

            Player = new PlayerVM();

            InitItemList();
        }
    }

    void OnEnable() {
        TryInit();
    }
    #endregion

    #region bus event
    #endregion

    #region function
    private void InitItemList()
    {
        alloter.ResetAllItems();

        var config = ConfigManager.Inst.config_banquetList;

        foreach (var entry in config.array)
        {
            GameObject item = alloter.MakeNewItem();

            var itemVC = item.GetComponent<PartyGiftCardVC>();
            itemVC.SetData(entry, Callback_ChooseGift);
        }
    }

    void Callback_ChooseGift(string _giftId)
    {
        CommonFunctions.Hide(gameObject);

        if(callback != null)
        {
            callback(_giftId);
        }
    }

    public void SetData(Action<string> _callback)
    {
        callback = _callback;
    }
    #endregion

}
