/*
 * Fills display properties for one union member from a detail record. SetData copies the name,
 * power and contribution figures. It resolves the level name, group name and build name through
 * ConfigManager and formats the time since last login. When a bust is attached, it also updates
 * that bust's portrait. UnionMemberListItemVC assigns bust before its first SetData call.
 */
using XLua;
using M4u;

[Hotfix(HotfixFlag.Stateless)]
public class UnionMemberDetailVM : M4uContext
{
    /// <summary>
    /// Optional; when it is null, SetData skips the portrait update.
    /// </summary>
    public BustVC bust;
    class_Record_UnionMember_Detail_hx data;

    M4uProperty<string> name = new M4uProperty<string>();
	public string Name
	{
		get { return name.Value; }
		set { name.Value = value; }
	}

	M4uProperty<long> power = new M4uProperty<long>();
	public long Power
	{
		get { return power.Value; }
		set { power.Value = value; }
	}

	M4uProperty<string> level = new M4uProperty<string>();
	public string Level
	{
		get { return level.Value; }
		set { level.Value = value; }
	}

	M4uProperty<int> gxNow = new M4uProperty<int>();
	public int GxNow
	{
		get { return gxNow.Value; }
		set { gxNow.Value = value; }
	}

	M4uProperty<int> gxTotal = new M4uProperty<int>();
	public int GxTotal
	{
		get { return gxTotal.Value; }
		set { gxTotal.Value = value; }
	}

	M4uProperty<string> time = new M4uProperty<string>();
	public string Time
	{
		get { return time.Value; }
		set { time.Value = value; }
	}

	M4uProperty<string> groupName = new M4uProperty<string>();
	public string GroupName
	{
		get { return groupName.Value; }
		set { groupName.Value = value; }
	}

	M4uProperty<string> buildName = new M4uProperty<string>();
	public string BuildName
	{
		get { return buildName.Value; }
		set { buildName.Value = value; }
	}

    public void SetData(class_Record_UnionMember_Detail_hx _data)
    {
        data = _data;
        Name = data.recordName;
        Power = data.power;
        class_Config_PlayerLevelEntry_hx level = ConfigManager.Inst.FindPlayerLevel(data.guanzhiLevel);
        // Level shows the player level table's level_name for guanzhiLevel, not the number itself.
        Level = level.level_name;
        GxNow = data.gxLast;
        GxTotal = data.gxSn;
        // group is cast straight to UnionGroup, so an int with no named member still reaches
        // GetUnionGroupName.
        GroupName = ConfigManager.Inst.GetUnionGroupName((UnionGroup)data.group);
        // A null build shows a fixed placeholder text. Otherwise the build id is looked up in the
        // union build table for its name.
        if(data.build == null)
        {
            BuildName = "无";
        }
        else
        {
            class_Config_UnionBuildTable_hx.class_Entry_hx entry = ConfigManager.Inst.config_UnionBuildTable.Find(data.build);
            BuildName = entry.name;
        }
        // Time is the text MakeTimeIntervalText makes from loginTime.
        Time = CommonFunctions.MakeTimeIntervalText(_data.loginTime);
        if(bust != null)
        {
            bust.SetData(data.iconId, data.guanzhiLevel, string.Empty);
        }
    }

}
