/*
 * Holds the party screens and resets them each time the root is enabled: the lobby is shown, the
 * other screens are hidden, then any pending party-end report is shown. CheckPartyEnd shows that
 * report once, clears the pending info so it is not shown again, and leaves the lobby visible with
 * the in-party view hidden.
 */
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class PartyRootVC : MonoBehaviour
{
    public PartyMainVC main;
    public CreatePartyVC createParty;
    public SearchPartyVC searchParty;
    public PartyGiftVC partyGift;
    public PartyHostWelcomeVC hostWelcome;
    public Party_PartyReportVC partyReport;
    public InPartyVC inParty;
    public Party_StoreVC partyStore;
    public Party_MessageVC partyMsg;
    public Party_CreateSuccessVC createSuccess;
    public Party_JoinRewardVC joinReward;

    private void OnEnable()
    {
        // 默认显示主界面
        CommonFunctions.Show(main.gameObject);

        // 隐藏其他
        CommonFunctions.Hide(createParty.gameObject);
        CommonFunctions.Hide(searchParty.gameObject);
        CommonFunctions.Hide(partyGift.gameObject);
        CommonFunctions.Hide(hostWelcome.gameObject);
        CommonFunctions.Hide(partyReport.gameObject);
        CommonFunctions.Hide(inParty.gameObject);
        CommonFunctions.Hide(partyStore.gameObject);
        CommonFunctions.Hide(partyMsg.gameObject);
        CommonFunctions.Hide(createSuccess.gameObject);

        CheckPartyEnd();
    }

    public bool CheckPartyEnd()
    {
        // Only end info with a time above 0 counts as a finished party; the return value tells
        // callers whether the report was opened.
        if(null != RecordManager.Inst.partyEndInfo && RecordManager.Inst.partyEndInfo.time > 0)
        {
            partyReport.SetData(RecordManager.Inst.partyEndInfo);
            CommonFunctions.Show(partyReport.gameObject);
            RecordManager.Inst.partyEndInfo = null;
            CommonFunctions.Show(main.gameObject);
            CommonFunctions.Hide(inParty.gameObject);

            return true;
        }

        return false;
    }
}
