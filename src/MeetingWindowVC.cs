/*
 * Drives the meeting popup. Bindable M4u properties hold the building name and picture, the
 * speaker's name and portrait, the spoken line, and the reward text and colour; two entry points
 * fill them. SetDataWithWife reads the wife's record and config plus her building.
 * SetDataWithResource picks a random travel entry that matches the sign of the resource change and
 * returns that entry's building id. Both play a sound effect and clear the reward riser, which
 * replays its rise each time the object is enabled. Close only deactivates the object.
 */
using M4u;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using DG.Tweening;

[Hotfix]
public class MeetingWindowVC:M4uContextMonoBehaviour
{
	/// <summary>
	/// Each field is an M4uProperty bound to the view, and the matching property reads and writes
	/// its Value.
	/// </summary>
	public M4uProperty<string> buildingName= new M4uProperty<string>();
	public string BuildingName
	{
		set {buildingName.Value=value;}
		get {return buildingName.Value;}
	}

	public M4uProperty<string> roleName= new M4uProperty<string>();
	public string RoleName
	{
		set {roleName.Value=value;}
		get {return roleName.Value;}
	}

	public M4uProperty<string> roleSpeak= new M4uProperty<string>();
	public string RoleSpeak
	{
		set {roleSpeak.Value=value;}
		get {return roleSpeak.Value;}
	}

	public M4uProperty<string> rewardDesc= new M4uProperty<string>();
	public string RewardDesc
	{
		set {rewardDesc.Value=value;}
		get {return rewardDesc.Value;}
	}

	public M4uProperty<Color> rewardColor=new M4uProperty<Color>();
	public Color RewardColor
	{
		set {rewardColor.Value=value;}
		get{return rewardColor.Value;}
	}

	public M4uProperty<Sprite> roleTexture=new M4uProperty<Sprite>();
	public Sprite RoleTexture
	{
		set{roleTexture.Value=value;}
		get{return roleTexture.Value;}
	}

	public M4uProperty<Sprite> buildingTexture=new M4uProperty<Sprite>();
	public Sprite BuildingTexture
	{
		set{buildingTexture.Value=value;}
		get{return buildingTexture.Value;}
	}

	public AudioClip findHouseAC;
	public AudioClip findWifeAC;

	public void SetDataWithWife(string _wifeId,int _intimacy,int _meet)
	{
		Record_Wife wifeRec = RecordManager.Inst.FindWife (_wifeId);

		Config_WifeTable.Entry wifeCfg = ConfigManager.Inst.FindWife (_wifeId);
		class_Config_TravelBuildingTable_hx.Entry buildingCfg = ConfigManager.Inst.config_buildingTable.FindBuilding (wifeCfg.build);

		BuildingName = buildingCfg.name;
		BuildingTexture = buildingCfg.bgTexture;
		RoleName = wifeCfg.name;

		// 两次见面
		if (wifeRec.islock == 1) {
			RoleSpeak = wifeCfg.date_speak;
		} else {
			RoleSpeak = wifeCfg.meet_speak;
		}

		// 见面奖励
		if (_intimacy > 0) 
		{
			RewardDesc = string.Format("亲密度+{0}",_intimacy);
		}else if (wifeRec.meet == wifeRec.randUp)
		{
			RewardDesc = string.Format("{0}以身相许",wifeCfg.name);
		}else if (wifeRec.meet == 1)
		{
			RewardDesc = string.Format("{0}朝你客气点头",wifeCfg.name);
		}else if (wifeRec.meet == 2)
		{
			RewardDesc = string.Format("{0}朝你微微一笑",wifeCfg.name);
		}else
		{
			RewardDesc = string.Format("{0}朝你深情对视",wifeCfg.name);
		}

		// Green marks an intimacy gain, and every other outcome shows white.
		if (_intimacy > 0) 
		{
			RewardColor = new Color(0f,1f,0f);
		}else
		{
			RewardColor = Color.white;
		}

		RoleTexture = wifeCfg.iconTexture; 

		UISoundHelper.Inst.PlaySE(findWifeAC);

		rewardRiser.ClearItems();
	}

	public RewardRiser rewardRiser;

	public string SetDataWithResource(ResourceType resType,int resNumber)
	{
		ConfigTravelTable.Entry travelCfg = FindRoleByResource (resNumber);
		class_Config_TravelBuildingTable_hx.Entry buildingCfg = ConfigManager.Inst.config_buildingTable.FindBuilding (travelCfg.build);

		BuildingName = buildingCfg.name;
		BuildingTexture = buildingCfg.bgTexture;
		RoleName = travelCfg.roleCfg.name;
		RoleSpeak = travelCfg.text;

		if (resNumber != 0)
		{
			// A plus sign is added only for positive numbers, because negatives carry their own
			// minus; for example, -20 prints as "-20" after the resource name.
			RewardDesc = string.Format ("{0} {1}{2}",CommonFunctions.GetResName(resType),(resNumber>0?"+":string.Empty),resNumber);
		}else
		{
			RewardDesc = "什么也没有发生";
		}

		RewardColor = Color.white;
		RoleTexture = travelCfg.roleCfg.drawTexture;

        UISoundHelper.Inst.PlaySE(findHouseAC);

        rewardRiser.ClearItems();
        // Only the resource path adds a reward item; the wife path leaves the riser empty.
        rewardRiser.AddThing(new ThingGroup(resType, resNumber));

        return travelCfg.build;
	}

	/// <summary>
	/// The sign of resNumber picks the event type: positive gives AddRes, negative gives DecRes and
	/// zero gives Nothing. Every visit-table entry of that type is collected, and Random.Range with
	/// an exclusive int upper bound picks one index from 0 to Count-1. If nothing matches, the
	/// method returns null.
	/// </summary>
	ConfigTravelTable.Entry FindRoleByResource(int resNumber)
	{
		List<ConfigTravelTable.Entry> itemList = new List<ConfigTravelTable.Entry>();
		ConfigTravelTable.EventType _type;
		if (resNumber > 0) 
		{
			_type = ConfigTravelTable.EventType.AddRes;
		}else if(resNumber < 0)
		{
			_type = ConfigTravelTable.EventType.DecRes;
		}else 
		{
			_type = ConfigTravelTable.EventType.Nothing;
		}

		foreach(ConfigTravelTable.Entry entry in ConfigManager.Inst.config_visitTable.array)
		{
			if (entry.type == _type) 
			{
				itemList.Add (entry);
			}
		}

		if (itemList.Count > 0) 
		{
			return itemList [UnityEngine.Random.Range (0, itemList.Count)];
		}

		return null;
	}

    public void OnEnable()
    {
        // Runs on every activation, not only the first.
        rewardRiser.Rise();
    }

    #region buttonEvents
    public void OnClick_Close()
	{
		this.gameObject.SetActive (false);
	}
	#endregion
}
