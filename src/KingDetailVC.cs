/*
 * Fills the king detail panel from one server king entry plus config. The king table supplies the
 * title, the player level table the rank name, the stage table the campaign name and the VIP list
 * the icon. Each value goes through a property whose setter writes the matching M4uProperty field.
 * The bust is refreshed last with the entry's icon, level and king id.
 */
using M4u;
using UnityEngine;
using XLua;

///-个王的详细信息
[Hotfix]
public class KingDetailVC : M4uContextMonoBehaviour {
    public BustVC kingBust;
    /// <summary>
    /// Public backing fields; writing their Value has the same effect as the property setters
    /// below.
    /// </summary>
    public M4uProperty<string> name = new M4uProperty<string> ();
    public M4uProperty<string> vip = new M4uProperty<string> ();
    public M4uProperty<string> kingName = new M4uProperty<string> ();
    public M4uProperty<long> power = new M4uProperty<long> ();
    public M4uProperty<long> force = new M4uProperty<long> ();
    public M4uProperty<long> intelligence = new M4uProperty<long> ();
    public M4uProperty<long> political = new M4uProperty<long> ();
    public M4uProperty<long> charm = new M4uProperty<long> ();
    public M4uProperty<string> guanzhiName = new M4uProperty<string> ();
    public M4uProperty<int> intimacy = new M4uProperty<int> ();
    public M4uProperty<long> guanzhiExp = new M4uProperty<long> ();
    public M4uProperty<string> stageName = new M4uProperty<string> ();
    public M4uProperty<string> kingTitle = new M4uProperty<string> ();
    public M4uProperty<string> id = new M4uProperty<string> ();
    private M4uProperty<Sprite> vipIcon = new M4uProperty<Sprite> ();

    public string Name {
        get { return name.Value; }
        set { name.Value = value; }
    }

    public string Vip {
        get { return vip.Value; }
        set { vip.Value = value; }
    }

    public string KingName {
        get { return kingName.Value; }
        set { kingName.Value = value; }
    }

    public long Power {
        get { return power.Value; }
        set { power.Value = value; }
    }

    public long Force {
        get { return force.Value; }
        set { force.Value = value; }
    }

    public long Intelligence {
        get { return intelligence.Value; }
        set { intelligence.Value = value; }
    }

    public long Political {
        get { return political.Value; }
        set { political.Value = value; }
    }

    public long Charm {
        get { return charm.Value; }
        set { charm.Value = value; }
    }

    public string GuanzhiName {
        get { return guanzhiName.Value; }
        set { guanzhiName.Value = value; }
    }

    public int Intimacy {
        get { return intimacy.Value; }
        set { intimacy.Value = value; }
    }

    public long GuanzhiExp {
        get { return guanzhiExp.Value; }
        set { guanzhiExp.Value = value; }
    }

    public string StageName {
        get { return stageName.Value; }
        set { stageName.Value = value; }
    }

    public string KingTitle {
        get { return kingTitle.Value; }
        set { kingTitle.Value = value; }
    }

    public string Id {
        get { return id.Value; }
        set { id.Value = value; }
    }

    public Sprite VipIcon {
        get { return vipIcon.Value; }
        set { vipIcon.Value = value; }
    }

    /// <summary>
    /// The same king-table name is written to both KingTitle and KingName.
    /// </summary>
    public void SetData (PalaceHandler.RetBody_List.KingEntry kingData, string kingId) {
        class_Config_KingTable_hx.class_Entry_hx kingEntry = ConfigManager.Inst.config_KingTable.FindEntry (kingId);
        KingTitle = kingEntry.name;

        Name = kingData.name;
        // Vip is the level with a fixed prefix, so vip 3 gives "VIP3".
        Vip = string.Format ("VIP{0}", kingData.vip);
        KingName = kingEntry.name;
        Power = kingData.att.power;
        Force = kingData.att.force;
        Intelligence = kingData.att.intelligence;
        Political = kingData.att.political;
        Charm = kingData.att.charm;
        Id = kingData.id;

        // The rank name comes from the player level table, keyed by the entry's level.
        class_Config_PlayerLevelEntry_hx guanzhiEntry = ConfigManager.Inst.FindPlayerLevel (kingData.lev);
        GuanzhiName = guanzhiEntry.level_name;

        Intimacy = kingData.intimacy;
        GuanzhiExp = kingData.exp;

        // An unknown battle stage blanks the stage name instead of keeping the previous king's.
        class_Config_StageEntry_hx stageEntry = ConfigManager.Inst.FindStage (kingData.battle);
        if (stageEntry != null) {
            StageName = stageEntry.level_name;
        } else {
            StageName = string.Empty;
        }

        // With no VIP entry for the level the icon is cleared, so an earlier king's icon is not
        // left showing.
        class_Config_VipList_hx.class_Entry_hx userVip = ConfigManager.Inst.config_VipList.Find (kingData.vip);
        if (userVip != null) {
            VipIcon = userVip.icon;
        } else {
            VipIcon = null;
        }

        // The bust receives the king id as well as the icon and level.
        kingBust.SetData (kingData.iconId, kingData.lev, kingId);

    }
}
