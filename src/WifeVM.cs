/*
 * View model for a single wife, bound to list cards and detail views. SetData stores the id, and
 * OnChange copies fields from the wife config and the player's wife record into bindable
 * properties. OnChange also runs on every record change through a WeakRecordHandler registered in
 * the constructor. Config fields and record fields are refreshed separately, so a missing config
 * or record leaves that group's earlier values in place. MakeUnlockDesc builds the unlock hint
 * from the config's unlock type.
 */
using UnityEngine;
using M4u;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class WifeVM : M4uContext
{
	/// <summary>
	/// Wraps this instance for the record-change subscription instead of registering OnChange
	/// directly.
	/// </summary>
	WeakRecordHandler<WifeVM> recordHandler;

	public Config_WifeTable.Entry cfg;
	public Record_Wife rec;
	/// <summary>
	/// Every refresh looks the wife up by this id, so it must be set through SetData first.
	/// </summary>
	public string wifeId = string.Empty;

	public WifeVM()
	{
		recordHandler = new WeakRecordHandler<WifeVM>(this, vm => vm.OnChange());
		RecordManager.Inst.onRecordChange += recordHandler.Invoke;
	}

	// from cfg
	public M4uProperty<string> name = new M4uProperty<string>();
	public string Name
	{
		get { return name.Value; }
		set { name.Value = value; }
	}

	// from rec
	public M4uProperty<int> childrenNumber = new M4uProperty<int>();
	public int ChildrenNumber
	{
		get { return childrenNumber.Value; }
		set { childrenNumber.Value = value; }
	}


	public M4uProperty<int> attraction = new M4uProperty<int>();
	public int Attraction
	{
		get { return attraction.Value; }
		set { attraction.Value = value; }
	}

	public M4uProperty<int> exp = new M4uProperty<int>();
	public int Exp
	{
		get { return exp.Value; }
		set { exp.Value = value; }
	}

	public M4uProperty<int> intymacy = new M4uProperty<int>();
	public int Intymacy
	{
		get { return intymacy.Value; }
		set { intymacy.Value = value; }
	}

	public M4uProperty<Sprite> iconTexture = new M4uProperty<Sprite>();
	public Sprite IconTexture
	{
		get { return iconTexture.Value; }
		set { iconTexture.Value = value; }
	}
	public M4uProperty<Sprite> sexDrawTexture = new M4uProperty<Sprite>();
	public Sprite SexDrawTexture
	{
		get { return sexDrawTexture.Value; }
		set { sexDrawTexture.Value = value; }
	}
	public M4uProperty<Sprite> bgTexture = new M4uProperty<Sprite>();
	public Sprite BgTexture
	{
		get { return bgTexture.Value; }
		set { bgTexture.Value = value; }
	}
	public M4uProperty<AudioClip> sound = new M4uProperty<AudioClip>();
	public AudioClip Sound
	{
		get { return sound.Value; }
		set { sound.Value = value; }
	}
	public M4uProperty<string> unlockDesc = new M4uProperty<string>();
	public string UnlockDesc
	{
		get { return unlockDesc.Value; }
		set { unlockDesc.Value = value; }
	}
	public M4uProperty<string> introduce = new M4uProperty<string>();
	public string Introduce
	{
		get { return introduce.Value; }
		set { introduce.Value = value; }
	}
	public M4uProperty<string> speak = new M4uProperty<string>();
	public string Speak
	{
		get { return speak.Value; }
		set { speak.Value = value; }
	}
	M4uProperty<int> originAtrraction = new M4uProperty<int>();
	public int OriginAtrraction
	{
		get { return originAtrraction.Value; }
		set { originAtrraction.Value = value; }
	}
	M4uProperty<string> relatedHeroName = new M4uProperty<string>();
	public string RelatedHeroName
	{
		get { return relatedHeroName.Value; }
		set { relatedHeroName.Value = value; }
	}

	void OnDestroy()
	{
		// Removes the same handler delegate that the constructor added.
		RecordManager.Inst.onRecordChange -= recordHandler.Invoke;
	}



	public void SetData(string _wifeId)
	{
		wifeId = _wifeId;
		OnChange();
	}

	public void OnChange()
	{
		rec = RecordManager.Inst.FindWife(wifeId);
		cfg = ConfigManager.Inst.FindWife(wifeId);
		if (cfg != null)
		{
			Name = cfg.name;
			IconTexture = cfg.iconTexture;
			SexDrawTexture = cfg.sexDrawTexture;
			Sound = cfg.soundAC;
			UnlockDesc = MakeUnlockDesc(cfg);
			Introduce = cfg.introduce;
			// Random.Range with int arguments excludes the upper bound, so any line of the array
			// can be picked. A new line is chosen on every refresh.
			string str = cfg.wifeSpeakArray[UnityEngine.Random.Range(0, cfg.wifeSpeakArray.Length)];
			Speak = str;
			OriginAtrraction = cfg.charm;
			RelatedHeroName = cfg.relatedHeroName;
		}
		if (rec != null)
		{
			ChildrenNumber = rec.chidrenSn;
			Attraction = rec.attraction;
			Exp = rec.exp;
			Intymacy = rec.intimacy;
		}
	}

	string MakeUnlockDesc(Config_WifeTable.Entry cfg)
	{
		string desc = string.Empty;
		if (cfg.luck_tp == Config_WifeTable.UnlockMethod.GuanzhiLevel)
		{
			// For a rank unlock, the first unlock value is converted to an int and used as a
			// player level id. That level's name appears in the text.
			class_Config_PlayerLevelEntry_hx levelEntry = ConfigManager.Inst.FindPlayerLevel(System.Convert.ToInt32(cfg.unlockArray[0]));
			desc = string.Format("官职达到{0}解锁", levelEntry.level_name);
		}
		else if (cfg.luck_tp == Config_WifeTable.UnlockMethod.Travel)
		{
			desc = "寻访解锁";
		}
		else if (cfg.luck_tp == Config_WifeTable.UnlockMethod.Power)
		{
			// Power and VIP unlocks show the first unlock value as it is.
			desc = string.Format("势力达到{0}解锁", cfg.unlockArray[0]);
		}
		else if (cfg.luck_tp == Config_WifeTable.UnlockMethod.Vip)
		{
			desc = string.Format("VIP{0}福利", cfg.unlockArray[0]);
		}
		// Unlock types not handled above give an empty string.
		return desc;
	}

}
