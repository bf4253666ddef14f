/*
 * Shows one activity's card by binding a config entry's name and icon and the record's start and
 * end times into bindable properties, then refreshing its status and countdown every frame from
 * the record. SetData must run first, because the per-frame refresh does nothing until a record is
 * stored. A click passes the same config entry and record to the shared detail view and shows it.
 */
using M4u;
using UnityEngine;

/// <summary>
/// One running activity in the activity list: its name, icon, dates, countdown and where it
/// stands; it opens the activity's detail.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityCardVC : M4uContextMonoBehaviour
{
    class_Config_RAList_hx.class_Entry_hx cfg;
    /// <summary>
    /// Stays null until SetData runs, which keeps Update from touching it.
    /// </summary>
    class_Record_ActivityDetail_hx rec;

    M4uProperty<string> activityName = new M4uProperty<string>();
    M4uProperty<Sprite> iconTexture = new M4uProperty<Sprite>();
    M4uProperty<string> startTime = new M4uProperty<string>();
    M4uProperty<string> endTime = new M4uProperty<string>();
    M4uProperty<string> countDown = new M4uProperty<string>();
    M4uProperty<ActivityStatus> status = new M4uProperty<ActivityStatus>();
    public string ActivityName { get { return activityName.Value; } set { activityName.Value = value; } }
    public Sprite IconTexture { get { return iconTexture.Value; } set { iconTexture.Value = value; } }
    public string StartTime { get { return startTime.Value; } set { startTime.Value = value; } }
    public string EndTime { get { return endTime.Value; } set { endTime.Value = value; } }
    public string CountDown { get { return countDown.Value; } set { countDown.Value = value; } }
    public ActivityStatus Status { get { return status.Value; } set { status.Value = value; } }

    public void SetData(class_Config_RAList_hx.class_Entry_hx _cfg, class_Record_ActivityDetail_hx _rec)
    {
        cfg = _cfg;
        rec = _rec;

        ActivityName = cfg.cb_name;
        IconTexture = cfg.iconSprite;
        StartTime = CommonFunctions.MakeDataTimeString(rec.start, "mm月dd日hh点");
        EndTime = CommonFunctions.MakeDataTimeString(rec.end, "mm月dd日hh点");
        // Fills status and countdown at once instead of waiting for the first frame.
        UpdateCountDown();
    }

    void Update()
    {
        UpdateCountDown();
    }

    void UpdateCountDown()
    {
        if (rec == null)
        {
            return;
        }
        Status = rec.statusEnum;
        // The record's end minus the simulated server time, so end 1000 and server time 400 pass
        // 600 to the formatter.
        CountDown = CommonFunctions.MakeCountDownString(rec.end - NetConfigManager.Inst.SimServerTime);
    }

    public void OnClick_GoDetail()
    {
        ActivityDetailVC detail = CommonObjects.Inst.activity.Component.detail;
        // The single shared detail view is overwritten with this card's data.
        detail.SetData(cfg, rec);
        CommonFunctions.Show(detail.gameObject);
    }
}
