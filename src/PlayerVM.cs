/*
 * Mirrors the main player record and its VIP and level config into bindable M4uProperty fields for
 * the UI. The constructor subscribes to RecordManager's record-change event through a
 * WeakRecordHandler, then calls OnChange once, so a new instance is filled at once and refilled
 * after every later change. OnChange is the one place that reads the record; the properties only
 * wrap each field's Value. CheckPromotionAvailable runs at the end of OnChange and compares the
 * record's experience with the current level config.
 */
using System;
using UnityEngine;
using M4u;
using XLua;

[Hotfix]
public class PlayerVM : M4uContext
{
    /// <summary>
    /// Wraps this instance and forwards each record change to OnChange; its Invoke is the delegate
    /// added to onRecordChange.
    /// </summary>
    WeakRecordHandler<PlayerVM> recordHandler;

    // default -----------------------------
    public M4uProperty<string> recordId = new M4uProperty<string>();
    public M4uProperty<string> recordName = new M4uProperty<string>();
    public M4uProperty<Sprite> vipSprite = new M4uProperty<Sprite>();
    public M4uProperty<string> guanzhiString = new M4uProperty<string>();
    public M4uProperty<Sprite> guanzhiIconSprite = new M4uProperty<Sprite>();
    public M4uProperty<long> guanzhiExp = new M4uProperty<long>();
    public M4uProperty<long> copper = new M4uProperty<long>();
    public M4uProperty<long> gold = new M4uProperty<long>();
    public M4uProperty<long> food = new M4uProperty<long>();
    public M4uProperty<long> soldier = new M4uProperty<long>();
    //Promotion
    private M4uProperty<bool> promotionAvailable = new M4uProperty<bool>();
    //Vip
    private M4uProperty<int> vipLevel = new M4uProperty<int>();
    private M4uProperty<string> vipName = new M4uProperty<string>();
    //Attribute
    public M4uProperty<long> power = new M4uProperty<long>();
    public M4uProperty<long> force = new M4uProperty<long>();
    public M4uProperty<long> intelligence = new M4uProperty<long>();
    public M4uProperty<long> political = new M4uProperty<long>();
    public M4uProperty<long> charm = new M4uProperty<long>();

    /// <summary>
    /// Experience the current guanzhi level needs before promotion, copied from the level config's
    /// next_exp rather than from the record.
    /// </summary>
    public M4uProperty<int> nextExp = new M4uProperty<int>();

    //uid
    private M4uProperty<string> uid = new M4uProperty<string>();
    private M4uProperty<string> shortUID = new M4uProperty<string>();


    // Default-----------------------
    public PlayerVM()
    {
        // The lambda receives the view model from the handler instead of capturing this, so
        // OnChange runs on whatever instance the handler passes back.
        recordHandler = new WeakRecordHandler<PlayerVM>(this, vm => vm.OnChange());
        RecordManager.Inst.onRecordChange += recordHandler.Invoke;

        // Fills every property now, because the event only fires on later record changes.
        OnChange();
    }

    //for Promotion  ---------
    public bool PromotionAvailable
    {
        get
        {
            return promotionAvailable.Value;
        }
        set
        {
            promotionAvailable.Value = value;
        }
    }

    //for Vip  ---------------
    public int VipLevel
    {
        get
        {
            return vipLevel.Value;
        }
        set
        {
            vipLevel.Value = value;
        }
    }

    public string VipName
    {
        get
        {
            return vipName.Value;
        }
        set
        {
            vipName.Value = value;
        }
    }

// Default---------------------

    // 角色id (代表角色)
    public string RecordId
    {
        get
        {
            return recordId.Value;
        }
        set
        {
            recordId.Value = value;
        }
    }

    public string RecordName
    {
        get
        {
            return recordName.Value;
        }
        set
        {
            recordName.Value = value;
        }
    }
    // VIP图标

    public Sprite VipSprite
    {
        get
        {
            return vipSprite.Value;
        }
        set
        {
            vipSprite.Value = value;
        }
    }

    // 官职描述

    public string GuanzhiString
    {
        get
        {
            return guanzhiString.Value;
        }
        set
        {
            guanzhiString.Value = value;
        }
    }
    // 官职图标
    public Sprite GuanzhiIconSprite
    {
        get
        {
            return guanzhiIconSprite.Value;
        }
        set
        {
            guanzhiIconSprite.Value = value;
        }
    }

    // 官职经验

    public long GuanzhiExp
    {
        get
        {
            return guanzhiExp.Value;
        }
        set
        {
            guanzhiExp.Value = value;        // 官职经验
        }
    }

    // 铜
    public long Copper
    {
        get
        {
            return copper.Value;
        }
        set
        {
            copper.Value = value;        // 铜
        }
    }

    // 金

    public long Gold
    {
        get
        {
            return gold.Value;
        }
        set
        {
            gold.Value = value;        // 金
        }
    }

    // 粮食

    public long Food
    {
        get
        {
            return food.Value;
        }
        set
        {
            food.Value = value;        // 粮食
        }
    }

