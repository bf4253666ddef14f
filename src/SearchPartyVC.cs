/*
 * Search panel for joining a party by player id. OnClick_Search trims the entered id, rejects an
 * empty one and sends a search request; a successful reply is kept and shown in the content area,
 * and a failed one clears it. OnClick_Go checks the kept result for room and expiry, then hides
 * the search panel and the lobby and opens the in-party view with it. In UI test mode both steps
 * skip the request and the checks.
 */
using System;
using System.ComponentModel;
using M4u;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class SearchPartyVC : M4uContextMonoBehaviour {
    
    private M4uProperty<string> hostName = new M4uProperty<string>();
    
    private M4uProperty<int> partySize = new M4uProperty<int>();
    
    private M4uProperty<int> memberNow = new M4uProperty<int>();
    
    public InputField uidInput;
    
    public GameObject content;

    private class_Record_PartyInst_hx searchResult;
    #region property
    public string HostName
    {
        get { return hostName.Value; }
        set { hostName.Value = value; }
    }
    public int PartySize
    {
        get { return partySize.Value; }
        set { partySize.Value = value; }
    }
    public int MemberNow
    {
        get { return memberNow.Value; }
        set { memberNow.Value = value; }
    }
    #endregion

    #region life cycle
    void OnEnable()
    {
        ResetContent();
    }
    #endregion

    #region bus event
    #endregion

    #region function
    /// <summary>
    /// Hides the result, drops the kept search result and empties the input; it runs on every
    /// enable and is also called by the lobby before it shows this panel.
    /// </summary>
    public void ResetContent()
    {
        CommonFunctions.SetActive(content, false);
        searchResult = null;
        uidInput.text = string.Empty;
    }

    public void OnClick_Search()
    {
        var uuid = uidInput.text.Trim();
        if(string.IsNullOrEmpty(uuid))
        {
            MessageVC.Show("玩家ID不能为空");
            return;
        }

        DoSearch(uuid);
    }

    private void DoSearch(string _uid)
    {
        // UI test mode just shows the content area without a request, leaving the bound fields
        // unchanged.
        if(GameManager.Inst.UITest)
        {
            CommonFunctions.SetActive(content, true);
            return;
        }

        var extension = new PartyHandler.PostBody.Extension();
        extension.user_id = _uid;

        PartyHandler handler = new PartyHandler(PartyHandler.Module.search, extension, (arg1, arg2) =>
        {
            if(arg1)
            {
                searchResult = (class_Record_PartyInst_hx)arg2;
                SetContent(searchResult);
                CommonFunctions.SetActive(content, true);
            }
            else
            {
                searchResult = null;
                CommonFunctions.SetActive(content, false);
            }
        });
        handler.func_Send_hx();
    }

    private void SetContent(class_Record_PartyInst_hx rec)
    {
        HostName = rec.name;
        PartySize = rec.up;
        MemberNow = rec.joins;
    }

    public void OnClick_Go()
    {
        // In UI test mode, Go leads straight to the gift picker instead of the in-party view.
        if(GameManager.Inst.UITest)
        {
            CommonFunctions.Hide(gameObject);
            CommonFunctions.Show(CommonObjects.Inst.partyRoot.Component.partyGift.gameObject);
            return;
        }

        if (null == searchResult)
        {
            return;
        }

        // A party is full once joins reach up, for example 10 of 10.
        if (searchResult.joins >= searchResult.up)
        {
            Debug.Log("人数已满, 无法加入");
            return;
        }

        // The party counts as over once simulated server time passes the party's time plus
        // partyDuration; for example, time 1000 with a duration of 3600 ends after 4600.
        if (NetConfigManager.Inst.SimServerTime > searchResult.time + ConstantConfigManager.Inst.partyDuration)
        {
            Debug.Log("已经结束");
            return;
        }

        CommonFunctions.Hide(gameObject);
        CommonFunctions.Hide(CommonObjects.Inst.partyRoot.Component.main.gameObject);
        CommonFunctions.Show(CommonObjects.Inst.partyRoot.Component.inParty.gameObject);
        // Here SetData runs after the in-party view is shown, while the lobby's paths set the data
        // first.
        CommonObjects.Inst.partyRoot.Component.inParty.SetData(searchResult);
    }
    #endregion

}
