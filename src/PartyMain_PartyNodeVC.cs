/*
 * One party entry in the lobby. SetData keeps the party record, marks the entry big when its
 * member cap is 50 and shows the host name. Clicking it searches for the party by the record's uid
 * and, on success, hides the lobby and opens the in-party view with the party data returned by the
 * search.
 */
using System.ComponentModel;
using M4u;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class PartyMain_PartyNodeVC : M4uContextMonoBehaviour {
    
    private M4uProperty<bool> isBig = new M4uProperty<bool>();
    
    private M4uProperty<string> roleName = new M4uProperty<string>();

    private class_Record_PartyInst_hx rec;
    #region property
    public bool IsBig
    {
        get { return isBig.Value; }
        set { isBig.Value = value; }
    }
    public string RoleName
    {
        get { return roleName.Value; }
        set { roleName.Value = value; }
    }
    #endregion

    #region life cycle
    public void SetData(class_Record_PartyInst_hx _rec)
    {
        rec = _rec;
        IsBig = _rec.up == 50;
        RoleName = _rec.name;
    }

    public void OnClick()
    {
        var extension = new PartyHandler.PostBody.Extension();
        // The search uses the stored record's uid, so SetData must have run before a click.
        extension.user_id = rec.uid;

        PartyHandler handler = new PartyHandler(PartyHandler.Module.search, extension, (success, obj) =>
        {
            if(success)
            {
                var party = (class_Record_PartyInst_hx)obj;
                IntoParty(party);
            }
        });
        handler.func_Send_hx();
    }

    private void IntoParty(class_Record_PartyInst_hx _data)
    {
        CommonFunctions.Hide(CommonObjects.Inst.partyRoot.Component.main.gameObject);
        CommonObjects.Inst.partyRoot.Component.inParty.SetData(_data);
        CommonFunctions.Show(CommonObjects.Inst.partyRoot.Component.inParty.gameObject);
    }
    #endregion
    #region bus event
    #endregion

}
