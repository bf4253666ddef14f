/*
 * Serializable event instance with ids, timing, an open flag and boss hp. GetEventTemplateConfig
 * looks up the template entry by event_template_id.
 */
using System;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_XgsrEvent_hx
{
    public string event_id;
    public string event_template_id;
    public class_Record_XgsrEventTime_hx xgsrEventTime;
    public bool is_open;
    public long boss_hp;

    public class_Config_XGSR_Main_hx.class_Entry_hx GetEventTemplateConfig()
    {
        // The result of Find is returned as is; this method adds no null check.
        class_Config_XGSR_Main_hx.class_Entry_hx entry = ConfigManager.Inst.config_xgsr_main.Find(event_template_id);
        return entry;
    }
};
