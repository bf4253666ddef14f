/*
 * Shows the current main mission on the home screen, using the record's ManTaskReward id looked up
 * in the main mission table. An empty id marks every mission done, and OnClick opens the mission
 * window with the same id. Refresh runs on enable and is also called by the mission window after a
 * reward claim.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class MainMissionNotice : M4uContextMonoBehaviour
{
    private M4u.M4uProperty<int> missionId = new M4u.M4uProperty<int>();

	public int MissionId
	{
		get { return missionId.Value; }
		set { missionId.Value = value; }
	}

	private M4u.M4uProperty<string> missionName = new M4u.M4uProperty<string>();

	public string MissionName
	{
		get { return missionName.Value; }
		set { missionName.Value = value; }
	}

    private M4u.M4uProperty<bool> isCurMissionDone = new M4u.M4uProperty<bool>();

	public bool IsCurMissionDone
	{
		get { return isCurMissionDone.Value; }
		set { isCurMissionDone.Value = value; }
	}

    private M4u.M4uProperty<bool> isAllMissionDone = new M4u.M4uProperty<bool>();

	public bool IsAllMissionDone
	{
		get { return isAllMissionDone.Value; }
		set { isAllMissionDone.Value = value; }
	}

    private void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        if (RecordManager.rec == null)
        {
            // Without a loaded record the bound values are left unchanged.
            return;
        }

        if (string.IsNullOrEmpty(RecordManager.rec.taskMap.ManTaskReward))
        {
            // Only IsAllMissionDone is set here; the other properties keep their earlier values.
            IsAllMissionDone = true;
        }
        else
        {
            var missionCfg = ConfigManager.Inst.config_MainMissionTable.Find(RecordManager.rec.taskMap.ManTaskReward);
            if (missionCfg != null)
            {
                MissionId = missionCfg.num;
                MissionName = missionCfg.name;
                // The done state comes from the task object on the config entry, not from the
                // record.
                IsCurMissionDone = missionCfg.task.IsDone();
            }
            // mission not found in config: fall back to id 999
            else
            {
                MissionId = 999;
                MissionName = string.Empty;
                IsCurMissionDone = false;
            }
        }
    }

    public void OnClick()
    {
        HomeVC home = CommonObjects.Inst.homeUI.Component.GetComponent<HomeVC>();
        CommonObjects.Inst.mainMissionWindow.Inst.SetActive(true);
        CommonObjects.Inst.mainMissionWindow.Component.SetData(RecordManager.rec.taskMap.ManTaskReward);
    }
}
