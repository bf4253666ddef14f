using System;
using System.Collections.Generic;
using UnityEngine;
using M4u;
using XLua;

/// <summary>
/// The report of the one-key visits: the wives met and the resources found or lost, one line each.
/// This object stays active with the town; its window opens with a report and closing it runs the
/// caller's follow-up.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class VisitOneKeyReportVC : M4uContextMonoBehaviour
{
	public GameObject window;

	M4uProperty<string> report = new M4uProperty<string>();
	public string Report
	{
		get { return report.Value; }
		set { report.Value = value; }
	}

	Action onClose;

	void OnEnable()
	{
		window.SetActive(false);
	}

	public void ShowReport(VisitHandler.RetBody_meet data, Action _onClose)
	{
		onClose = _onClose;
		var lines = new List<string>();
		foreach (var wife in data.add.wife)
		{
			lines.Add(string.Format("{0} 亲密度+{1}", ConfigManager.Inst.FindWife(wife.Key).name, wife.Value.intimacy));
		}
		foreach (var res in data.add.record)
		{
			var type = (ResourceType)Enum.Parse(typeof(ResourceType), res.Key);
			lines.Add(string.Format("{0} {1}{2}", CommonFunctions.GetResName(type), res.Value > 0 ? "+" : string.Empty, res.Value));
		}
		Report = string.Join("\n", lines);
		window.SetActive(true);
	}

	public void OnClick_Close()
	{
		window.SetActive(false);
		var done = onClose;
		onClose = null;
		if (done != null)
		{
			done();
		}
	}
}
