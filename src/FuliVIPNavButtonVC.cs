/*
 * Shows one VIP level tab with its configured name and a reward notice. The notice turns on when
 * the VIP welfare check for that level reports Complete. The tab refreshes on enable, on SetData
 * and on every record change between Start and OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;

using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class FuliVIPNavButtonVC : M4uContextMonoBehaviour
{
	M4uProperty<int> vipLevel = new M4uProperty<int>();
	public int VipLevel { get { return vipLevel.Value; } set { vipLevel.Value = value; } }
	M4uProperty<bool> rewardNotice = new M4uProperty<bool>();
	public bool RewardNotice { get { return rewardNotice.Value; } set { rewardNotice.Value = value; } }
	M4uProperty<string> vipName = new M4uProperty<string>();
	public string VipName { get { return vipName.Value; } set { vipName.Value = value; } }

	private void Start()
	{
		RecordManager.Inst.onRecordChange += Refresh;
	}
	private void OnDestroy()
	{
		RecordManager.Inst.onRecordChange -= Refresh;
	}
	private void OnEnable()
	{
		Refresh();
	}
	public void SetData(int _vipLevel)
	{
		VipLevel = _vipLevel;
		VipName = ConfigManager.Inst.config_VipList.GetNameByLevel(_vipLevel);
		Refresh();
	}
	private void Refresh()
	{
		// At level 0 the check is skipped, and the notice keeps its last value.
		if(VipLevel != 0)
		{
			RewardNotice = RecordManager.Inst.func_CheckVIPFuliAvailable_hx(VipLevel) == TaskStatus.Complete;
		}
	}
}
