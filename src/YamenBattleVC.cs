/*
 * The yamen battle screen, covering both the normal and the cross-server mode, chosen by the yamen
 * component's kf. On enable it reads that mode's battle record to show score, green, the enemy
 * side, up to three enemy cards and the HP bar. It also swaps in its own BGM, which is restored on
 * disable, and decides whether the upgrade panel opens. Attacking an enemy takes a reference to
 * the mode's battle record, sends a battle request and notes both sides' HP. The reply fills the
 * result popup, runs a win or lose animation, and the popup's callback leads either to upgrade,
 * streak reward or an enemy refresh, or in trial mode to the end panel. The upgrade and streak
 * panels report back through CheckRefreshEnemy.
 */
using System.Collections;
using M4u;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenBattleVC : M4uContextMonoBehaviour
{
    /// <summary>
    /// Bound to MyYamenHero in TryInit so that the player's hero card follows that view model.
    /// </summary>
    public M4uContextRoot myHeroCR;
    /// <summary>
    /// Needs at least three elements, because RefreshEnemyHero fills or hides indexes 0 to 2 and
    /// DoAttack indexes it with the clicked card's id.
    /// </summary>
    public EnemyYamenHeroVC[] enemyHero;

    public YamenBattleResultVC battleResult;
    public YamenUpgradeVC upgrade;
    public YamenStreakRewardVC streakReward;

    public GameObject battleMask;

    public TextSlider myHPSlider;

    /// <summary>
    /// Set once the player agrees to fight the first enemy without an upgrade, and cleared on every
    /// enable, so the prompt comes back each time the screen opens.
    /// </summary>
    private bool ignoreFirstUpgrade = false;

    private YamenHeroVM MyYamenHero { get; set; }

    private HeroVM MyHero { get; set; }

    private PlayerVM Player { get; set; }

    private bool inited = false;

    /// <summary>
    /// After DoAttack exactly one of these two references the battle object that the record held
    /// when the attack was sent, and the other is null. The result and end handlers pick the mode
    /// by testing which one is non-null.
    /// </summary>
    private class_Record_YamenMap_hx.class_Battle_hx battleBak;
    private class_Record_gvgYamenMap_hx.class_Battle_hx gvgbattleBak;

    public M4uProperty<int> green = new M4uProperty<int>();
    public int Green
    {
        get
        {
            return green.Value;
        }
        set
        {
            green.Value = value;
        }
    }

    public M4uProperty<long> score = new M4uProperty<long>();
    public long Score
    {
        get
        {
            return score.Value;
        }
        set
        {
            score.Value = value;
        }
    }

    public M4uProperty<string> enemyName = new M4uProperty<string>();
    public string EnemyName
    {
        get
        {
            return enemyName.Value;
        }
        set
        {
            enemyName.Value = value;
        }
    }
    public M4uProperty<long> enemyScore = new M4uProperty<long>();
    public long EnemyScore
    {
        get
        {
            return enemyScore.Value;
        }
        set
        {
            enemyScore.Value = value;
        }
    }

    public M4uProperty<int> enemyHeroSn = new M4uProperty<int>();
    public int EnemyHeroSn
    {
        get
        {
            return enemyHeroSn.Value;
        }
        set
        {
            enemyHeroSn.Value = value;
        }
    }

    public M4uProperty<int> enemyAliveHeroSn = new M4uProperty<int>();
    public int EnemyAliveHeroSn
    {
        get
        {
            return enemyAliveHeroSn.Value;
        }
        set
        {
            enemyAliveHeroSn.Value = value;
        }
    }

    private M4uProperty<int> dmgBonus = new M4uProperty<int>();
    public int DmgBonus
    {
        get
        {
            return dmgBonus.Value;
        }
        set
        {
            dmgBonus.Value = value;
        }
    }

    private M4uProperty<int> critBonus = new M4uProperty<int>();
    public int CritBonus
    {
        get
        {
            return critBonus.Value;
        }
        set
        {
            critBonus.Value = value;
        }
    }

    /// <summary>
    /// Runs its body once. It wires both the upgrade and the streak reward panel's del to
    /// CheckRefreshEnemy, so that closing either can bring up the next enemies.
    /// </summary>
    void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Player = new PlayerVM();
            MyYamenHero = new YamenHeroVM();
            myHeroCR.Context = MyYamenHero;

            MyHero = new HeroVM();

            streakReward.del = CheckRefreshEnemy;

            upgrade.del = CheckRefreshEnemy;
        }
    }

    void OnEnable()
    {
        // Refresh runs first because it calls TryInit, and the panels below use objects and record
        // values it prepares.
        Refresh();

        battleResult.gameObject.SetActive(false);
        streakReward.gameObject.SetActive(false);
        // The skip toggle is cleared on each entry, so a win opens the upgrade panel again until
        // the player ticks it.
        upgrade.skipUpgrade.isOn = false;

        battleMask.SetActive(false);

        PlayBGM();

        ignoreFirstUpgrade = false;
        // Before the first fight the upgrade panel is always hidden. Later it opens only when
        // IsUpgradeAvailable finds no store entry equal to 1.
        if (IsFirstEnemy())
        {
            upgrade.gameObject.SetActive(false);
        }
        else
        {
            upgrade.gameObject.SetActive(IsUpgradeAvailable());
        }

        failVFX.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        PlayPrevBGM();
    }

    public AudioClip bgmAC;
    private AudioClip prevBGMAC;
    void PlayBGM()
    {
        // The clip playing before this screen opens is saved here so that OnDisable can switch
        // back to it.
        prevBGMAC = UISoundHelper.Inst.bgmAudioSource.clip;
        UISoundHelper.Inst.TryPlayBGM(bgmAC);
    }
    void PlayPrevBGM()
    {
        UISoundHelper.Inst.TryPlayBGM(prevBGMAC);
    }

    public void RefreshScore()
    {
        if (CommonObjects.Inst.yamen.Component.kf == YamenKF.KF)//跨服异民
        {
            class_Record_gvgYamenMap_hx map = RecordManager.rec.gvgMap;
            Green = map.green;
            Score = map.score;
        }
        else
        {
            class_Record_YamenMap_hx map = RecordManager.rec.yamenMap;

            Green = map.green;
            Score = map.score;
        }
    }

    public void RefreshEnemyHero()
    {
        if (CommonObjects.Inst.yamen.Component.kf == YamenKF.KF)//跨服异民
        {
            class_Record_gvgYamenMap_hx map = RecordManager.rec.gvgMap;
            if (map.battle != null)
            {
                // The first ':'-separated part of the gvg id is compared with this server's id to
                // pick which of the two score slots is shown. For example, an id of "12:34" on
                // server 12 takes score[1].
                string[] strs = RecordManager.rec.gvgMap.gvg.id.Split(':');
                if (!strs[0].Equals(NetConfigManager.Inst.currentServerInfo.id.ToString()))
                {
                    EnemyScore = RecordManager.rec.gvgMap.gvg.score[0]; // 攻 - 对方积分 
                }else
                {
                    EnemyScore = RecordManager.rec.gvgMap.gvg.score[1]; // 守 - 对方积分
                }
                // EnemyAliveHeroSn is the number of entries in heroMap.
                EnemyAliveHeroSn = map.battle.heroMap.Count;
                EnemyHeroSn = map.battle.heroSn;
                EnemyName = map.battle.name;
                DmgBonus = map.battle.attack;
                CritBonus = map.battle.skill;

                MyHero.SetData(map.battle.heroid);
                MyYamenHero.SetData(map.battle.heroid, map.battle.selfInfo); // 【我的】异民数据

                // Cards are filled in outRand order and the rest of the three are hidden. For
                // example, two ids fill cards 0 and 1 and hide card 2.
                int i = 0;
                foreach (string enemyId in map.battle.outRand)// 本关卡异民走马灯中，全部的异民的ID共3个
                {
                    enemyHero[i].SetData(enemyId, map.battle.heroMap[enemyId]);
                    enemyHero[i].gameObject.SetActive(true);
                    i++;
                }
                if (i < 3)
                {
                    for (; i < 3; i++)
                    {
                        enemyHero[i].gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            class_Record_YamenMap_hx map = RecordManager.rec.yamenMap;

            // With no battle in the record nothing here is updated, so the screen keeps its
            // previous enemy values.
            if (map.battle != null)
            {
                EnemyScore = map.battle.score; // 对方积分
                EnemyAliveHeroSn = map.battle.heroMap.Count;
                EnemyHeroSn = map.battle.heroSn;
                EnemyName = map.battle.name;
                DmgBonus = map.battle.attack;
                CritBonus = map.battle.skill;

                MyHero.SetData(map.battle.heroid);
                MyYamenHero.SetData(map.battle.heroid, map.battle.selfInfo); // 【我的】异民数据

                int i = 0;
                foreach (string enemyId in map.battle.outRand)// 本关卡异民走马灯中，全部的异民的ID共3个
                {
                    enemyHero[i].SetData(enemyId, map.battle.heroMap[enemyId]);
                    enemyHero[i].gameObject.SetActive(true);
                    i++;
                }
                if (i < 3)
                {
                    for (; i < 3; i++)
                    {
                        enemyHero[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    public void Refresh()
    {
        TryInit();
        if (RecordManager.rec == null)
        {
            return;
        }
        RefreshScore();
        RefreshEnemyHero();

        RefreshHP();
    }

    /// <summary>
    /// Sets the bar's maximum from selfInfo.hp and its current value from selfInfo.less.
    /// </summary>
    public void RefreshHP()
    {
        if (RecordManager.rec != null)
        {
            if (CommonObjects.Inst.yamen.Component.kf == YamenKF.KF)//跨服异民
            {
                myHPSlider.maxValue = RecordManager.rec.gvgMap.battle.selfInfo.hp;
                myHPSlider.Value = RecordManager.rec.gvgMap.battle.selfInfo.less;
            }
            else
            {
                myHPSlider.maxValue = RecordManager.rec.yamenMap.battle.selfInfo.hp;
                myHPSlider.Value = RecordManager.rec.yamenMap.battle.selfInfo.less;
            }
        }
    }

    /// <summary>
    /// Counts as the first enemy when heroSn equals heroMap.Count, for example both 3. It returns
    /// false when no record is loaded.
    /// </summary>
    bool IsFirstEnemy()
    {
        if (RecordManager.rec == null)
        {
            return false;
        }
        if (CommonObjects.Inst.yamen.Component.kf == YamenKF.KF)//跨服异民
        {
            return RecordManager.rec.gvgMap.battle.heroSn == RecordManager.rec.gvgMap.battle.heroMap.Count;
        }
        else
        {
            return RecordManager.rec.yamenMap.battle.heroSn == RecordManager.rec.yamenMap.battle.heroMap.Count;
        }
    }

    //========================================================
    public void OnClick_EanemyHero(int id)
    {
        // The confirmation appears only for the first enemy, only if not already accepted since
        // the screen opened, and only while an upgrade can still be bought. Answering no sends
        // nothing.
        if (IsFirstEnemy() && !ignoreFirstUpgrade && IsUpgradeAvailable())
        {
            ConfirmWindowVC.Show("未购买临时属性加成，是否继续战斗？", delegate (bool yes)
            {
                if (yes)
                {
                    ignoreFirstUpgrade = true;
                    DoAttack(id);
                }
            }, ConfirmWindowVC.Style.YesAndNo);
        }
        else
        {
            DoAttack(id);
        }
    }

    private void DoAttack(int id)
    {
        // A pending delayed refresh is stopped so that it cannot redraw the enemy cards after this
        // attack has started.
        if (delayRefreshEnemy != null)
        {
            StopCoroutine(delayRefreshEnemy);
        }

        // One snapshot is set and the other is nulled so that the result handlers can tell the
        // modes apart by a null check.
        if (CommonObjects.Inst.yamen.Component.kf == YamenKF.KF)//跨服异民
        {
            gvgbattleBak = RecordManager.rec.gvgMap.battle;
            battleBak = null;
        }
        else
        {
            battleBak = RecordManager.rec.yamenMap.battle;
            gvgbattleBak = null;
        }
        YamenHandler handler = new YamenHandler(YamenHandler.Module.battle, enemyHero[id].YamenHero.heroId, string.Empty, string.Empty, string.Empty,
            delegate (bool success, object retBody)
            {
                if (success)
                {
                    // The reply is cast with "as" to the type that matches the mode, which selects
                    // the matching HandleBattleResult overload.
                    if (CommonObjects.Inst.yamen.Component.kf == YamenKF.Yamen)//异闻录
                    {
                        HandleBattleResult(id, retBody as YamenHandler.class_RetBody_Battle_hx);
                    }
                    else
                    { // 跨服异闻录
                        HandleBattleResult(id, retBody as YamenHandler.class_gvgRetBody_Battle_hx);
                    }
                }
            });
        handler.func_Send_hx();
        // playerHP and enemyHP are the HP values that the result handler and the slider animation
        // subtract from; they are read from the snapshot and from the clicked card.
        if (CommonObjects.Inst.yamen.Component.kf == YamenKF.KF)//跨服异民
        {
            playerHP = gvgbattleBak.selfInfo.less;

        }
        else
        {
            playerHP = battleBak.selfInfo.less;

        }
        enemyHP = enemyHero[id].YamenHero.Hp;
    }

    public long playerHP = 0;
    public long enemyHP = 0;
    /// <summary>
    /// Holds the last DelayRefreshEnemy coroutine that was started, so that DoAttack can stop it.
    /// </summary>
    Coroutine delayRefreshEnemy = null;
    private void HandleBattleResult(int id, YamenHandler.class_RetBody_Battle_hx battleRet)
    {
        int newStreak;
        string battleName;
        // Only the snapshot of the current mode is kept, so battleBak is set in the normal mode alone.
        if (battleBak != null)
        {
            // The streak shown is the snapshot's successive count plus one. For example, 5 becomes
            // 6, and the popup gets it only on a win, otherwise 0.
            newStreak = battleBak.successive + 1;
            battleName = battleBak.name;
        }
        else
        {
            newStreak = gvgbattleBak.successive + 1;
            battleName = gvgbattleBak.name;
        }
        // Ahp and Bhp are the HP left after the fight. For example, a loss with enemyHP 1000 and
        // Bhp 400 shows 600 damage dealt, and playerHP 800 with Ahp 300 shows 500 taken.
        battleResult.SetData(battleRet, battleRet.isWin ? enemyHP : enemyHP - battleRet.Bhp, playerHP - battleRet.Ahp, battleName, delegate 
        {
            // This runs when the popup is clicked. In trial mode it always ends the run.
            // Otherwise, on a win, the upgrade panel opens unless skipped, and every third streak
            // (3, 6, 9) opens the streak reward. When neither panel will call CheckRefreshEnemy,
            // the enemies are refreshed after a delay; a loss outside trial mode does nothing
            // further.
            if (RecordManager.rec.yamenMap.yamenMode == YamenMode.Train) //  异闻录  还是  异闻录试炼模式
            {
                HandleBattleEnd(battleRet);
            }
            else if (battleRet.isWin)
            {
                if (!upgrade.skipUpgrade.isOn)
                {
                    upgrade.gameObject.SetActive(true);
                }
                if (newStreak % 3 == 0)
                {
                    ShowStreakReward();
                }
                else if (upgrade.skipUpgrade.isOn)
                {
                    delayRefreshEnemy = StartCoroutine(DelayRefreshEnemy());
                }
            }
        }, 
        (battleRet.isWin) ? newStreak : 0);
        // The popup is not shown here; the animation coroutine activates it after its delay.
        if (battleRet.isWin)
        {
            StartCoroutine(BattleResultAnim(id, battleRet));
        }
        else
        {
            StartCoroutine(BattleResultAnim_Lose());
        }
    }

    /// <summary>
    /// This is the cross-server counterpart and differs only in the reply type and in reading
    /// gvgMap.yamenMode.
    /// </summary>
    private void HandleBattleResult(int id, YamenHandler.class_gvgRetBody_Battle_hx battleRet)
    {
        int newStreak;
        string battleName;
        if (battleBak != null)
        {
            newStreak = battleBak.successive + 1;
            battleName = battleBak.name;
        }
        else
        {
            newStreak = gvgbattleBak.successive + 1;
            battleName = gvgbattleBak.name;
        }
        battleResult.SetData(battleRet, battleRet.isWin ? enemyHP : enemyHP - battleRet.Bhp, playerHP - battleRet.Ahp, battleName, delegate 
        {
            if (RecordManager.rec.gvgMap.yamenMode == YamenMode.Train) //  异闻录  还是  异闻录试炼模式
            {
                HandleBattleEnd(battleRet);
            }
            else if (battleRet.isWin)
            {
                if (!upgrade.skipUpgrade.isOn)
                {
                    upgrade.gameObject.SetActive(true);
                }
                if (newStreak % 3 == 0)
                {
                    ShowStreakReward();
                }
                else if (upgrade.skipUpgrade.isOn)
                {
                    delayRefreshEnemy = StartCoroutine(DelayRefreshEnemy());
                }
            }
        }, 
        (battleRet.isWin) ? newStreak : 0);
        if (battleRet.isWin)
        {
            StartCoroutine(BattleResultAnim(id, battleRet));
        }
        else
        {
            StartCoroutine(BattleResultAnim_Lose());
        }
    }

    void HideAllEnemy()
    {
        for (int i = 0; i < enemyHero.Length; i++)
        {
            enemyHero[i].gameObject.SetActive(false);
        }
    }

    public float battleVFXDelay = 2f;
    /// <summary>
    /// The mask is shown during the hit effect. After battleVFXDelay seconds the HP bar animates
    /// from playerHP down to Ahp over 0.5 s, the popup appears, the score is reread and every enemy
    /// card is hidden until the next refresh.
    /// </summary>
    IEnumerator BattleResultAnim(int id, YamenHandler.class_RetBody_Battle_hx battleRet)
    {
        battleMask.SetActive(true);
        enemyHero[id].ShowHitVFX();
        yield return new WaitForSeconds(battleVFXDelay);
        StartCoroutine(CommonFunctions.Inst.DecHPSlider(myHPSlider, playerHP, battleRet.Ahp, 0.5f));
        battleResult.gameObject.SetActive(true);
        battleMask.SetActive(false);
        RefreshScore();
        HideAllEnemy();
    }

    IEnumerator BattleResultAnim(int id, YamenHandler.class_gvgRetBody_Battle_hx battleRet)
    {
        battleMask.SetActive(true);
        enemyHero[id].ShowHitVFX();
        yield return new WaitForSeconds(battleVFXDelay);
        StartCoroutine(CommonFunctions.Inst.DecHPSlider(myHPSlider, playerHP, battleRet.Ahp, 0.5f));
        battleResult.gameObject.SetActive(true);
        battleMask.SetActive(false);
        RefreshScore();
        HideAllEnemy();
    }

    public GameObject failVFX;
    public float failVFXDelay = 1f;
    /// <summary>
    /// On a loss the HP bar animates to 0 after failVFXDelay seconds, and the enemy cards are left
    /// visible.
    /// </summary>
    IEnumerator BattleResultAnim_Lose()
    {
        battleMask.SetActive(true);
        failVFX.SetActive(true);
        yield return new WaitForSeconds(failVFXDelay);
        StartCoroutine(CommonFunctions.Inst.DecHPSlider(myHPSlider, playerHP, 0, 0.5f));
        battleResult.gameObject.SetActive(true);
        battleMask.SetActive(false);
        RefreshScore();
    }

    /// <summary>
    /// This is the shared close callback. The enemies are refreshed only when the upgrade panel,
    /// the streak reward panel and the result popup are all inactive, so the panel that closes last
    /// triggers the refresh.
    /// </summary>
    public void CheckRefreshEnemy()
    {
        // 关闭即时增益窗口
        // 关闭连胜奖励窗口
        // 关闭战斗胜利窗口
        if (!upgrade.gameObject.activeSelf && !streakReward.gameObject.activeSelf && !battleResult.gameObject.activeSelf)
        {
            delayRefreshEnemy = StartCoroutine(DelayRefreshEnemy());
        }
    }

    public float showEnemyDelay = 0.5f;
    /// <summary>
    /// The wait lets the closing panels go away before the next enemies are drawn.
    /// </summary>
    IEnumerator DelayRefreshEnemy()
    {
        yield return new WaitForSeconds(showEnemyDelay);

        RefreshEnemyHero();
    }

    public void ShowStreakReward()
    {
        streakReward.gameObject.SetActive(true);
        // The panel is activated before its request is sent.
        streakReward.SendRequest();
    }

    private void HandleBattleEnd(YamenHandler.class_RetBody_Battle_hx battleRet)
    {
        if (battleBak != null)
        {
            // The end panel's count is heroMap.Count minus heroSn from the snapshot, for example 5
            // - 2 = 3, and no callback is passed.
            CommonObjects.Inst.yamen.Component.battleEnd.Show(battleRet.isWin, battleBak.heroid, battleBak.name, battleBak.heroMap.Count - battleBak.heroSn, null);

        }
        else
        {
            CommonObjects.Inst.yamen.Component.battleEnd.Show(battleRet.isWin, gvgbattleBak.heroid, gvgbattleBak.name, gvgbattleBak.heroMap.Count - gvgbattleBak.heroSn, null);

        }
        // The battle screen is hidden and the main yamen view shown; hiding this object also runs
        // OnDisable, which restores the previous BGM.
        CommonObjects.Inst.yamen.Component.battle.gameObject.SetActive(false);
        CommonObjects.Inst.yamen.Component.main.gameObject.SetActive(true);
    }

    private void HandleBattleEnd(YamenHandler.class_gvgRetBody_Battle_hx battleRet)
    {
        if (battleBak != null)
        {
            CommonObjects.Inst.yamen.Component.battleEnd.Show(battleRet.isWin, battleBak.heroid, battleBak.name, battleBak.heroMap.Count - battleBak.heroSn, null);

        }
        else
        {
            CommonObjects.Inst.yamen.Component.battleEnd.Show(battleRet.isWin, gvgbattleBak.heroid, gvgbattleBak.name, gvgbattleBak.heroMap.Count - gvgbattleBak.heroSn, null);

        }
        CommonObjects.Inst.yamen.Component.battle.gameObject.SetActive(false);
        CommonObjects.Inst.yamen.Component.main.gameObject.SetActive(true);
    }

    public void OnClick_Close()
    {
        CommonObjects.Inst.yamen.Component.main.gameObject.SetActive(true);
        CommonObjects.Inst.yamen.Component.battle.gameObject.SetActive(false);
        // After returning to the main view, the yamen component is asked to update.
        CommonObjects.Inst.yamen.Component.UpdateYamen();
    }

    public void OnClick_Upgrade()
    {
        upgrade.gameObject.SetActive(true);
    }

    /// <summary>
    /// True when the current mode's map exists and no store entry has the value 1, so an empty
    /// store counts as available. It returns false when no record is loaded.
    /// </summary>
    bool IsUpgradeAvailable()
    {
        bool isAvailable = false;

        if (RecordManager.rec != null)
        {
            if (CommonObjects.Inst.yamen.Component.kf == YamenKF.KF)//跨服异民
            {
                class_Record_gvgYamenMap_hx map = RecordManager.rec.gvgMap;
                if (map != null)
                {
                    isAvailable = true;
                    foreach (var kv in map.store)
                    {
                        if (kv.Value == 1)
                        {
                            isAvailable = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                class_Record_YamenMap_hx map = RecordManager.rec.yamenMap;
                if (map != null)
                {
                    isAvailable = true;
                    foreach (var kv in map.store)
                    {
                        if (kv.Value == 1)
                        {
                            isAvailable = false;
                            break;
                        }
                    }
                }
            }
        }

        return isAvailable;
    }
}
