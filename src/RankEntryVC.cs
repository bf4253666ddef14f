/*
 * Fills one leaderboard row from several kinds of ranking data. Each SetData overload maps its
 * source to the bound properties. SetRank and SetColor share a zero-based rank, so overloads that
 * get a one-based rank subtract 1 first. OnEnable decides whether a server area is shown, and the
 * click handlers open another player's details using the uid fields stored by SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using M4u;
using XLua;

[Hotfix]
public class RankEntryVC : M4uContextMonoBehaviour
{
    public enum EEntityType
    {
        Person,
        Union,
    }

    public EEntityType entityType;

    /// <summary>
    /// Player id used by OnClick_ShowPlayerDetail; an empty value makes that click do nothing.
    /// </summary>
    private string uid;
    private RankHandler.RetBody_Get.RankEntry data;
    /// <summary>
    /// Server id and player uid, set only by the yamen rank overload and read by OnClick_name.
    /// </summary>
    private string idname;
    private string uidname;
    
    public M4uProperty<string> rank = new M4uProperty<string>();
    public M4uProperty<string> name = new M4uProperty<string>();
    public M4uProperty<long> score = new M4uProperty<long>();
    public M4uProperty<string> idc = new M4uProperty<string>();
    public M4uProperty<string> stageName = new M4uProperty<string>();
    M4uProperty<Color> rankColor = new M4uProperty<Color>();
    public M4uProperty<long> score2 = new M4uProperty<long>();
    M4uProperty<string> area = new M4uProperty<string>();
    M4uProperty<bool> isarea = new M4uProperty<bool>();

    public bool Isarea
    {
        get { return isarea.Value; }
        set { isarea.Value = value; }
    }

    public string Area
    {
        get { return area.Value; }
        set { area.Value = value; }
    }

    public string Rank
    {
        get { return rank.Value; }
        set { rank.Value = value; }
    }

    public string Name
    {
        get { return name.Value; }
        set { name.Value = value; }
    }

    public long Score
    {
        get { return score.Value; }
        set { score.Value = value; }
    }

    public long Score2
    {
        get { return score2.Value; }
        set { score2.Value = value; }
    }

    public string Idc
    {
        get { return idc.Value; }
        set { idc.Value = value; }
    }

    public string StageName
    {
        get { return stageName.Value; }
        set { stageName.Value = value; }
    }

    public Color RankColor
    {
        get { return rankColor.Value; }
        set { rankColor.Value = value; }
    }

    /// <summary>
    /// Colours for zero-based ranks 0, 1 and 2, with otherRankColor for everything else.
    /// </summary>
    public Color rank1Color = Color.red;
    public Color rank2Color = Color.yellow;
    public Color rank3Color = Color.green;
    public Color otherRankColor = Color.white;

    public void SetData(RankHandler.RetBody_Get.RankEntry entry)
    {
        uid = entry.uid;
        data = entry;
        SetRank(entry.rank);
        SetColor(entry.rank);
        Name = entry.recordName;
        Score = entry.score;
        Idc = CommonFunctions.GetIdcName(entry.guanzhiLevel, entry.kingIdc);
        // The stage name comes from the score, not from the entry.
        StageName = GetStageName(Score);
    }

    /// <summary>
    /// Turns a zero-based rank into display text: 0 gives "1" and 999 gives "1000". 1000 or more
    /// gives "1000+", and so does -1, because counting becomes 0.
    /// </summary>
    void SetRank(int originRank)
    {
        int counting = originRank + 1;
        if (counting > 1000 || counting <= 0)
        {
            Rank = "1000+";
        }
        else
        {
            Rank = counting.ToString();
        }
    }

    public void SetData(int _rank, string _name, string _id, long _score)
    {
        SetRank(_rank);
        SetColor(_rank);
        Name = _name;
        uid = _id;
        Score = _score;
    }

    /// <summary>
    /// Row for the player's own union: the name stays empty and uid takes the union map id from the
    /// record.
    /// </summary>
    public void SetDataForMyUnion(int _rank, long _score)
    {
        SetRank(_rank);
        SetColor(_rank);
        Name = string.Empty;
        uid = RecordManager.rec.LMMap.id.ToString();
        Score = _score;
    }

    /// <summary>
    /// Row for the local player, taking name and level from RecordManager.rec and rank and score
    /// from the response extension.
    /// </summary>
    public void SetData(RankHandler.RetBody_Get.Extension entry)
    {
        SetRank(entry.rank);
        SetColor(entry.rank);
        Name = RecordManager.rec.recordName;
        Score = entry.score;
        class_Config_PlayerLevelEntry_hx pLevel = ConfigManager.Inst.FindPlayerLevel(RecordManager.rec.guanzhiLevel);
        Idc = pLevel.level_name;
        Idc = CommonFunctions.GetIdcName(RecordManager.rec.guanzhiLevel, string.Empty);
        StageName = GetStageName(Score);
    }

    void OnEnable()
    {
        // When the yamen kf value is 0, the area label shows the current server id; otherwise the
        // area is hidden.
        if (CommonObjects.Inst.yamen.Component.kf == 0)
        {
            Isarea = true;
            Area = NetConfigManager.Inst.currentServerInfo.id.ToString();
        }
        else
        {
            Isarea = false;
        }
    }

    public void SetData(YamenHandler.class_RetBody_Rank_hx.class_RankEntry_hx entry)
    {
        SetRank(entry.rank);
        SetColor(entry.rank);
        Name = entry.recordName;
        uidname = entry.uid;
        Score = entry.score;
        // Entries without a server id show the level name. Entries with one show the server id
        // followed by a suffix and keep it for OnClick_name.
        if (string.IsNullOrEmpty(entry.serverid))
        {
            Idc = CommonFunctions.GetIdcName(entry.guanzhiLevel, entry.kingIdc);


        }
        else
        {
            Idc = entry.serverid + "区";
            idname = entry.serverid;
        }
        StageName = GetStageName(Score);
    }

    public void SetData(YamenHandler.class_RetBody_Rank_hx.class_Extension_hx entry)
    {
        SetRank(entry.rank);
        SetColor(entry.rank);
        Name = RecordManager.rec.recordName;
        Score = entry.score;
        class_Config_PlayerLevelEntry_hx pLevel = ConfigManager.Inst.FindPlayerLevel(RecordManager.rec.guanzhiLevel);
        Idc = pLevel.level_name;
        Idc = CommonFunctions.GetIdcName(RecordManager.rec.guanzhiLevel, string.Empty);
        StageName = GetStageName(Score);
    }

    /// <summary>
    /// _rank is one-based here: _rank 1 becomes 0, so the row shows "1" in rank1Color. Score2 holds
    /// the second number, gx.
    /// </summary>
    public void SetData(int _rank, class_Record_UnionBossMapEntry_hx.class_RankEntry_hx entry)
    {
        SetRank(_rank - 1);
        SetColor(_rank - 1);
        Name = entry.name;
        Score = entry.hurt;
        Score2 = entry.gx;
    }

    public void SetData(int _rank, string _uid,Record_PartyMap.class_VisitorEntry_hx visitor)
    {
        SetRank(_rank - 1);
        SetColor(_rank - 1);
        Name = visitor.recordName;
        Score = visitor.score;
        uid = _uid;
    }

    /// <summary>
    /// _id is used as a zero-based rank as it stands.
    /// </summary>
    public void SetData(int _id,class_Record_PartyInst_hx.class_SeatInfo_hx _seatRec)
    {
        SetRank(_id);
        SetColor(_id);
        Name = _seatRec.recordName;
        Score = _seatRec.score;
        uid = _seatRec.uid;
    }

    void SetColor(int _rank)
    {
        if (_rank == 0)
        {
            RankColor = rank1Color;
        }
        else if (_rank == 1)
        {
            RankColor = rank2Color;
        }
        else if (_rank == 2)
        {
            RankColor = rank3Color;
        }
        else
        {
            RankColor = otherRankColor;
        }
    }

    /// <summary>
    /// Uses the hundreds of the score as the stage key; score 250 gives key 2, looked up with
    /// FindStage(2, 1). An empty string is returned when no entry matches.
    /// </summary>
    string GetStageName(long score)
    {
        int keyIndex = (int)(score / 100);
        class_Config_StageEntry_hx entry = ConfigManager.Inst.FindStage(keyIndex, 1);
        if (entry != null)
        {
            return entry.level_name;
        }
        return string.Empty;
    }

    public void OnClick()
    {
        OnClick_ShowPlayerDetail();
    }

    public void OnClick_ShowPlayerDetail()
    {
        if (string.IsNullOrEmpty(uid))
            return;
        CommonObjects.Inst.otherPlayer.Component.SetData(uid, null);
        CommonObjects.Inst.otherPlayer.Inst.SetActive(true);
    }

    public void OnClick_ShowUnionDetail()
    {
    }

    /// <summary>
    /// Only acts when kf is 0, passing the uid and server id stored by the yamen overload.
    /// </summary>
    public void OnClick_name()
    {
        if (CommonObjects.Inst.yamen.Component.kf == 0)
        {
            CommonObjects.Inst.otherPlayer.Component.SetData(uidname, idname);
            CommonObjects.Inst.otherPlayer.Inst.SetActive(true);
        }
    }
}
