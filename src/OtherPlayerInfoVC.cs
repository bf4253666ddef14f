/*
 * Shows another player's profile. SetData only stores the user and server ids, and the request is
 * sent from OnEnable, so SetData must be called before the object becomes active. The content
 * stays hidden until a successful reply arrives. SetContent maps that reply onto the bound
 * properties, using config tables for the rank, VIP, stage and title names. Players on the current
 * server are fetched with PlayerInfoHandler and others with WorldRoleHandler, whose reply has the
 * same body type.
 */
using M4u;
using System;
using UnityEngine;
using XLua;

///其他玩家 信息VM
[Hotfix]
public class OtherPlayerInfoVC : M4uContextMonoBehaviour {
    /// <summary>
    /// Set by SetData and read by SendRequest and SetContent; serverId holds the numeric server id
    /// as a string.
    /// </summary>
    string userId;
    string serverId;
    public BustVC bust;
    public GameObject contentRoot;

    private M4uProperty<string> playerName = new M4uProperty<string> ();
    private M4uProperty<string> guanzhiLevelName = new M4uProperty<string> ();
    private M4uProperty<int> vipLevel = new M4uProperty<int> ();
    private M4uProperty<string> vipName = new M4uProperty<string> ();
    private M4uProperty<string> serverName = new M4uProperty<string> ();
    private M4uProperty<string> id = new M4uProperty<string> ();
    private M4uProperty<long> power = new M4uProperty<long> ();
    private M4uProperty<long> force = new M4uProperty<long> ();
    private M4uProperty<long> intelligence = new M4uProperty<long> ();
    private M4uProperty<long> political = new M4uProperty<long> ();
    private M4uProperty<long> charm = new M4uProperty<long> ();
    private M4uProperty<string> union = new M4uProperty<string> ();
    private M4uProperty<long> exp = new M4uProperty<long> ();
    private M4uProperty<long> intimacy = new M4uProperty<long> ();
    private M4uProperty<string> campaign = new M4uProperty<string> ();
    private M4uProperty<string> title = new M4uProperty<string> ();
    private M4uProperty<string> shortUID = new M4uProperty<string> ();

    public string PlayerName {
        get { return playerName.Value; }
        set { playerName.Value = value; }
    }
    public string GuanzhiLevelName {
        get { return guanzhiLevelName.Value; }
        set { guanzhiLevelName.Value = value; }
    }
    public int VipLevel {
        get { return vipLevel.Value; }
        set { vipLevel.Value = value; }
    }
    public string VipName {
        get { return vipName.Value; }
        set { vipName.Value = value; }
    }
    public string ServerName {
        get { return serverName.Value; }
        set { serverName.Value = value; }
    }
    public string Id {
        get { return id.Value; }
        set { id.Value = value; }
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
    public string Union {
        get { return union.Value; }
        set { union.Value = value; }
    }
    public long Exp {
        get { return exp.Value; }
        set { exp.Value = value; }
    }
    public long Intimacy {
        get { return intimacy.Value; }
        set { intimacy.Value = value; }
    }
    public string Campaign {
        get { return campaign.Value; }
        set { campaign.Value = value; }
    }
    public string Title {
        get { return title.Value; }
        set { title.Value = value; }
    }
    public string ShortUID {
        get { return shortUID.Value; }
        set { shortUID.Value = value; }
    }

    public void SetData (string _userId, string _serverId = null) {
        userId = _userId;
        // A null or empty server id falls back to the current server, so SendRequest later takes
        // the local path.
        if (string.IsNullOrEmpty (_serverId)) {
            serverId = NetConfigManager.Inst.currentServerInfo.id.ToString ();
        } else {
            serverId = _serverId;
        }
    }

    void OnEnable () {
        // Old content is hidden on every enable and shown again only after a successful reply;
        // with no user id nothing is requested and it stays hidden.
        contentRoot.SetActive (false);
        if (!string.IsNullOrEmpty (userId)) {
            SendRequest ();
        }
    }

    void SendRequest () {
        // Matching the current server's id string picks the local handler; any other id, such as
        // "12" while on server 7, goes through the cross-server request with the id parsed to an
        // int.
        if (serverId == null || serverId == NetConfigManager.Inst.currentServerInfo.id.ToString ()) {
            PlayerInfoHandler fetcher = new PlayerInfoHandler (userId, (arg1, arg2) => {
                if (arg1) {
                    SetContent (arg2);
                    contentRoot.SetActive (true);
                }
            });
            fetcher.func_Send_hx();
        } else {
            WorldRoleHandler wfetcher = new WorldRoleHandler (userId, Convert.ToInt32 (serverId),
                (arg1, arg2) => {
                    // The cross-server reply is cast to the local reply type before its success
                    // flag is checked.
                    PlayerInfoHandler.RetBody retBody = (PlayerInfoHandler.RetBody) arg2;
                    if (arg1) {
                        SetContent (retBody);
                        contentRoot.SetActive (true);
                    }
                });
            wfetcher.func_Send_hx();
        }
    }

    void SetContent (PlayerInfoHandler.RetBody _data) {
        // The bust is drawn from the icon, rank level and king id before any text is set.
        bust.SetData (_data.iconId, _data.guanzhiLevel, _data.kingIdc);
        PlayerName = _data.recordName;

        // Missing rank config yields an empty name rather than keeping a previous player's; the
        // stage lookup below does the same.
        class_Config_PlayerLevelEntry_hx clientConfig_PlayerLevelEntry_hx = ConfigManager.Inst.FindPlayerLevel (_data.guanzhiLevel);
        if (clientConfig_PlayerLevelEntry_hx != null) {
            GuanzhiLevelName = clientConfig_PlayerLevelEntry_hx.level_name;
        } else {
            GuanzhiLevelName = string.Empty;
        }

        VipLevel = _data.vipLevel;

        VipName = ConfigManager.Inst.config_VipList.GetNameByLevel (_data.vipLevel);

        // The server id is parsed again here; a parse failure or an unknown server gives an empty
        // server name.
        try {
            int intServerId = Convert.ToInt32 (serverId);
            ServerInfo serverInfo = NetConfigManager.Inst.FindServerById (intServerId);
            if (serverInfo != null) {
                ServerName = serverInfo.name;
            } else {
                ServerName = string.Empty;
            }
        } catch (Exception) {
            ServerName = string.Empty;
        }

        Id = _data.uid;
        Power = _data.power;
        Force = _data.force;
        Intelligence = _data.intelligence;
        Political = _data.political;
        Charm = _data.charm;

        // An empty union shows the placeholder text.
        if (string.IsNullOrEmpty (_data.union)) {
            Union = "暂缺";
        } else {
            Union = _data.union;
        }

        Exp = _data.guanzhiExp;
        Intimacy = _data.intimacySn;
        // The shortened id is derived from the same uid shown in Id.
        ShortUID = CommonFunctions.TrimUID (_data.uid);

        class_Config_StageEntry_hx stageConfig = ConfigManager.Inst.FindStage (_data.stage);
        if (stageConfig != null) {
            Campaign = stageConfig.level_name;
        } else {
            Campaign = string.Empty;
        }

        // No king id shows the no-title text; a king id absent from the king table leaves Title as
        // the last call set it.
        if (!string.IsNullOrEmpty (_data.kingIdc)) {
            class_Config_KingTable_hx.class_Entry_hx kingEntry = ConfigManager.Inst.config_KingTable.FindEntry (_data.kingIdc);
            if (kingEntry != null) {
                Title = kingEntry.name;
            }
        } else {
            Title = "无称号";
        }
    }
}
