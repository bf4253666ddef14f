/*
 * Main screen for the Gourdin world boss, acting as the BossFightInterface for a BossFightVC. On
 * enable it shows either the fight view (boss HP above zero) or the dead-boss report, and
 * refreshes the log window from the log cached in RecordManager. A fight runs from OnClick_Fight,
 * which sends a battle request for the chosen hero and turns the reply into a FightResult for the
 * fight view, to FightAnimEnd, which opens the report window and refreshes the log. Whether a hero
 * may fight or be restored comes from its status in the plot record's bossOut map.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using M4u;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class GourdinVC : M4uContextMonoBehaviour, BossFightInterface {
    
    public BossFightVC fight;
    
    public GourdinLogVC logWindow;
    
    public GameObject reportWindow;
    
    public GourdinDeadReportVC deadReportWindow;
    
    public M4uProperty<string> bossName = new M4uProperty<string>();
    
    public M4uProperty<long> damage = new M4uProperty<long>();
    
    public M4uProperty<int> addScore = new M4uProperty<int>();
    
    public M4uProperty<int> addIntegral = new M4uProperty<int>();

    /// <summary>
    /// Its hp decides which view OnEnable shows and feeds GetBossInfo and FightAnimEnd.
    /// </summary>
    public Record_WorldBoss bossRec = new Record_WorldBoss();
    
    private bool inited = false;
    
    private BossFightVC.FightResult fightResult;
    
    private class_RewardRet_hx reward;
#region property
    public string BossName
    {
        get { return bossName.Value; }
        set { bossName.Value = value; }
    }
    public long Damage
    {
        get { return damage.Value; }
        set { damage.Value = value; }
    }
    public int AddScore
    {
        get { return addScore.Value; }
        set { addScore.Value = value; }
    }
    public int AddIntegral
    {
        get { return addIntegral.Value; }
        set { addIntegral.Value = value; }
    }
    #endregion

    public void SetLog(PlotHandler.RetBody_Gourdin_Log _log)
    {
        logWindow.SetData(_log);
    }

    #region life cycle
    /// <summary>
    /// The body runs once per component, so the localized boss name is looked up on the first
    /// enable and reused afterwards.
    /// </summary>
    private void TryInit() {
        if (false == inited) {
            inited = true;

            BossName = TextRes.Get("WordBoss_Name", null);
        }
    }

    void OnEnable() {
        TryInit();

        if(null != RecordManager.rec)
        {
            // A boss with hp 0 or below gets the dead report instead of the fight view; the fight
            // view is bound to this screen before InitFight so that it can call back into it.
            if(0 < bossRec.hp)
            {
                fight.SetData(this);
                fight.InitFight();
                fight.gameObject.SetActive(true);

                deadReportWindow.gameObject.SetActive(false);
            }
            else
            {
                fight.gameObject.SetActive(false);
                deadReportWindow.gameObject.SetActive(true);
            }

            // The damage report window starts hidden on every enable with a record; FightAnimEnd
            // is what opens it.
            reportWindow.gameObject.SetActive(false);
        }
        
        // Runs even without a record; it only updates the log window when a cached log exists.
        RefreshLog();
    }
    #endregion

    #region bus event
    #endregion
    public BossFightVC.BossInfo GetBossInfo()
    {
        // maxHP is taken from the record's power field and hp from its hp field; the slider shows
        // HP as a floating percentage.
        return new BossFightVC.BossInfo()
        {
            name = BossName,
            texture = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.plotMongoliaPath, "7")),
            maxHP = bossRec.power,
            hp = bossRec.hp,
            hpSliderStyle = TextSlider.Style.FloatPercentage
        };
    }

    /// <summary>
    /// Picks the usable hero with the highest fightPower; on a tie the first one met in map order
    /// stays, and when no hero is usable the result is an empty string.
    /// </summary>
    public string DefaultHero()
    {
        // 可出征武将列表
        string defaultHeroId = string.Empty;
        class_Record_Hero_hx defaultHeroRec = null;
        foreach (KeyValuePair<string, class_Record_Hero_hx> rec in RecordManager.rec.heroMap)
        {
            if (checkHeroUsable(rec.Key))
            {
                //找到战斗力最高的武将
                if (defaultHeroRec == null || rec.Value.fightPower > defaultHeroRec.fightPower)
                {
                    defaultHeroId = rec.Key;
                    defaultHeroRec = rec.Value;
                }
            }
        }
        return defaultHeroId;
    }

    public void OnClick_Fight(string _heroId)
    {
        // HP is captured before the request so the damage can be computed as the drop in boss HP
        // once the reply arrives.
        long hpBefore = bossRec.hp;

        PlotHandler handler = new PlotHandler(PlotHandler.Module.Boss, PlotHandler.Exc.battle, _heroId, string.Empty, (success, retBody) =>
        {
            if (success)
            {
                var ret = (PlotHandler.RetBody_Gourdin_Battle)retBody;
                //判断战斗是否结束
                bool battleResult = ret.code == "1200";
                // Example: hpBefore 1000 and a returned hp of 750 give Damage 250.
                Damage = hpBefore - ret.record.worldboss.hp;
                fightResult = new BossFightVC.FightResult(battleResult, battleResult ? 0L : ret.record.worldboss.hp, Damage);

                // Score and integral gains are only updated when the reply carries them; otherwise
                // the previous values stay bound.
                if (null != ret.add)
                {
                    AddScore = ret.add.score;
                    AddIntegral = ret.add.integral;
                }

                // Only successful replies reach the fight view; on failure nothing here is
                // updated.
                fight.handleFightResult(fightResult);
            }
        });
        handler.func_Send_hx();
    }

    public void FightAnimEnd()
    {
        // Checks bossRec, not the battle reply, and hides the fight view only when the boss has no
        // HP left.
        if(0 >= bossRec.hp)
        {
            fight.gameObject.SetActive(false);
        }

        reportWindow.gameObject.SetActive(true);

        RefreshLog();
    }

    //check武将是否可以出征
    public bool checkHeroUsable(string heroId)
    {
        int heroStatus = GetHeroStatus(heroId);
        // Status 0 or 2 lets a hero fight; a hero missing from bossOut counts as 0, so a hero not
        // yet sent out is usable.
        return heroStatus == 0 || heroStatus == 2;
    }
    //check武将是否可被恢复
    public bool checkHeroRestorable(string heroId)
    {
        // Only status 1 can be restored.
        return GetHeroStatus(heroId) == 1;
    }

    /// <summary>
    /// Reads the hero's entry in the plot record's bossOut map, falling back to 0 when it is
    /// missing.
    /// </summary>
    private int GetHeroStatus(string heroId)
    {
        int heroStatus = 0;
        //查找关卡里该武将是否已经出征过
        if (RecordManager.rec.PlotMap.bossOut.ContainsKey(heroId))
        {
            heroStatus = RecordManager.rec.PlotMap.bossOut[heroId];
        }
        return heroStatus;
    }

    public void restoreHero(string heroid)
    {
        PlotHandler handler = new PlotHandler(PlotHandler.Module.Boss, PlotHandler.Exc.restore, heroid, string.Empty, (success, retBody) =>
        {
            if (success)
            {
                // On success the battle hero list is rebuilt so it shows the restored hero's new
                // state.
                CommonObjects.Inst.battleHerolist.Component.RefreshList();
            }
        });
        handler.func_Send_hx();
    }

    /// <summary>
    /// Waits half a second before showing the hint message.
    /// </summary>
    IEnumerator Show()
    {
        yield return new WaitForSeconds(0.5f);
        MessageVC.Show("使用万年灵乳即可重置弟子出战次数！");
    }

    public void OnClick_DamageReport()
    {
        // When the fight view has no hero name, a hint is shown after a delay; the report logic
        // below still runs.
        if (string.IsNullOrEmpty(fight.Hero.Name))
            StartCoroutine(Show());
        // With the boss dead, a log request is sent and the dead report opens only if it succeeds;
        // the reply body is not read here.
        if (bossRec.hp <= 0L)
        {
            PlotHandler handler = new PlotHandler(PlotHandler.Module.enter, PlotHandler.Exc.log, string.Empty, string.Empty, (success, retObj) =>
            {
                if (success)
                {
                    deadReportWindow.gameObject.SetActive(true);
                }
            });
            handler.func_Send_hx();
        }
    }


    /// <summary>
    /// Uses the log cached in RecordManager; when none is cached, the log window keeps what it
    /// showed before.
    /// </summary>
    public void RefreshLog()
    {
        if(null != RecordManager.Inst.gourdinLog)
        {
            SetLog(RecordManager.Inst.gourdinLog);
        }
    }
}
