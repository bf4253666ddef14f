/*
 * Holds one line of dialogue and, when it is built, works out the speaker and scene assets for it.
 * The constructor stores the ids and replaces a null text with an empty string. It then calls
 * Parse, which picks a RoleType from the first two characters of roleId and looks up the matching
 * config entry for a name and portrait. Parse also loads the background sprite and the music clip
 * when their names are not empty. CheckValid only tests that roleId is set.
 */
using System;
using UnityEngine;
using XLua;

[Hotfix]
[Serializable]
public class DialogueEntry
{
	/// <summary>
	/// The constructor always overwrites this default with _entryId, which itself defaults to "".
	/// </summary>
	public string entryId = string.Empty;
	public string roleId;
	public string text;

	public string bg = string.Empty;

	public Sprite roleTexture;
	// 如果是NPC的话 从配置表
	public string roleName;
	public string bgm;
	public Sprite bgTexture;

	public AudioClip bgmAC;

	/// <summary>
	/// Parse runs last, so every field it reads is assigned first; with the default arguments bg
	/// and bgm stay empty and no asset is loaded.
	/// </summary>
	public DialogueEntry(string _roleId,string _text,string _bg = "",string _bgm = "",string _entryId = "")
	{
		entryId = _entryId;
		roleId = _roleId;
		text = _text;
		bg = _bg;
		bgm = _bgm;

		if (text == null) {
			text = string.Empty;
		}

		Parse ();
	}

	public const string voiceOverRoleId = "ro001";
	public const string playerRoleId = "ro002";

    public bool CheckValid()
    {
        if(string.IsNullOrEmpty(roleId))
        {
            return false;
        }

        return true;
    }

	/// <summary>
	/// Stays Unknow when roleId is shorter than two characters, has another prefix, or is an "ro"
	/// id with no role config entry.
	/// </summary>
	public RoleType roleType = RoleType.Unknow;

    public void Parse()
	{
		// Ids shorter than two characters skip the role lookup but still get the background and
		// music loading below.
		if (roleId.Length >= 2) {
			string prefix = roleId.Substring (0, 2);
			if (prefix == "ro") {
				// For ro001 the speaker gets the config name and no portrait; for ro002 it gets
				// neither, so roleName keeps whatever it held before.
				Config_RoleEntry roleCfg = ConfigManager.Inst.FindRole(roleId);
				if (roleCfg != null) {
					if (roleId == voiceOverRoleId) {
						// ro001
						roleType = RoleType.VoiceOver;
						roleTexture = null;
						roleName = roleCfg.name;
					} else if (roleId == playerRoleId) {
						// ro002
						roleType = RoleType.Player;
						roleTexture = null;
					} else {
						roleType = RoleType.OtherRole;
						roleName = roleCfg.name;
						roleTexture = roleCfg.drawTexture;
					}
				}
			} else if (prefix == "mk") {
				roleType = RoleType.Hero;
				// The Hero type is set before the lookup, so it holds even when no hero config
				// exists; a hero record with a non-empty Cloth switches the portrait to
				// drawTexture1.
				class_Config_HeroEntry_hx heroCfg = ConfigManager.Inst.FindHero (roleId);
                var record = RecordManager.Inst.func_FindHeroRecord_hx(roleId);
                if (heroCfg != null) {
                    if (record != null && !string.IsNullOrEmpty(record.Cloth))
                    {
                        roleTexture = heroCfg.drawTexture1;
                    }
                    else
                    {

                        roleTexture = heroCfg.drawTexture;
                    }
                    roleName = heroCfg.member_name;
				}
			} else if (prefix == "hy") {
				roleType = RoleType.Wife;
				Config_WifeTable.Entry wifeCfg = ConfigManager.Inst.FindWife (roleId);
				if (wifeCfg != null) {
					roleTexture = wifeCfg.iconTexture;
					roleName = wifeCfg.name;
				}
			}
		}

			
		if (bg != string.Empty) {
			bgTexture = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.dialogueBGTexturePath,bg));
		}
			
		if (bgm != string.Empty) {
			bgmAC = ResourceManager.Inst.Load<AudioClip>(PathDef.MakePath(PathDef.bgmPath,bgm));
		}
	}

	public enum RoleType
	{
		VoiceOver,
		Player,
		Hero,
		Wife,
		OtherRole,
		Unknow,
	}
}
