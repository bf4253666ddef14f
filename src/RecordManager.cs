/*
 * Keeps the player's main record and session data filled in by other code (union, ranks, mail,
 * parties, events, the selected hero) on one scene-level singleton, reached through Inst or the
 * static rec shortcut. After changing data, callers use func_UpdateRecord_hx,
 * func_UpdateUnionRecord_hx or UpdateTaskRecord to fire the matching delegate for its subscribers.
 * Resource changes arrive as name-keyed dictionaries, which func_SetRes_hx and func_SetAddRes_hx
 * pass to func_SetPlayerRec_hx, and that method writes same-named public fields of the record by
 * reflection. Most lookups read playerRecord without a null check, so a record must be assigned
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

[XLua.Hotfix]
public class RecordManager : MonoBehaviour
{
    /// <summary>
    /// Backing store for playerRecord; it is null until a record is assigned and again after
    /// func_ClearRecord_hx.
    /// </summary>
    private class_PlayerRecord_Main_hx _playerRecord;
    private static RecordManager _sInst = null;

    [HideInInspector]
    public Dictionary<string, RankHandler.RetBody_Get> activityRankInfo = new Dictionary<string, RankHandler.RetBody_Get>();
    [HideInInspector]
    public GVG gvg;
    [HideInInspector]
    public class_Record_UnionBase_hx unionBaseData;
    [HideInInspector]
    public List<class_Record_UnionMember_Detail_hx> unionMemberDetailData;
    [HideInInspector]
    public class_Record_UnionBossMapEntry_hx currentUnionBoss; //可能为null
    [HideInInspector]
    public class_Record_ActivityRunLog_hx activityRunLog;
    [HideInInspector]
    public Dictionary<string, class_Record_Notify_hx> notifyData;
    [HideInInspector]
    public Dictionary<string, class_Bulletin_hx> bulletin;
    [HideInInspector]
    public List<class_Record_UnionLogEntry_hx> unionLog;
    [HideInInspector]
    public Dictionary<string, class_Record_UnionBossMapEntry_hx> unionBossMap;
    [HideInInspector]
    public bool needShowNotify = false;
    [HideInInspector]
    public bool needTutorial;
    [HideInInspector]
    public Dictionary<string, long> marryFailedChildren;
	
    [HideInInspector]
    public Dictionary<string, class_Record_XgsrEvent_hx> xgsrEventList;
    /// <summary>
    /// Selects the entry in xgsrEventList and in rec.XgsrPersonalData; a null or empty id makes
    /// both lookup properties return null.
    /// </summary>
    [HideInInspector]
    public string currentEventId;
    [HideInInspector]
    public XGSRHandler.XGSRRankInfo currentXGSRRankData;

    [HideInInspector]
    public string currentLoopActivityRankReward;
    [HideInInspector]
    public string currentLoopDailyChargeReward;
    [HideInInspector]
    public string currentLoopActivityTaskGroup;
    [HideInInspector]
    public string currentShopMallGroup;

    /// <summary>
    /// func_ClearRecord_hx empties this list in place with Clear, so any other reference to it also
    /// sees the emptied list.
    /// </summary>
    public List<class_Config_KingTable_hx.class_Entry_hx> KingList = new List<class_Config_KingTable_hx.class_Entry_hx>();
    [HideInInspector]
    public List<string> newUnlockHero = new List<string>();

    [HideInInspector]
    public List<class_Record_Mail_hx> mailbox;

    [HideInInspector]
    public Dictionary<string, YamenHandler.class_RetBody_DefenseMsg_hx> yamenDefenseMsgs;
    [HideInInspector]
    public Dictionary<string, YamenActivityHandler.class_RetBody_DefenseMsg_hx> KF_yamenDefenseMsgs;

    public delegate void RecordObserver();
    [HideInInspector]
    public RecordObserver onRecordChange;
    [HideInInspector]
    public RecordObserver onUnionRecardChange;
    [HideInInspector]
    public RecordObserver onTaskRecordChange;

    [HideInInspector]
    public string currentHeroId;
    [HideInInspector]
    public class_Record_Hero_hx currentHeroRecord;
    [HideInInspector]
    public class_Config_HeroEntry_hx currentHeroConfig;

    [HideInInspector]
    public bool newChild;

    [HideInInspector]
    public PlotHandler.RetBody_enter.Add gourdinRankReward;
    [HideInInspector]
    public int gourdianRank = -1; //gourdin上前端所处的排名，未上过榜的为-1
    [HideInInspector]
    public PlotHandler.RetBody_Gourdin_Log gourdinLog;

    [HideInInspector]
    public class_Record_PartyInst_hx myOwnParty;
    [HideInInspector]
    public class_Record_PartyEnd_hx partyEndInfo;
    [HideInInspector]
    public List<class_Record_PartyInst_hx> partyList;

    [HideInInspector]
    public bool isShow = false;

    /// <summary>
    /// Returns the cached instance, or else searches active objects for an existing RecordManager,
    /// or else creates a new GameObject carrying one, so the getter does not return null. Unity's
    /// overloaded null comparison also treats a destroyed cached instance as null, which triggers
    /// the search again.
    /// </summary>
    public static RecordManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = FindObjectOfType(typeof(RecordManager)) as RecordManager;
            }
            if (_sInst == null)
            {
                GameObject go = new GameObject("RecordManager");

                _sInst = go.AddComponent<RecordManager>();

                Debug.Log("Could not locate an RecordManager object. It was Generated Automaticly.");
            }
            return _sInst;
        }
    }

    [HideInInspector]
    public class_PlayerRecord_Main_hx playerRecord
    {
        get { return _playerRecord; }
        set { _playerRecord = value; }
    }

    /// <summary>
    /// 当前楚留香活动响应数据
    /// </summary>
    [HideInInspector]
    public class_Record_XgsrEvent_hx currentXGSREvent
    {
        get
        {
            if (string.IsNullOrEmpty(currentEventId))
            {
                return null;
            }

            if (xgsrEventList.ContainsKey(currentEventId))
            {
                return xgsrEventList[currentEventId];
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// 当前楚留香活动个人数据
    /// </summary>
    [HideInInspector]
    public class_Record_XgsrPersonalData_hx currentXGSRPersonalData
    {
        // Same lookup as currentXGSREvent but against rec.XgsrPersonalData, so it also needs a
        // loaded player record whenever an event id is set.
        get
        {
            if (string.IsNullOrEmpty(currentEventId))
            {
                return null;
            }

            if (rec.XgsrPersonalData.ContainsKey(currentEventId))
            {
                return rec.XgsrPersonalData[currentEventId];
            }
            else
            {
                return null;
            }
        }
    }




    /// <summary>
    /// Most references become null, while activityRankInfo and newUnlockHero get new empty
    /// instances and KingList is emptied in place. Flags become false, currentHeroId becomes empty
    /// and gourdianRank returns to -1, and the yamen component's kf is set back to YamenKF.Yamen.
    /// Subscribed delegates stay attached and no notification fires.
    /// </summary>
    public void func_ClearRecord_hx()
    {
        gourdinLog = null;
        gvg = null;
        CommonObjects.Inst.yamen.Component.kf = YamenKF.Yamen;
        _playerRecord = null;
        bulletin = null;
        unionBaseData = null;
        unionMemberDetailData = null;
        currentUnionBoss = null;
        activityRunLog = null;
        activityRankInfo = new Dictionary<string, RankHandler.RetBody_Get>();
        notifyData = null;
        unionLog = null;
        unionBossMap = null;
        needShowNotify = false;
        needTutorial = false;
        marryFailedChildren = null;
        newUnlockHero = new List<string>();
        KingList.Clear();
        currentLoopActivityRankReward = null;
        currentLoopDailyChargeReward = null;
        currentLoopActivityTaskGroup = null;
        currentShopMallGroup = null;
        mailbox = null;
        yamenDefenseMsgs = null;

        currentEventId = null;

        currentHeroId = string.Empty;
        currentHeroRecord = null;
        currentHeroConfig = null;

        newChild = false;

        gourdinRankReward = null;
        gourdianRank = -1;
        gourdinLog = null;

        myOwnParty = null;
        partyEndInfo = null;
        partyList = null;
    }

    /// <summary>
    /// Static shortcut to Inst.playerRecord. Reading it can create the manager through Inst, and it
    /// is null until a record is assigned.
    /// </summary>
    public static class_PlayerRecord_Main_hx rec
    {
        get
        {
            return Inst.playerRecord;
        }
    }

    /// <summary>
    /// Always stores the id and looks up its config. The hero record is replaced only when heroMap
    /// contains the id, otherwise currentHeroRecord keeps its previous value. Needs a loaded
    /// playerRecord.
    /// </summary>
    public void func_SetCurrentHero_hx(string heroId)
    {
        currentHeroId = heroId;
        if (playerRecord.heroMap.ContainsKey(heroId))
        {
            currentHeroRecord = playerRecord.heroMap[heroId];
        }
        currentHeroConfig = ConfigManager.Inst.FindHero(heroId);
    }

    /// <summary>
    /// The null check lets an update run when nothing has subscribed; subscribers run in the order
    /// they were added.
    /// </summary>
    public void func_UpdateRecord_hx()
    {
        if (onRecordChange != null) { onRecordChange(); }
    }

    public void func_UpdateUnionRecord_hx()
    {
        if (onUnionRecardChange != null) { onUnionRecardChange(); }
    }

    public void UpdateTaskRecord()
    {
        if (onTaskRecordChange != null) { onTaskRecordChange(); }
    }

    /// <summary>
    /// Unlike most lookups here, this one tolerates a missing record and returns null for it, as it
    /// does for an unknown hero id.
    /// </summary>
    public class_Record_Hero_hx func_FindHeroRecord_hx(string heroId)
    {
        if (playerRecord != null && playerRecord.heroMap.ContainsKey(heroId))
        {
            return playerRecord.heroMap[heroId];
        }
        return null;
    }

    /// <summary>
    /// Writes an absolute count through the indexer and adds the prop if it is new;
    /// func_ModPropsName_hx instead applies a change.
    /// </summary>
    public void func_SetProps_hx(string _id, int _num)
    {
        Inst.playerRecord.propsMap[_id] = _num;
    }

    public void func_SetProps_hx(Dictionary<string, int> props)
    {
        if (props != null)
        {
            foreach (KeyValuePair<string, int> pair in props)
            {
                Inst.playerRecord.propsMap[pair.Key] = pair.Value;
            }
        }
    }

    /// <summary>
    /// TryGetValue leaves ret at 0 for an unknown prop, so missing props read as zero.
    /// </summary>
    public int func_GetPropsNumber_hx(string id)
    {
        int ret = 0;
        playerRecord.propsMap.TryGetValue(id, out ret);
        return ret;
    }
    /// <summary>
    /// Entries replace record values. The key "green" is handled apart: its value is narrowed to
    /// int and written to rec.yamenMap.green and rec.gvgMap.green where those exist, then removed
    /// from the caller's dictionary before the reflection pass. Example: {green: 5, gold: 100} sets
    /// both green fields to 5, leaves the caller holding {gold: 100}, and sets a field named gold
    /// to 100 if the record has one.
    /// </summary>
    public void func_SetRes_hx(Dictionary<string, long> res)
    {
        if (res == null)
        {
            return;
        }

        if (res.ContainsKey("green"))
        {
            if (rec.yamenMap != null)
            {
                // In the default unchecked context the cast keeps only the low 32 bits, so values
                // beyond int range wrap.
                rec.yamenMap.green = (int)res["green"];
            }
            if (rec.gvgMap != null)
            {
                rec.gvgMap.green = (int)res["green"];
            }
            res.Remove("green");
        }
        func_SetPlayerRec_hx(res, false);
    }

    /// <summary>
    /// Adds each value to the matching record field. A null dictionary returns at once; a non-empty
    /// one first plays the add-resource sound, while an empty one plays nothing and changes
    /// nothing.
    /// </summary>
    public void func_SetAddRes_hx(Dictionary<string, long> addRes)
    {
        if (addRes == null)
        {
            return;
        }

        if (addRes != null && addRes.Count > 0)
        {
            UISoundHelper.Inst.PlayAddResAC();
        }

        func_SetPlayerRec_hx(addRes, true);
    }

    /// <summary>
    /// For each key, looks up a public instance field of that exact name on the record's runtime
    /// type and skips keys with no such field. In add mode the current value is unboxed as long, so
    /// a field of another type makes that cast throw. Example: a field holding 100 with a pair
    /// value of 30 becomes 130 when isAdd is true and 30 when it is false. dict must not be null,
    /// which the two callers in this class check.
    /// </summary>
    public void func_SetPlayerRec_hx(Dictionary<string, long> dict, bool isAdd)
    {
        foreach (KeyValuePair<string, long> pair in dict)
        {
            class_PlayerRecord_Main_hx robj = Inst.playerRecord;
            FieldInfo fi = robj.GetType().GetField(pair.Key);
            if (fi != null)
            {
                if (isAdd)
                {
                    object o = fi.GetValue(robj);
                    fi.SetValue(robj, (long)o + pair.Value);
                }
                else
                {
                    fi.SetValue(robj, pair.Value);
                }
            }
        }
    }

    /// <summary>
    /// Generic form for any object. Each key names a public field that receives the value directly,
    /// with no add mode; unmatched keys are skipped, and the field type must accept a T.
    /// </summary>
    public void SetRecFeild<T>(object obj, Dictionary<string, T> dict)
    {
        foreach (var pair in dict)
        {
            FieldInfo fi = obj.GetType().GetField(pair.Key);
            if (fi != null)
            {
                fi.SetValue(obj, pair.Value);
            }
        }
    }

    /// <summary>
    /// seatId is used as a list index, and ids at or past the end return null. Example: with three
    /// seats, id 2 gives the third seat and id 3 gives null.
    /// </summary>
    public class_Record_CollegeSeat_hx func_FindSeatRec_hx(int seatId)
    {
        List<class_Record_CollegeSeat_hx> seatMap = playerRecord.collegeMap.seatMap;
        if (seatId < seatMap.Count)
        {
            return seatMap[seatId];
        }
        return null;
    }

    public bool IsHeroInCollege(string heroId)
    {
        List<class_Record_CollegeSeat_hx> seats = playerRecord.collegeMap.seatMap;
        for (int i = 0; i < seats.Count; i++)
        {
            if (seats[i].id == heroId)
            {
                return true;
            }
        }
        return false;
    }

    public Record_Wife FindWife(string wifeId)
    {
        Dictionary<string, Record_Wife> wifeMap = playerRecord.wifeMap;
        Record_Wife wifeRec = null;
        if (wifeMap.ContainsKey(wifeId))
        {
            wifeRec = wifeMap[wifeId];
        }
        return wifeRec;
    }

    public class_Record_Child_hx func_FindChild_hx(string childId)
    {
        class_Record_Child_hx childRec = null;
        Dictionary<string, class_Record_Child_hx> childMap = playerRecord.chidrenMap;
        if (childMap.ContainsKey(childId))
        {
            childRec = childMap[childId];
        }
        return childRec;
    }

    /// <summary>
    /// 不保证返回值，可能为null
    /// </summary>
    public class_Record_ChildSeatMap_hx.class_Record_ChildSeat_hx func_FindChildSeat_hx(string childId)
    {
        class_Record_ChildSeatMap_hx.class_Record_ChildSeat_hx seat = null;
        if (playerRecord.chidrenSeatMap.map.ContainsKey(childId))
        {
            seat = playerRecord.chidrenSeatMap.map[childId];
        }
        return seat;
    }

    public class_Record_UnionMember_hx func_FindUnionMemberBaseInfo_hx(string _uid)
    {
        class_Record_UnionMember_hx result = null;

        if (unionMemberDetailData != null)
        {
            for (int i = 0; i < unionMemberDetailData.Count; i++)
            {
                if (unionMemberDetailData[i].uid == _uid)
                {
                }
            }
        }

        // The result comes from unionBaseData.palyerInfo: the first member whose uid matches, or
        // null when there is no base data or no match.
        if (unionBaseData != null)
        {
            for (int i = 0; i < unionBaseData.palyerInfo.Count; i++)
            {
                if (unionBaseData.palyerInfo[i].uid == _uid)
                {
                    result = unionBaseData.palyerInfo[i];
                    break;
                }
            }
        }

        return result;
    }

    public class_Record_UnionMember_Detail_hx func_FindUnionMemberDetailData_hx(string uid)
    {
        class_Record_UnionMember_Detail_hx result = null;
        if (unionMemberDetailData != null)
        {
            for (int i = 0; i < unionMemberDetailData.Count; i++)
            {
                if (unionMemberDetailData[i].uid == uid)
                {
                    return unionMemberDetailData[i];
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Maps rec.fuliMap.fistPayReward to a status: -1 gives InProgress, 0 gives RewardReceived, and
    /// any other value gives Complete.
    /// </summary>
    public TaskStatus func_CheckFirstPayFuliAvailable_hx()
    {
        TaskStatus ret = TaskStatus.Complete;
        if (rec.fuliMap.fistPayReward == -1)
        {
            ret = TaskStatus.InProgress;
        }
        else if (rec.fuliMap.fistPayReward == 0)
        {
            ret = TaskStatus.RewardReceived;
        }
        else
        {
            ret = TaskStatus.Complete;
        }
        return ret;
    }

    /// <summary>
    /// Scans every VIP config entry and skips entries with neither a menke nor a wife value.
    /// Returns true at the first level whose status is Complete.
    /// </summary>
    public bool func_CheckAnyVipFuliAvailable_hx()
    {
        class_Config_VipList_hx.class_Entry_hx[] fuliList = ConfigManager.Inst.config_VipList.array;
        for (int i = 0; i < fuliList.Length; i++)
        {
            if (string.IsNullOrEmpty(fuliList[i].menke) && string.IsNullOrEmpty(fuliList[i].wife))
            {
                continue;
            }

            if (func_CheckVIPFuliAvailable_hx(fuliList[i].lv) == TaskStatus.Complete)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks run in order. The level already in vipReward, the entry's menke hero already in
    /// heroMap, or the entry's wife present with islock equal to 1 each give RewardReceived.
    /// Otherwise a player vipLevel at or above the level gives Complete, and anything else gives
    /// InProgress. Example: for level 3 with nothing owned or claimed, a player at level 5 gets
    /// Complete and one at level 2 gets InProgress. confRec is used without a null check, so the
    /// level must exist in the config.
    /// </summary>
    public TaskStatus func_CheckVIPFuliAvailable_hx(int _vipLevel)
    {
        TaskStatus ret = TaskStatus.Complete;
        class_Config_VipList_hx.class_Entry_hx confRec = ConfigManager.Inst.config_VipList.Find(_vipLevel);

        if (rec.fuliMap.vipReward.Contains(_vipLevel))
        {
            ret = TaskStatus.RewardReceived;
        }
        else if (!string.IsNullOrEmpty(confRec.menke) && rec.heroMap.ContainsKey(confRec.menke))
        {
            ret = TaskStatus.RewardReceived;
        }
        else if (!string.IsNullOrEmpty(confRec.wife) && rec.wifeMap.ContainsKey(confRec.wife) && rec.wifeMap[confRec.wife].islock == 1)
        {
            ret = TaskStatus.RewardReceived;
        }
        else if (rec.vipLevel >= _vipLevel)
        {
            ret = TaskStatus.Complete;
        }
        else
        {
            ret = TaskStatus.InProgress;
        }
        return ret;
    }

    /// <summary>
    /// Copies heroMap's keys, looks up each hero's config and counts those whose hero_type matches;
    /// returns 0 when no record is loaded. Each owned hero id needs a config entry, since the
    /// lookup result is read directly.
    /// </summary>
    public int func_GetUnlockedHeroNumberByHeroType_hx(int _heroType)
    {
        int ret = 0;
        if (rec != null)
        {
            List<string> unlockedHeroIdList = new List<string>(rec.heroMap.Keys);
            for (int i = 0; i < unlockedHeroIdList.Count; i++)
            {
                class_Config_HeroEntry_hx hRec = ConfigManager.Inst.FindHero(unlockedHeroIdList[i]);
                if (hRec.hero_type == _heroType)
                {
                    ret += 1;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Applies a signed change: an existing count gets the change with a floor of 0, and a missing
    /// prop is added only for a positive change. Example: 3 with -5 gives 0, missing with -2 does
    /// nothing, and missing with +4 gives 4.
    /// </summary>
    public void func_ModPropsName_hx(string _propId, int _number)
    {
        if (rec.propsMap.ContainsKey(_propId))
        {
            rec.propsMap[_propId] = Mathf.Max(0, rec.propsMap[_propId] + _number);
        }
        else if (_number > 0)
        {
            rec.propsMap.Add(_propId, _number);
        }
    }
}
