/*
 * One row of the union ranking. SetData copies a rank entry into bound properties, showing the
 * rank counted from 1 and whether joining is offered. Tapping the row opens the union info panel
 * for that union. The join button first checks the cooldown after leaving a union, then sends a
 * join request. On success, the request either reloads the union view or tells the player the
 * application is pending.
 */
using XLua;
using M4u;
using DG.Tweening;

[Hotfix(HotfixFlag.Stateless)]
public class UnionRankItemVC : M4uContextMonoBehaviour
{
    UnionHandler.RetBody_Rank.RankEntry data;

    M4uProperty<int> rank = new M4uProperty<int>();
	public int Rank
    {
        get { return rank.Value; }
        set { rank.Value = value; }
    }

    M4uProperty<string> name = new M4uProperty<string>();
    public string Name
    {
        get { return name.Value; }
        set { name.Value = value; }
    }

    M4uProperty<int> level = new M4uProperty<int>();
	public int Level
	{
		get { return level.Value; }
		set { level.Value = value; }
	}

	M4uProperty<string> owner = new M4uProperty<string>();
	public string Owner
	{
		get { return owner.Value; }
		set { owner.Value = value; }
	}

	M4uProperty<long> power = new M4uProperty<long>();
	public long Power
	{
		get { return power.Value; }
		set { power.Value = value; }
	}

	M4uProperty<int> memberNow = new M4uProperty<int>();
	public int MemberNow
	{
		get { return memberNow.Value; }
		set { memberNow.Value = value; }
	}

	M4uProperty<int> maxMember = new M4uProperty<int>();
	public int MaxMember
	{
		get { return maxMember.Value; }
		set { maxMember.Value = value; }
	}

	M4uProperty<bool> canJoin = new M4uProperty<bool>();
	public bool CanJoin
    {
		get { return canJoin.Value; }
		set { canJoin.Value = value; }
    }

    public void SetData(UnionHandler.RetBody_Rank.RankEntry _data, bool _canJoin)
    {
        data = _data;
        Name = data.name;
        Level = data.level;
        Owner = data.adminName;
        Power = data.power;
        MemberNow = data.member;
        MaxMember = data.up;
        // The entry's rank counts from 0, so rank 0 is shown as 1.
        Rank = data.rank + 1;
        CanJoin = _canJoin;
    }

    public void OnClick_Join()
    {
        // While IsInUnionCD is true, no request is sent and a message says joining is unavailable
        // for a day after leaving.
        if(RecordManager.rec.LMMap.IsInUnionCD())
        {
            MessageVC.Show("退出联盟后1天无法加入联盟");
            return;
        }
        DoJoin();
    }

    void DoJoin()
    {
        UnionHandler.Extension_UnionId extension = new UnionHandler.Extension_UnionId();
        // data.id is a string. Convert.ToInt32 throws FormatException for non-numeric text and
        // OverflowException for values outside int.
        extension.unionId = System.Convert.ToInt32(data.id);
        UnionHandler handler = new UnionHandler(UnionHandler.Module.join, extension, delegate(bool success, object retBody)
        {
            if(success)
            {
                // A nonzero id after success means the join took effect at once, so the whole
                // union view is refreshed. Otherwise a pending message appears only when
                // joinInfo.req holds at least one entry.
                if (RecordManager.rec.LMMap.id != 0)
                {
                    CommonObjects.Inst.union.Component.Refresh();
                }
                else
                {
                    Record_Union_hx.class_JoinInfo_hx joinInfo = RecordManager.rec.LMMap.joinInfo;
                    if (joinInfo != null)
                    {
                        if (joinInfo.req != null)
                        {
                            if (joinInfo.req.Count > 0)
                            {
                                MessageVC.Show("正在等待审批");
                            }
                        }
                    }
                }
            }
        });
        handler.func_Send_hx();
    }

    public void OnClick()
    {
        // The info panel gets its data before it is activated.
        CommonObjects.Inst.union.Component.unionInfo.SetData(System.Convert.ToInt32(data.id));
        CommonObjects.Inst.union.Component.unionInfo.gameObject.SetActive(true);
    }
}
