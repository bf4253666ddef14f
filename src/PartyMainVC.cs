/*
 * Party lobby screen showing the party count against the configured limit, whether the player's
 * own party is open, and one node per party in RecordManager's party list. While enabled it
 * re-runs Refresh on every record change, subscribing in OnEnable and unsubscribing in OnDisable.
 * Its button handlers open the store, message, search, create and in-party views held by the party
 * root.
 */
using System.ComponentModel;
using M4u;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class PartyMainVC : M4uContextMonoBehaviour {
    
    private M4uProperty<int> maxTimes = new M4uProperty<int>();
    
    private M4uProperty<int> times = new M4uProperty<int>();
    
    private M4uProperty<bool> showMyParty = new M4uProperty<bool>();
    
    private M4uProperty<bool> isInParty = new M4uProperty<bool>();

    private PartyMain_PartyNodeVC[] nodes;
    #region property
    public int MaxTimes
    {
        get { return maxTimes.Value; }
        set { maxTimes.Value = value; }
    }
    public int Times
    {
        get { return times.Value; }
        set { times.Value = value; }
    }
    public bool ShowMyParty
    {
        get { return showMyParty.Value; }
        set { showMyParty.Value = value; }
    }
    public bool IsInParty
    {
        get { return isInParty.Value; }
        set { isInParty.Value = value; }
    }
    #endregion

    #region life cycle
    private void OnEnable()
    {
        // With no game state set yet, the screen neither refreshes nor subscribes; OnDisable still
        // removes Refresh, and removing a handler that was never added does nothing.
        if(default(GameStateEnum) == GameStateManager.Inst.curGameStateType)
        {
            return;
        }

        Refresh();

        // Subscribed after the first Refresh; each enable adds one handler and each disable
        // removes one, so they stay paired.
        RecordManager.Inst.onRecordChange += Refresh;
    }

    private void OnDisable()
    {
        RecordManager.Inst.onRecordChange -= Refresh;
    }
    #endregion

    #region bus event
    #endregion

    #region function
    public void Refresh()
    {
        if(null == RecordManager.rec)
        {
            return;
        }

        MaxTimes = ConstantConfigManager.Inst.GetValue<int>("DF_PARTY_TIMES");
        Times = RecordManager.rec.PartyMap.times;

        // ShowMyParty is true only when an open party exists and its time is above 0.
        if(null != RecordManager.rec.PartyMap.open)
        {
            ShowMyParty = RecordManager.rec.PartyMap.open.time > 0;
        }
        else
        {
            ShowMyParty = false;
        }

        IsInParty = false;

        MakePartyList();
    }

    private void MakePartyList()
    {
        // Nodes are gathered from the children once and then cached; an empty result is searched
        // for again on the next refresh.
        if (null == nodes || 0 == nodes.Length)
        {
            nodes = GetComponentsInChildren<PartyMain_PartyNodeVC>();
        }
        
        for (int i = 0; i < nodes.Length; i++)
        {
            // A null node ends the loop, so the nodes after it are left as they were.
            if(null == nodes[i])
            {
                break;
            }

            // When the party list is missing, node visibility is left unchanged; otherwise, with 5
            // nodes and 3 parties, nodes 0 to 2 are shown and filled and nodes 3 and 4 are hidden.
            if(null != RecordManager.Inst.partyList)
            {
                var isShow = i < RecordManager.Inst.partyList.Count;
                CommonFunctions.SetActive(nodes[i].gameObject, isShow);

                if (isShow)
                {
                    nodes[i].SetData(RecordManager.Inst.partyList[i]);
                }
            }
        }
    }

    public void OnClick_Store()
    {
        CommonFunctions.Show(CommonObjects.Inst.partyRoot.Component.partyStore.gameObject);
    }

    public void OnClick_Msg()
    {
        CommonFunctions.Show(CommonObjects.Inst.partyRoot.Component.partyMsg.gameObject);
    }

    public void OnClick_IDJoin()
    {
        CommonObjects.Inst.partyRoot.Component.searchParty.ResetContent();
        CommonFunctions.Show(CommonObjects.Inst.partyRoot.Component.searchParty.gameObject);
    }

    public void OnClick_CreateParty()
    {
        CommonFunctions.Show(CommonObjects.Inst.partyRoot.Component.createParty.gameObject);
    }

    /// <summary>
    /// Hides the lobby and opens the in-party view with the player's own party from RecordManager.
    /// </summary>
    public void OnClick_IntoParty()
    {
        CommonFunctions.Hide(gameObject);

        CommonObjects.Inst.partyRoot.Component.inParty.SetData(RecordManager.Inst.myOwnParty);

        CommonFunctions.Show(CommonObjects.Inst.partyRoot.Component.inParty.gameObject);
    }
    #endregion

}
