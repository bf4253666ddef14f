/*
 * Tracks one production line (business, agriculture or soldiers) of the player record and counts
 * it up over time. The constructor subscribes to record changes, stores the type and loads the
 * matching RecordProduce through OnChange. Update then adds one count per elapsed Refresh interval
 * since Time, capped at Up, and formats the countdown to the next interval. Times writes through
 * to the shared record entry.
 */
using UnityEngine;
using M4u;
using XLua;

/// <summary>
/// VM for Product Gold,Food,Soldier
/// </summary>
[Hotfix]
public class ProductVM : M4uContext
{
    WeakRecordHandler<ProductVM> recordHandler;

    // 生产类型,因为产量已由RecordManager进行统一自动处理,故为生产次数和生产收益计算
    private ProduceType produceType;

    // 当前生产次数 (界面根据次数显示产量)
    private RecordProduce produceRec;
    // 统计时间
    private long lastUpdateTime;
    public M4uProperty<int> sum = new M4uProperty<int>();
    public M4uProperty<int> daySum = new M4uProperty<int>();
    public M4uProperty<int> times = new M4uProperty<int>();
    public M4uProperty<long> time = new M4uProperty<long>();
    public M4uProperty<string> countDown = new M4uProperty<string>();
    public M4uProperty<int> up = new M4uProperty<int>();
    public M4uProperty<int> refresh = new M4uProperty<int>();

    public ProductVM(ProduceType type)
    {
        recordHandler = new WeakRecordHandler<ProductVM>(this, vm => vm.OnChange());
        RecordManager.Inst.onRecordChange += recordHandler.Invoke;
        produceType = type;
        OnChange();
    }

    // 生产上限值
    public int Sum
    {
        get
        {
            return sum.Value;
        }
        set
        {
            sum.Value = value;
        }
    }

    public int DaySum
    {
        get
        {
            return daySum.Value;
        }
        set
        {
            daySum.Value = value;
        }
    }
    // 当前生产次数
    public int Times
    {
        get
        {
            return times.Value;
        }
        set
        {
            times.Value = value;
            // Writing Times also changes the shared RecordProduce, so increments made in Update
            // reach the player record itself, not only the binding.
            if (produceRec != null)
            {
                produceRec.times = value;
            }
        }
    }

    // 统计时间
    public long Time
    {
        get
        {
            return time.Value;
        }
        set
        {
            time.Value = value;
        }
    }

    // 倒计时(什么时候加一次成产次数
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

    // 生产次数上限
    public int Up
    {
        get
        {
            return up.Value;
        }
        set
        {
            up.Value = value;
        }
    }

    // CD时间
    public int Refresh
    {
        get
        {
            return refresh.Value;
        }
        set
        {
            refresh.Value = value;
        }
    }


    private void OnDestroy()
    {
        RecordManager.Inst.onRecordChange -= recordHandler.Invoke;
    }

    /// <summary>
    /// Picks the record entry for produceType and copies its counters plus the shared up and
    /// refresh values. lastUpdateTime is reset to the simulated server time, so intervals that
    /// ended before a record change are not counted again by Update.
    /// </summary>
    public void OnChange()
    {
        class_PlayerRecord_Main_hx rec = RecordManager.Inst.playerRecord;
        if (rec == null)
        {
            return;
        }
        produceRec = null;
        switch (produceType)
        {
            case ProduceType.business:
                produceRec = rec.produceMap.business;
                break;
            case ProduceType.agriculture:
                produceRec = rec.produceMap.agriculture;
                break;
            case ProduceType.soldiers:
                produceRec = rec.produceMap.soldiers;
                break;
        }

        Sum = produceRec.sum;
        DaySum = produceRec.daySum;
        Times = produceRec.times;
        Time = produceRec.time;
        Up = rec.produceMap.up;
        Refresh = rec.produceMap.refresh;
        // 当前计算时间
        lastUpdateTime = NetConfigManager.Inst.SimServerTime;
    }

    /// <summary>
    /// Counts interval boundaries from the fixed start Time; Refresh must be positive for these
    /// divisions. Example: Time 1000, Refresh 600, lastUpdateTime 2100, now 2500 give lastUpTimes 1
    /// and nowUpTimes 2, so Times rises by 1 unless already at Up; nextUpTime is 1000 + 3*600 =
    /// 2800 and the countdown is 300 seconds.
    /// </summary>
    public void Update()
    {
        // 计算补偿生产
        long nowTime = NetConfigManager.Inst.SimServerTime;
        long nextUpTime = Time + ((nowTime - Time) / Refresh + 1) * Refresh;
        long countDownTime = nextUpTime - nowTime;
        int lastUpTimes = (int)((lastUpdateTime - Time) / Refresh);
        int nowUpTimes = (int)((nowTime - Time) / Refresh);
        // When Times is already at Up the boundaries passed are dropped, because lastUpdateTime
        // still moves to now below.
        if (nowUpTimes > lastUpTimes)
        {
            if (Times < Up)
            {
                Times += (nowUpTimes - lastUpTimes);
                Times = Mathf.Min(Up, Times);
            }
        }
        // 设置下一次计算时间
        lastUpdateTime = nowTime;

        // 同理计算下一次补偿生产次数及下一次生产倒计时
        if (Times <= 0)
        {
            // The countdown text is refreshed only while no counts are left; 300 seconds gives
            // 00:05:00 and 3725 gives 01:02:05.
            int hour = (int)(countDownTime / 3600);
            int remainder = (int)(countDownTime % 3600);
            int min = remainder / 60;
            int second = (int)(countDownTime % 60);
            CountDown = string.Format("{0:00}:{1:00}:{2:00}", hour, min, second);
        }
    }
};
