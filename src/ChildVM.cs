/*
 * Builds a bindable snapshot of one child from records and configs for M4u views. SetData stores
 * the id and calls OnChange, which looks up the child, its mother, its seat and its identity
 * entry, then copies their fields into the properties. The constructor also routes every record
 * change to OnChange. Between refreshes, UpdateCountDown (called each frame by ChildVC) adds
 * recovered energy locally and formats the time until the next point. The static helpers pick the
 * portrait sprite from the mode, sex, id and identity code.
 */
using M4u;
using System;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class ChildVM : M4uContext
{
    /// <summary>
    /// Current child record; public so that ChildVC can read raw attributes from it.
    /// </summary>
    public class_Record_Child_hx rec;
    Config_WifeTable.Entry momCfg;
    Record_Wife momRec;
    /// <summary>
    /// Seat record. When it is null, the seat-derived properties are not updated and
    /// UpdateCountDown returns at once.
    /// </summary>
    class_Record_ChildSeatMap_hx.class_Record_ChildSeat_hx seatRec;
    class_Config_ChildPickTable_hx.Entry idcCfg;

    /// <summary>
    /// Recovery interval from DF_CHIDREN_REFRENSH; UpdateCountDown uses it in integer division, so
    /// it must be non-zero.
    /// </summary>
    int refreshDuration;
    bool inited;
    /// <summary>
    /// Seat time used as the recovery origin, plus the time of the last refresh or tick; their gap
    /// decides how many intervals were already counted.
    /// </summary>
    long startRecoverTime;
    long lastUpdateTime;
    
    public M4uProperty<string> momName = new M4uProperty<string>();
    public M4uProperty<int> momIntymacy = new M4uProperty<int>();
    public M4uProperty<string> name = new M4uProperty<string>();
    public M4uProperty<int> level = new M4uProperty<int>();
    public M4uProperty<int> maxLevel = new M4uProperty<int>();
    public M4uProperty<long> power = new M4uProperty<long>();
    public M4uProperty<long> force = new M4uProperty<long>();
    public M4uProperty<long> intelligence = new M4uProperty<long>();
    public M4uProperty<long> political = new M4uProperty<long>();
    public M4uProperty<long> charm = new M4uProperty<long>();
    public M4uProperty<Sprite> drawTexture = new M4uProperty<Sprite>();
    public M4uProperty<int> energy = new M4uProperty<int>();
    public M4uProperty<int> maxEnergy = new M4uProperty<int>();
    public M4uProperty<string> countDown = new M4uProperty<string>();
    public M4uProperty<int> exp = new M4uProperty<int>();
    public M4uProperty<int> maxExp = new M4uProperty<int>();
    public M4uProperty<SexType> sex = new M4uProperty<SexType>();
    public M4uProperty<ChildMode> childMode = new M4uProperty<ChildMode>();
    public M4uProperty<bool> isEnergyFull = new M4uProperty<bool>();
    public M4uProperty<bool> isLevelMax = new M4uProperty<bool>();
    public M4uProperty<string> idcName = new M4uProperty<string>();
    public M4uProperty<MatchTypeDef> matchType = new M4uProperty<MatchTypeDef>();
    public M4uProperty<string> matchTargetName = new M4uProperty<string>();
    public M4uProperty<long> startApplyTime = new M4uProperty<long>();
    public M4uProperty<long> lastAdvertiseTime = new M4uProperty<long>();
    public M4uProperty<string> father = new M4uProperty<string>();

    public M4uProperty<string> marryItem = new M4uProperty<string>();
    public M4uProperty<int> marryGold = new M4uProperty<int>();
    
    public string MomName
    {
        get
        {
            return momName.Value;
        }
        set
        {
            momName.Value = value;
        }
    }
    public int MomIntymacy
    {
        get
        {
            return momIntymacy.Value;
        }
        set
        {
            momIntymacy.Value = value;
        }
    }
    public string Name
    {
        get
        {
            return name.Value;
        }
        set
        {
            name.Value = value;
        }
    }
    public int Level
    {
        get
        {
            return level.Value;
        }
        set
        {
            level.Value = value;
        }
    }
    public int MaxLevel
    {
        get
        {
            return maxLevel.Value;
        }
        set
        {
            maxLevel.Value = value;
        }
    }
    public long Power
    {
        get
        {
            return power.Value;
        }
        set
        {
            power.Value = value;
        }
    }
    public long Force
    {
        get
        {
            return force.Value;
        }
        set
        {
            force.Value = value;
        }
    }
    public long Intelligence
    {
        get
        {
            return intelligence.Value;
        }
        set
        {
            intelligence.Value = value;
        }
    }
    public long Political
    {
        get
        {
            return political.Value;
        }
        set
        {
            political.Value = value;
        }
    }
    public long Charm
    {
        get
        {
            return charm.Value;
        }
        set
        {
            charm.Value = value;
        }
    }
    public Sprite DrawTexture
    {
        get
        {
            return drawTexture.Value;
        }
        set
        {
            drawTexture.Value = value;
        }
    }
    public int Energy
    {
        get
        {
            return energy.Value;
        }
        set
        {
            energy.Value = value;
        }
    }
    public int MaxEnergy
    {
        get
        {
            return maxEnergy.Value;
        }
        set
        {
            maxEnergy.Value = value;
        }
    }
    public string CountDown
    {
        get
        {
            return countDown.Value;
        }
        set
        {
            countDown.Value = value;
        }
    }
    public int Exp
    {
        get
        {
            return exp.Value;
        }
        set
        {
            exp.Value = value;
        }
    }
    public int MaxExp
    {
        get
        {
            return maxExp.Value;
        }
        set
        {
            maxExp.Value = value;
        }
    }
    public SexType Sex
    {
        get
        {
            return sex.Value;
        }
        set
        {
            sex.Value = value;
        }
    }
    public ChildMode ChildMode
    {
        get
        {
            return childMode.Value;
        }
        set
        {
            childMode.Value = value;
        }
    }
    public bool IsEnergyFull
    {
        get
        {
            return isEnergyFull.Value;
        }
        set
        {
            isEnergyFull.Value = value;
        }
    }
    public bool IsLevelMax
    {
        get
        {
            return isLevelMax.Value;
        }
        set
        {
            isLevelMax.Value = value;
        }
    }
    public string IdcName
    {
        get
        {
            return idcName.Value;
        }
        set
        {
            idcName.Value = value;
        }
    }
    public MatchTypeDef MatchType
    {
        get
        {
            return matchType.Value;
        }
        set
        {
            matchType.Value = value;
        }
    }
    public string MatchTargetName
    {
        get
        {
            return matchTargetName.Value;
        }
        set
        {
            matchTargetName.Value = value;
        }
    }
    public long StartApplyTime
    {
        get
        {
            return startApplyTime.Value;
        }
        set
        {
            startApplyTime.Value = value;
        }
    }
    public long LastAdvertiseTime
    {
        get
        {
            return lastAdvertiseTime.Value;
        }
        set
        {
            lastAdvertiseTime.Value = value;
        }
    }

    public string Father
    {
        get
        {
            return father.Value;
        }
        set
        {
            father.Value = value;
        }
    }

    public string MarryItem
    {
        get
        {
            return marryItem.Value;
        }
        set
        {
            marryItem.Value = value;
        }
    }

    public int MarryGold
    {
        get
        {
            return marryGold.Value;
        }
        set
        {
            marryGold.Value = value;
        }
    }

    /// <summary>
    /// Id of the shown child; empty until SetData, which makes OnChange return early.
    /// </summary>
    public string childId { get; private set; }

    WeakRecordHandler<ChildVM> recordHandler;

    #region 构造
    /// <summary>
    /// Record changes reach OnChange through recordHandler.Invoke rather than through a direct
    /// method subscription.
    /// </summary>
    public ChildVM()
    {
        TryInit();
        recordHandler = new WeakRecordHandler<ChildVM>(this, vm => vm.OnChange());
        RecordManager.Inst.onRecordChange += recordHandler.Invoke;
    }

    /// <summary>
    /// Runs once: loads the interval and sets Name and childId to empty strings, so string.Empty
    /// comparisons hold before any data arrives.
    /// </summary>
    void TryInit()
    {
        if(!inited)
        {
            inited = true;
            refreshDuration = ConstantConfigManager.Inst.GetValue<int>("DF_CHIDREN_REFRENSH");
            Name = string.Empty;
            childId = string.Empty; 
        }
    }
    #endregion

    /// <summary>
    /// Stores the id and refreshes at once; an empty id leaves every property as it was.
    /// </summary>
    public void SetData(string _childId)
    {
        childId = _childId;
        OnChange();
    }

    /// <summary>
    /// Returns without touching any property when there is no record, no id or no child record.
    /// Seat-derived values change only when the seat exists, and identity values only when the pick
    /// table has an entry.
    /// </summary>
    void OnChange()
    {
        if (RecordManager.rec == null || string.IsNullOrEmpty(childId))
            return;
        // 記錄數據
        rec = RecordManager.Inst.func_FindChild_hx(childId);
        if (rec == null)
            return;
        momCfg = ConfigManager.Inst.FindWife(rec.mom);
        momRec = RecordManager.Inst.FindWife(rec.mom);
        seatRec = RecordManager.Inst.func_FindChildSeat_hx(childId);

        MomName = momCfg.name;
        MomIntymacy = momRec.intimacy;
        Name = rec.name;
        Power = rec.property;
        Force = rec.force;
        Intelligence = rec.intelligence;
        Political = rec.political;
        Charm = rec.charm;
        Sex = rec.sexType;
        ChildMode = rec.childMode;
        idcCfg = ConfigManager.Inst.config_childPickTable.FindEntryByIDC(rec.IDC);
        if (idcCfg != null)
        {
            IdcName = idcCfg.identity;
            MarryItem = idcCfg.marry_item;
            MarryGold = idcCfg.marry_cost;
        }

        if (seatRec != null)
        {
            Level = seatRec.level;
            MaxLevel = seatRec.levelLimit;
            Energy = seatRec.times;
            MaxEnergy = RecordManager.rec.chidrenSeatMap.up;
            Exp = seatRec.exp;
            MaxExp = seatRec.up;
            // The full and max flags test equality with their limits, so Level 10 of 10 sets
            // IsLevelMax.
            IsEnergyFull = Energy == MaxEnergy;
            IsLevelMax = Level == MaxLevel;
            startRecoverTime = seatRec.time;
            // Resetting the last tick to now means intervals that elapsed before this refresh are
            // not added by UpdateCountDown.
            lastUpdateTime = CommonFunctions.GetTimeStamp(true);
        }
        MatchType = rec.matchType;
        // The match target is set only while matching. A marryTp of 0 uses a fixed label; any
        // other value uses the partner record's name.
        if (MatchType != MatchTypeDef.idle)
        {
            if (rec.marryTp == 0)
            {
                MatchTargetName = "全服";
            }
            else
            {
                MatchTargetName = rec.marryInfo.recordName;
            }
        }
        StartApplyTime = rec.marryTime;
        LastAdvertiseTime = rec.marryReresh;
        // Children at level 5 or above, or not in Minor mode, get a per-child portrait; younger
        // minors share one generic sprite.
        if (Level >= 5 || ChildMode != ChildMode.Minor)
        {
            DrawTexture = GetChildTexture(childId, ChildMode, Sex, rec.IDC);
        }
        else
        {
            DrawTexture = ResourceManager.Inst.LoadSprite(
                   "texture/child/child_s");
        }
        Father = RecordManager.rec.recordName;
    }

    /// <summary>
    /// Adds one energy point per completed interval since the origin that was not counted at the
    /// last tick, capped at MaxEnergy. Example: interval 600, origin 1000 and last tick 1500 give 0
    /// counted, and a tick at 1700 gives 1, so Energy rises by 1. While Energy is zero or below,
    /// CountDown shows the time left until the origin plus one interval: a tick at 1300 leaves 300,
    /// shown as 00:05:00.
    /// </summary>
    public void UpdateCountDown()
    {
        if (seatRec == null)
            return;
        TryInit();
        long cur = NetConfigManager.Inst.SimServerTime;
        long start = startRecoverTime;
        long diff = start + refreshDuration - cur;
        int oldDelta = (int)((lastUpdateTime - startRecoverTime) / refreshDuration);
        int delta = (int)((cur - startRecoverTime) / refreshDuration);
        if (delta > oldDelta && Energy < MaxEnergy)
        {
            Energy += (delta - oldDelta);
            Energy = Mathf.Min(Energy, MaxEnergy);
        }
        lastUpdateTime = cur;

        if (Energy <= 0)
        {
            int h = (int)diff / 3600;
            int m = (int)((diff % 3600) / 60);
            int s = (int)diff % 60;
            CountDown = string.Format("{0:00}:{1:00}:{2:00}", h, m, s);
        }
    }

    /// <summary>
    /// Parses the part after the last underscore as an int, so child_12 gives 12. An id without
    /// underscores is parsed whole, and a non-numeric part makes Convert.ToInt32 throw.
    /// </summary>
    static int GetChildSerialNumberById(string childId)
    {
        int serialNumber = 0;
        var names = childId.Split('_');
        if (names.Length > 0)
        {
            serialNumber = Convert.ToInt32(names[names.Length - 1]);
        }
        return serialNumber;
    }

    /// <summary>
    /// Minor portraits cycle through numbers 1 to 4 by serial, so serial 6 gives 3. Other modes use
    /// the tex number from the identity entry, or 1 when no entry is found. The number is appended
    /// to the folder path chosen by mode and sex.
    /// </summary>
    public static Sprite GetChildTexture(string childId, ChildMode childMode,
        SexType sex, string idc)
    {
        int serialNumber = GetChildSerialNumberById(childId);
        int textureNumber = 1;

        string texturePath = GetDrawTexturePath(childMode, sex);
        if (childMode == ChildMode.Minor)
        {
            int minorTextureNumber = 4;
            textureNumber = serialNumber % minorTextureNumber + 1;
        }
        else
        {
            var cfg = ConfigManager.Inst.config_childPickTable.FindEntryByIDC(idc);
            if (cfg != null)
                textureNumber = cfg.tex;
        }

        var sp = ResourceManager.Inst.LoadSprite(PathDef.MakePath(texturePath,
            textureNumber.ToString()));
        return sp;
    }

    static int GetAvailableMinorDrawTextureNumber()
    {
        int n = 0;
        n = 5;
        return n;
    }

    /// <summary>
    /// Chooses one of four folders. Any sex other than Female uses the male folder, and any mode
    /// other than Minor uses the adult folder.
    /// </summary>
    static string GetDrawTexturePath(ChildMode childMode, SexType sex)
    {
        string path = string.Empty;
        if (childMode == ChildMode.Minor)
        {
            if (sex == SexType.Female)
            {
                path = PathDef.childMinorTexturePath_Female;
            }
            else
            {
                path = PathDef.childMinorTexturePath_Male;
            }
        }
        else
        {
            if (sex == SexType.Female)
            {
                path = PathDef.childAdultTexturePath_Female;
            }
            else
            {
                path = PathDef.childAdultTexturePath_Male;
            }
        }
        return path;
    }
}
