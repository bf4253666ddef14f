/*
 * Shows one row of the mailbox list from a mail record, treating a mail as new while its reward is
 * unclaimed, and on click opens the mailbox's detail view with the same record object.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class MailListItemVC : M4uContextMonoBehaviour
{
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

    public void SetData(class_Record_Mail_hx _data)
    {
        data = _data;
        MailTitle = data.title;
        StartDate = CommonFunctions.MakeDataTimeString(data.send_time, "yyyy年mm月dd日");
        IsNew = !data.hasGetReward;
    }

    public void OnClick()
    {
        // Data is set before activation so the detail shows this mail when it appears.
        CommonObjects.Inst.mailbox.Component.detail.SetData(data);
        CommonObjects.Inst.mailbox.Component.detail.gameObject.SetActive(true);
    }
}
