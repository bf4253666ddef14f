/*
 * One entry button per XGSR event record, built by ActivityBarVC from the server's event list.
 * SetData keeps the record and uses its template id to load the icon through XGSRHelper and the
 * name from config. A click sends an enter request keyed by the event id. On success, the helper
 * switches to that event and builds its UI, the returned rank goes to the battle view, and the
 * game moves to the XGSR state.
 */
using M4u;
using UnityEngine;
using UnityEngine.UI;

public class XGSREventEntryButtonVC : M4uContextMonoBehaviour
{
    private class_Record_XgsrEvent_hx eventRec;
    private class_Config_XGSR_Main_hx.class_Entry_hx eventCfg;

    private M4u.M4uProperty<Sprite> entryIcon = new M4uProperty<Sprite>();
    public Sprite EntryIcon { get => entryIcon.Value; set => entryIcon.Value = value; }

    private M4u.M4uProperty<string> eventName = new M4uProperty<string>();
    public string EventName { get => eventName.Value; set => eventName.Value = value; }

    public void SetData(class_Record_XgsrEvent_hx _rec)
    {
        eventRec = _rec;
        EntryIcon = MonoSingleton<XGSRHelper>.instance.LoadEventAsset<Sprite>(XGSRHelper.entry_icon_sprite, XGSRHelper.EEventAssetType.Weapon, eventRec.event_template_id);
        eventCfg = ConfigManager.Inst.config_xgsr_main.Find(eventRec.event_template_id);
        // When no config row matches the template id, EventName keeps its previous value.
        if(eventCfg != null)
        {
            EventName = eventCfg.name;
        }
    }

    public void OnClick()
    {
        EnterEvent();
    }

    private void EnterEvent()
    {
        XGSRHandler.PostBody.Extension eventEx = new XGSRHandler.PostBody.Extension();
        // The request uses the record's event_id, while the icon and config lookups use
        // event_template_id.
        eventEx.key = eventRec.event_id;
        XGSRHandler handler = new XGSRHandler(XGSRHandler.Module.enter, eventEx, (success, retObj) => {
            if (success)
            {
                XGSRHandler.RetBody_Enter enterData = (XGSRHandler.RetBody_Enter)retObj;
                JumpGameState(enterData);
            }
        } );
        handler.func_Send_hx();
    }


    private void JumpGameState(XGSRHandler.RetBody_Enter _data)
    {
        // 如果更换了事件ui对象
        MonoSingleton<XGSRHelper>.instance.ChangeCurrentEventAndCreateUI(eventRec.event_id);
        // This relies on the previous call having set currentXgsrUIRoot for this event, so the two
        // calls must stay in this order, before the state change.
        MonoSingleton<XGSRHelper>.instance.currentXgsrUIRoot.battle.SetRankData(_data.rank);
        GameStateManager.Inst.ToState(GameStateEnum.XGSR);
    }
}
