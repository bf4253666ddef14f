/*
 * Shows one day of the sign-in track with its reward items and works out whether that day is
 * already signed, claimable now or still ahead. The state comes from the record's last signed day
 * and from CheckDayInterval, which compares the current server day with the day of the last sign
 * refresh; FuliVC also uses that check for its sign-in notice. A successful claim plays the
 * configured rewards and asks the whole sign list to refresh, since the next day's state changes
 * too.
 */
using UnityEngine;
using M4u;

using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class DailySignItemVC : M4uContextMonoBehaviour
{
	public UIItemAlloter alloter;
	public RewardRiser rewardRiser;
	int day;
    class_Config_SignList_hx.class_Entry_hx cfg;

    M4uProperty<int> dayNum = new M4uProperty<int>();
    public int DayNum { get { return dayNum.Value; } set { dayNum.Value = value; } }
    M4uProperty<TaskStatus> status = new M4uProperty<TaskStatus>();
    public TaskStatus Status { get { return status.Value; } set { status.Value = value; } }
    M4uProperty<bool> receivedToday = new M4uProperty<bool>();
    public bool ReceivedToday { get { return receivedToday.Value; } set { receivedToday.Value = value; } }

    public void SetData( int _day, class_Config_SignList_hx.class_Entry_hx _cfg )
    {
        day = _day;
        cfg = _cfg;
        DayNum = day;
        alloter.ResetAllItems();
        for (int i = 0; i < cfg.rewards.Count; i++)
        {
            GameObject item_go = alloter.MakeNewItem();
            ItemVC itemvc = item_go.GetComponentInChildren<ItemVC>();
            itemvc.SetData(cfg.rewards[i]);
        }
        Refresh();
    }

    public void Refresh()
    {
        //已经领取了,已经到明天了 以后都是这个状态
        if (day <= RecordManager.rec.fuliMap.signDay.day)
        {
            // Every day up to the last signed one is marked received; only that last day can also
            // show ReceivedToday, and only before the day index moves on.
            Status = TaskStatus.RewardReceived;
            //如果是当天的设置今天已经领取了
			if (day == RecordManager.rec.fuliMap.signDay.day && !CheckDayInterval())
			{
				ReceivedToday = true;
			}
			else
			{
				ReceivedToday = false;
            }
        }
        //刚研究到下一天可以领取可领取
        else if (day == RecordManager.rec.fuliMap.signDay.day + 1 && CheckDayInterval())
        {
            // Only the day right after the last signed one can be claimed, and only once the day
            // index has moved on. For example, if the last signed day is 3, day 4 is Complete on a
            // new day and InProgress before it.
            Status = TaskStatus.Complete;
        }
        //以后都是进行中
        else
        {
            Status = TaskStatus.InProgress;
        }
    }
    //是否已经到了新的一天
    public static bool CheckDayInterval()
    {
        // Both timestamps are shifted by 28800 before integer division by 86400, which turns them
        // into comparable day indices. A new day counts only when the current index is past the
        // index of the last refresh.
        int dayNow = (int)(NetConfigManager.Inst.SimServerTime + 28800L) / 86400;
        int dayBefore = (int)(RecordManager.rec.fuliMap.signDay.refresh + 28800L) / 86400;
        Debug.LogFormat("now:{0}, last:{1}", dayNow, dayBefore);
        return dayNow > dayBefore;
    }
    public void OnClick_GetReward()
    {
        FuliHandler reward = new FuliHandler(FuliHandler.Module.signday, 0, (bool success, object ret) =>
        {
            if (success)
            {
                MessageVC.Show("领取成功");
                var body = (FuliHandler.RetBody_DailySign)ret;
                rewardRiser.ClearItems();
                // The riser shows the configured rewards, not anything taken from the response
                // body.
                rewardRiser.AddThings(cfg.rewards);
                rewardRiser.Rise();
                CommonObjects.Inst.fuli.Component.dailySign.Refresh();
            }
        }, string.Empty);
        reward.func_Send_hx();
    }
}
