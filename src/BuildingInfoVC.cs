using System.Collections.Generic;
using UnityEngine;
using M4u;
using XLua;

/// <summary>
/// The info panel of a town building: its name and picture, and the wives and people a visit may
/// meet there.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class BuildingInfoVC : M4uContextMonoBehaviour
{
	M4uProperty<string> buildingName = new M4uProperty<string>();
	public string BuildingName
	{
		get { return buildingName.Value; }
		set { buildingName.Value = value; }
	}

	M4uProperty<Sprite> buildingTexture = new M4uProperty<Sprite>();
	public Sprite BuildingTexture
	{
		get { return buildingTexture.Value; }
		set { buildingTexture.Value = value; }
	}

	M4uProperty<string> roleNames = new M4uProperty<string>();
	public string RoleNames
	{
		get { return roleNames.Value; }
		set { roleNames.Value = value; }
	}

	/// <summary>
	/// The wives of the building first, then the people of its visit events, each named once.
	/// </summary>
	public void SetData(string buildingId)
	{
		var cfg = ConfigManager.Inst.config_buildingTable.FindBuilding(buildingId);
		BuildingName = cfg.name;
		BuildingTexture = cfg.bgTexture;

		var names = new List<string>();
		foreach (var wifeId in ConfigManager.Inst.config_WifeTable.FindWivesByBuilding(buildingId))
		{
			names.Add(ConfigManager.Inst.FindWife(wifeId).name);
		}
		foreach (var roleId in ConfigManager.Inst.config_visitTable.FindRolesByBuilding(buildingId))
		{
			var role = ConfigManager.Inst.FindRole(roleId);
			if (role != null && !names.Contains(role.name))
			{
				names.Add(role.name);
			}
		}
		RoleNames = string.Join("、", names);
	}

	public void OnClick_Close()
	{
		gameObject.SetActive(false);
	}
}