    // 兵

    public long Soldier
    {
        get
        {
            return soldier.Value;
        }
        set
        {
            soldier.Value = value;        // 兵
        }
    }

    // 统帅力

    public long Power
    {
        get
        {
            return power.Value;
        }
        set
        {
            power.Value = value;        // 统帅力 power
        }

    }

    // 勇武力
    public long Force
    {
        get
        {
            return force.Value;
        }
        set
        {
            force.Value = value;        // 勇武力 force
        }
    }

    //  智略力
    public long Intelligence
    {
        get
        {
            return intelligence.Value;
        }
        set
        {
            intelligence.Value = value;        //  智略力 intelligence
        }
    }

    // 政务力
    public long Political
    {
        get
        {
            return political.Value;
        }
        set
        {
            political.Value = value;        // 政务力 political
        }
    }

    // 魅力
    public long Charm
    {
        get
        {
            return charm.Value;
        }
        set
        {
            charm.Value = value;        // 魅力 charm
        }
    }

    public int NextExp
    {
        get
        {
            return nextExp.Value;
        }
        set
        {
            nextExp.Value = value;        // nextExp
        }
    }

    public string Uid
    {
        get
        {
            return uid.Value;
        }
        set
        {
            uid.Value = value;
        }
    }

    public string ShortUID
    {
        get
        {
            return shortUID.Value;
        }
        set
        {
            shortUID.Value = value;
        }
    }
    /// <summary>
    /// Copies the current playerRecord into the properties in a fixed order. With no record it
    /// returns at once and every property keeps its last value. Id, name, uid and the VIP fields
    /// are set first; if the record's guanzhiLevel has no level config it returns there, so
    /// resources, attributes, NextExp, ShortUID and PromotionAvailable stay as they were.
    /// </summary>
    public void OnChange()
    {
        class_PlayerRecord_Main_hx rec = RecordManager.Inst.playerRecord;
        if (rec == null)
        {
            return;
        }
        RecordId = rec.recordId;
        RecordName = rec.recordName;
        Uid = rec.uid;

        // 玩家VIP等级
        class_Config_VipList_hx.class_Entry_hx config_vipEntry = ConfigManager.Inst.config_VipList.Find(rec.vipLevel);
        // A VIP level with no entry in the VIP list clears the sprite and name instead of keeping
        // the old ones; VipLevel is copied from the record either way.
        if (config_vipEntry != null)
        {
            VipSprite = config_vipEntry.icon;
            VipName = config_vipEntry.name;
        }
        else
        {
            VipSprite = null;
            VipName = String.Empty;
        }
        VipLevel = rec.vipLevel;

        // 玩家官职等级
        class_Config_PlayerLevelEntry_hx playerLevelCfg = ConfigManager.Inst.FindPlayerLevel(rec.guanzhiLevel);
        // From here a missing level config stops the refresh; for example a guanzhiLevel of 12
        // with no entry 12 leaves the earlier resource and attribute values in place.
        if (playerLevelCfg == null)
        {
            return;
        }
        GuanzhiString = playerLevelCfg.level_name;
        // Cleared on every refresh; no level icon is assigned here.
        GuanzhiIconSprite = null;
        GuanzhiExp = rec.guanzhiExp;
        Copper = rec.copper;
        Gold = rec.gold;
        Food = rec.food;
        Soldier = rec.soldier;
        Power = rec.power;
        Force = rec.force;
        Intelligence = rec.intelligence;
        Political = rec.political;
        Charm = rec.charm;
        // Taken from the current level's entry, so it is the target for reaching the next level.
        NextExp = playerLevelCfg.next_exp;

        // Derived from the Uid set above, so it has to come after that assignment.
        ShortUID = CommonFunctions.TrimUID(Uid);

        // Runs last so it sees the record just copied; it reads the record and config again rather
        // than these properties.
        PromotionAvailable = CheckPromotionAvailable();
    }

    /// <summary>
    /// Returns true only when the player is below the table's maxPlayerLevel, the current level has
    /// a config entry, and the record's guanzhiExp reaches that entry's next_exp. With max 10:
    /// level 4, exp 500, next_exp 480 gives true; level 10 gives false whatever the exp; a missing
    /// entry gives false. Experience is read through RecordManager.rec while the level comes from
    /// RecordManager.Inst.playerRecord.
    /// </summary>
    private bool CheckPromotionAvailable()
    {
        bool ret = false;
        int playerLevel = RecordManager.Inst.playerRecord.guanzhiLevel;
        int maxGuanzhiLv = ConfigManager.Inst.config_PlayerLevelTable.maxPlayerLevel;
        if (playerLevel < maxGuanzhiLv)
        {
            class_Config_PlayerLevelEntry_hx playerLevelCfg = ConfigManager.Inst.FindPlayerLevel(playerLevel);
            if (playerLevelCfg != null)
            {
                ret = RecordManager.rec.guanzhiExp >= playerLevelCfg.next_exp;
            }
        }
        return ret;
    }
}
