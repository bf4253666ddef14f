/*
 * A card for the current cross-server event (GVG). It shows the claimed flag, the formatted start
 * and end times, and a countdown to the end that is recomputed every frame against the simulated
 * server time. SetData must run before the first Update, because UpdateCountDown reads gvg. A
 * click switches the game state to Yamen, puts the yamen component into cross-server mode and then
 * sends the enter request, whose success branch is empty.
 */
using M4u;
using UnityEngine;

public class YamenActivityCardVC : M4uContextMonoBehaviour
{
    public class_Config_RAList_hx.class_Entry_hx cfg;
    private class_Record_ActivityDetail_hx rec;
    private M4uProperty<string> activityName = new M4uProperty<string>();
    public string ActivityName
    {
        get
        {
            return activityName.Value;
        }
        set
        {
            activityName.Value = value;
        }
    }
    private M4uProperty<Sprite> iconTexture = new M4uProperty<Sprite>();
    public Sprite IconTexture
    {
        get
        {
            return iconTexture.Value;
        }
        set
        {
            iconTexture.Value = value;
        }
    }
    private M4uProperty<string> startTime = new M4uProperty<string>();
    public string StartTime
    {
        get
        {
            return startTime.Value;
        }
        set
        {
            startTime.Value = value;
        }
    }
    private M4uProperty<string> endTime = new M4uProperty<string>();
    public string EndTime
    {
        get
        {
            return endTime.Value;
        }
        set
        {
            endTime.Value = value;
        }
    }
    private M4uProperty<string> countDown = new M4uProperty<string>();
    public string CountDown
    {
        get
        {
            return countDown.Value;
        }
        set
        {
            countDown.Value = value;
        }
    }
    private M4uProperty<int> status = new M4uProperty<int>();
    public int Status
    {
        get
        {
            return this.status.Value;
        }
        set
        {
            this.status.Value = value;
        }
    }
    private M4uProperty<bool> get = new M4uProperty<bool>(); //是否已领取
    public bool Get
    {
        get
        {
            return get.Value;
        }
        set
        {
            get.Value = value;
        }
    }
    /// <summary>
    /// True while the event's end was still ahead of server time when SetData ran.
    /// </summary>
    private M4uProperty<bool> istime = new M4uProperty<bool>();
    public bool Istime
    {
        get
        {
            return istime.Value;
        }
        set
        {
            istime.Value = value;
        }
    }

    private GVG gvg;
    /// <summary>
    /// Time left until gvg.end, in the same units as gvg.end and SimServerTime. It goes zero or
    /// negative once the end has passed.
    /// </summary>
    private long time;

    public void SetData(GVG _gvg)
    {
        gvg = _gvg;
        Get = gvg.get;
        // The format string is passed to MakeDataTimeString exactly as written.
        StartTime = CommonFunctions.MakeDataTimeString(gvg.start, "mm月dd日hh点");
        EndTime = CommonFunctions.MakeDataTimeString(gvg.end, "mm月dd日hh点");
        // The countdown of this event is computed first, so Istime follows its own time left.
        UpdateCountDown();
        // Istime is set only here, so it keeps its SetData value while Update keeps rewriting
        // CountDown. For example, a card filled one second before the end shows Istime true after
        // the countdown has run out.
        if (time <= 0)
        {
            Istime = false;
        }
        else
        {
            Istime = true;
        }
    }

    void Update()
    {
        UpdateCountDown();
    }
    /// <summary>
    /// Needs gvg set by SetData; it is called every frame from Update.
    /// </summary>
    void UpdateCountDown()
    {
        time = gvg.end - NetConfigManager.Inst.SimServerTime;
        CountDown = CommonFunctions.MakeCountDownString(time);
    }
    public void OnClick_GoDetail()
    {
        GameStateManager.Inst.ToState(GameStateEnum.Yamen);
        // kf is set before the enter request is sent, so later yamen screens read cross-server
        // mode.
        CommonObjects.Inst.yamen.Component.kf = YamenKF.KF; // 选择了跨服异民
        YamenHandler handler = new YamenHandler(YamenHandler.Module.enter, string.Empty, string.Empty, string.Empty, string.Empty,
            delegate(bool success, object retObj)
            {
                if (success)
                {

                }
            });
        handler.func_Send_hx();
    }
}
