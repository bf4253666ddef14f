/*
 * Builds the mailbox list and its counters from the mail records, sorted with unclaimed mails
 * first and newest first within each group. OnEnable hides the detail view before refreshing, and
 * the detail view calls Refresh on close so the counts reflect new claims.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class MailMainVC : M4uContextMonoBehaviour
{    
    public UIItemAlloter alloter;
    public MailDetailVC detail;
    private M4u.M4uProperty<int> newMailNum = new M4u.M4uProperty<int>();

	public int NewMailNum
	{
		get { return newMailNum.Value; }
		set { newMailNum.Value = value; }
	}

	private M4u.M4uProperty<int> mailNum = new M4u.M4uProperty<int>();

	public int MailNum
	{
		get { return mailNum.Value; }
		set { mailNum.Value = value; }
	}

    void OnEnable()
    {
        detail.gameObject.SetActive(false);
        Refresh();
    }

    public void Refresh()
    {
        alloter.ResetAllItems();
        // Without a loaded record or mailbox, the list is left empty and both counters are zero.
        if (RecordManager.rec == null || RecordManager.Inst.mailbox == null)
        {
            MailNum = 0;
            NewMailNum = 0;
            return;
        }

        MailNum = RecordManager.Inst.mailbox.Count;

        int newMailCount = 0;
        List<class_Record_Mail_hx> mailList = RecordManager.Inst.mailbox;
        // Sorts the shared mailbox list in place, so other readers of it see this order too.
        mailList.Sort(SortMail);
        for (int i = 0; i < mailList.Count; i++)
        {
            // 领取过奖励的是已读邮件
            if (!mailList[i].hasGetReward)
            {
                newMailCount++;
            }
            
            GameObject itemObj = alloter.MakeNewItem();
            MailListItemVC item = itemObj.GetComponent<MailListItemVC>();
            item.SetData(mailList[i]);
        }

        NewMailNum = newMailCount;
    }

    private int SortMail(class_Record_Mail_hx a, class_Record_Mail_hx b)
    {
        // a是未读，b是已读，a靠前
        if (!a.hasGetReward && b.hasGetReward)
        {
            return -1;
        }

        // a是已读，b是未读，b靠前
        if (a.hasGetReward && !b.hasGetReward)
        {
            return 1;
        }

        // Within the same claim state a later send_time comes first, e.g. 200 before 100.
        if (a.send_time > b.send_time)
        {
            return -1;
        }
        else if (a.send_time < b.send_time)
        {
            return 1;
        }

        return 0;
    }
}
