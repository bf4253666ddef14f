/*
 * Supplies union boss data and actions to the shared BossFightVC through BossFightInterface.
 * SetData looks up the boss config, stores the boss record in RecordManager.Inst.currentUnionBoss
 * and starts the fight view. The fight view then calls back here for boss info, the default hero,
 * hero usability, and fight or restore actions. OnClick_Fight keeps the battle reply in battleRet,
 * and FightAnimEnd later reads it to pick the kill report or the damage report, so FightAnimEnd
 * needs a battle reply to have arrived first.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class UnionBossFightVC : MonoBehaviour, BossFightInterface
{
    class_Config_UnionBossTable_hx.class_Entry_hx bossCfg;

    public BossFightVC fight;

    public UnionBossDamageReportVC damageReport;
    public UnionBossDamageReportVC killReport;

    UnionHandler.RetBody_Battle battleRet;
    long hpBefore;

    void OnEnable()
    {
        // Both reports are hidden each time the view opens, so results from an earlier fight are
        // not left on screen.
        damageReport.gameObject.SetActive(false);
        killReport.gameObject.SetActive(false);
    }

    public void SetData(string bossId, class_Record_UnionBossMapEntry_hx rec)
    {
        bossCfg = ConfigManager.Inst.config_UnionBossTable.Find(bossId);
        // This is stored before fight.SetData and InitFight run, so GetBossInfo reads this boss's
        // record.
        RecordManager.Inst.currentUnionBoss = rec;

        fight.SetData(this);
        fight.InitFight();
    }

    public BossFightVC.BossInfo GetBossInfo()
    {
        // Full health comes from the record's hp field and current health from its lave field.
        return new BossFightVC.BossInfo
        {
            name = bossCfg.name,
            hpSliderStyle = TextSlider.Style.FloatPercentage,
            maxHP = RecordManager.Inst.currentUnionBoss.hp,
            hp = RecordManager.Inst.currentUnionBoss.lave,
            texture = bossCfg.textureRes,
        };
    }

    /// <summary>
    /// Picks the usable hero with the highest fightPower. On a tie, the hero seen first in heroMap
    /// order is kept. Returns an empty string when no hero is usable.
    /// </summary>
    public string DefaultHero()
    {
        string id = string.Empty;
        class_Record_Hero_hx data = null;

        foreach (var holder in RecordManager.rec.heroMap)
        {
            if (!checkHeroUsable(holder.Key))
                continue;

            if (data == null || holder.Value.fightPower > data.fightPower)
            {
                id = holder.Key;
                data = holder.Value;
            }
        }

        return id;
    }

    public void OnClick_Fight(string heroId)
    {
        var sendExt = new UnionHandler.Extension_Battle();
        sendExt.bossId = bossCfg.ID;
        sendExt.hero_id = heroId;
        hpBefore = RecordManager.Inst.currentUnionBoss.lave;

        var h = new UnionHandler(UnionHandler.Module.battle, sendExt,
            (success, retBody) =>
            {
                if (success)
                {
                    battleRet = (UnionHandler.RetBody_Battle)retBody;

                    // The fight view receives the damage dealt, the boss's remaining hp and the
                    // win flag from the server reply.
                    var result = new BossFightVC.FightResult
                    {
                        damage = battleRet.attack,
                        hp = battleRet.lave,
                        win = battleRet.isWin
                    };

                    fight.handleFightResult(result);
                }
            });
        h.func_Send_hx();


    }

    public void FightAnimEnd()
    {
        // A win passes the reward items to the kill report. A loss passes null, so the damage
        // report keeps any reward item it showed before.
        if (battleRet.isWin)
        {
            killReport.Show(bossCfg.name, battleRet.attack, battleRet.add.gx, battleRet.rewardItems);
        }
        else
        {
            damageReport.Show(bossCfg.name, battleRet.attack, battleRet.add.gx, null);
        }
    }

    int GetHeroStatus(string heroId)
    {
        var status = 0;
        // A hero missing from BossMap counts as status 0.
        if (RecordManager.rec.LMMap.BossMap.ContainsKey(heroId))
        {
            status = RecordManager.rec.LMMap.BossMap[heroId];
        }
        return status;
    }

    public bool checkHeroUsable(string heroId)
    {
        var status = GetHeroStatus(heroId);
        // Status 0 or 2 means usable and status 1 means restorable; any other status is neither.
        return status == 0 || status == 2;
    }

    public bool checkHeroRestorable(string heroId)
    {
        return GetHeroStatus(heroId) == 1;
    }

    public void restoreHero(string heroid)
    {
        var sendExt = new UnionHandler.Extension_Battle();
        sendExt.bossId = bossCfg.ID;
        sendExt.hero_id = heroid;

        var h = new UnionHandler(UnionHandler.Module.restore, sendExt,
            (success, retBody) =>
            {
                if (success)
                {
                    // On success the shared battle hero list is redrawn; this method does not
                    // change BossMap itself.
                    CommonObjects.Inst.battleHerolist.Component.RefreshList();
                }
            });
        h.func_Send_hx();
    }
}
