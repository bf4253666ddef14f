/*
 * Shows one mail in full and claims its rewards. SetData copies the record into bound properties
 * and rebuilds the reward items; OnClick_GetReward checks expiry against the simulated server
 * clock before DoGetReward sends the claim. On success the riser plays the rewards, the record is
 * marked claimed in place and SetData runs again so the buttons and tooltips switch to the claimed
 * state. Closing refreshes the mailbox list so its counts pick up the change.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class MailDetailVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;
    public InputField inputField;
    public RewardRiser rewardRiser;
    private class_Record_Mail_hx data;
    private M4u.M4uProperty<string> mailTitle = new M4u.M4uProperty<string>();

	public string MailTitle
	{
		get { return mailTitle.Value; }
		set { mailTitle.Value = value; }
	}

	private M4u.M4uProperty<bool> isNew = new M4u.M4uProperty<bool>();

	public bool IsNew
	{
		get { return isNew.Value; }
		set { isNew.Value = value; }
	}

    private M4u.M4uProperty<string> startDate = new M4u.M4uProperty<string>();

	public string StartDate
	{
		get { return startDate.Value; }
		set { startDate.Value = value; }
	}

    private M4u.M4uProperty<string> content = new M4u.M4uProperty<string>();

	public string Content
	{
		get { return content.Value; }
		set { content.Value = value; }
	}

    private M4u.M4uProperty<bool> rewardEnable = new M4u.M4uProperty<bool>();

	public bool RewardEnable
	{
		get { return rewardEnable.Value; }
		set { rewardEnable.Value = value; }
	}

    private M4u.M4uProperty<bool> rewardReceived = new M4u.M4uProperty<bool>();

	public bool RewardReceived
	{
		get { return rewardReceived.Value; }
		set { rewardReceived.Value = value; }
	}

    public void SetData(class_Record_Mail_hx _data)
    {
        data = _data;
        MailTitle = data.title;
        StartDate = CommonFunctions.MakeDataTimeString(data.send_time, "yyyy年mm月dd日");
        // A mail counts as new until its reward is taken, so opening it does not clear IsNew.
        IsNew = !data.hasGetReward;
        Content = data.desc;
        inputField.text = data.desc;

        // The claim button needs at least one reward and no earlier claim, so a mail with no
        // rewards never enables it.
        RewardEnable = (data.rewards.Count > 0 && !data.hasGetReward);
        RewardReceived = data.hasGetReward;

        alloter.ResetAllItems();
        for (int i = 0; i<data.rewards.Count; i++)
        {
            GameObject itemObj = alloter.MakeNewItem();
            ItemVC item = itemObj.GetComponent<ItemVC>();
            item.SetData(data.rewards[i]);

            // 奖励领取过，就不显示道具悬浮框
            item.ShowTip = !RewardReceived;
        }
    }

    public void OnClick_Close()
    {
        CommonObjects.Inst.mailbox.Component.Refresh();
        gameObject.SetActive(false);
    }

    public void OnClick_GetReward()
    {
        long curTime = NetConfigManager.Inst.SimServerTime;
        // Expiry is inclusive: at exactly expired_time the claim is refused without a request.
        if (curTime >= data.expired_time)
        {
            MessageVC.Show("邮件已过期");
        }
        else
        {
            DoGetReward();
        }
    }

    private void DoGetReward()
    {
        MailHandler handler = new MailHandler(MailHandler.Module.getReward, data.id, (success, ret) => 
        {
            if (success)
            {
                rewardRiser.ClearItems();
                rewardRiser.AddThings(data.rewards);
                rewardRiser.Rise();

                // The shared record object is changed, so the mailbox list sees the claimed state
                // when it refreshes.
                data.hasGetReward = true;
                SetData(data);
            }
        });
        handler.func_Send_hx();
    }
}
