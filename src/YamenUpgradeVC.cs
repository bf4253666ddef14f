/*
 * Shows the upgrade wheel: blood, damage and crit bonuses, the player's HP bar and one button per
 * boost. OnChange reads all of these from the yamen record or the gvg record, depending on the
 * shared yamen view's kf mode, and then asks the battle view to refresh its HP. Closing hides the
 * panel and invokes del. PlayUpgradeAnim plays one of three tweens, refreshes midway and then
 * closes the same way.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using M4u;
using DG.Tweening;
using UnityEngine.UI;
using XLua;

/// <summary>
/// 升级转盘视图
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class YamenUpgradeVC : M4uContextMonoBehaviour
{
    /// <summary>
    /// Must hold at least as many buttons as the record's store has entries; button i shows the
    /// i-th boost after sorting.
    /// </summary>
    public YamenBoostVC[] boostButtons;

    public M4uProperty<int> blood = new M4uProperty<int>();
    M4uProperty<int> dmgBonus = new M4uProperty<int>();
    M4uProperty<int> critBonus = new M4uProperty<int>();
    public Toggle skipUpgrade;
    public delegate void Delegate();
    public Delegate del;
    public TextSlider myHPSlider;
    bool inited;
    /// <summary>
    /// Time the panel was last enabled, which OnClick_Close uses to ignore early clicks.
    /// </summary>
    float showedTime;
    public DOTweenAnimation skillUpgradeAnim;
    public DOTweenAnimation attackUpgradeAnim;
    public DOTweenAnimation hpUpgradeAnim;

    /// <summary>
    /// 角色
    /// </summary>
    public PlayerVM Player { get; set; }

    /// <summary>
    /// 血条
    /// </summary>
    public int Blood
    {
        get { return blood.Value; }
        set { blood.Value = value; }
    }

    /// <summary>
    /// 伤害加成百分比，如20
    /// </summary>
    public int DmgBonus
    {
        get { return dmgBonus.Value; }
        set { dmgBonus.Value = value; }
    }

    /// <summary>
    /// 暴击加成百分比，如20
    /// </summary>
    public int CritBonus
    {
        get { return critBonus.Value; }
        set { critBonus.Value = value; }
    }

    public void TryInit()
    {
        if (!inited)
        {
            inited = true;

            Player = new PlayerVM();
            
        }
    }

    private void OnEnable()
    {
        // Stamped before OnChange, so the close guard counts from the moment the panel appears.
        showedTime = Time.time;
        TryInit();
        OnChange();
    }

    public void OnChange()
    {
        // Also called here because OnChange is public and may run before OnEnable.
        TryInit();

        if (RecordManager.rec == null)
        {
            return;
        }

        if (CommonObjects.Inst.yamen.Component.kf == YamenKF.Yamen)
        {
            class_Record_YamenMap_hx record = RecordManager.rec.yamenMap;
            Blood = record.green;
            // allZero stays true only when no boost in the store has the value 1. Every button
            // receives it along with its own flag.
            bool allZero = true;
            List<string> boostIds = new List<string>(record.store.Keys);
            // Sorted by config level, so the button order does not depend on dictionary order.
            boostIds.Sort(this.SortStoreList);
            for (int i = 0; i < boostIds.Count; i++)
            {
                if (record.store[boostIds[i]] == 1)
                {
                    allZero = false;
                    break;
                }
            }
            for (int i = 0; i < boostIds.Count; i++)
            {
                // For example, store values 0, 1, 0 give allZero false and flag only the second
                // button.
                boostButtons[i].SetData(boostIds[i], allZero, record.store[boostIds[i]] == 1);
            }

            DmgBonus = record.battle.attack;
            CritBonus = record.battle.skill;

            if (RecordManager.rec != null)
            {
                myHPSlider.maxValue = RecordManager.rec.yamenMap.battle.selfInfo.hp;
                myHPSlider.Value = RecordManager.rec.yamenMap.battle.selfInfo.less;
            }

            CommonObjects.Inst.yamen.Component.battle.RefreshHP();
        }
        else
        {
            // The gvg branch repeats the same steps on the gvg record.
            class_Record_gvgYamenMap_hx record = RecordManager.rec.gvgMap;
            Blood = record.green;
            bool allZero = true;
            List<string> boostIds = new List<string>(record.store.Keys);
            boostIds.Sort(this.SortStoreList);
            for (int i = 0; i < boostIds.Count; i++)
            {
                if (record.store[boostIds[i]] == 1)
                {
                    allZero = false;
                    break;
                }
            }
            for (int i = 0; i < boostIds.Count; i++)
            {
                boostButtons[i].SetData(boostIds[i], allZero, record.store[boostIds[i]] == 1);
            }

            DmgBonus = record.battle.attack;
            CritBonus = record.battle.skill;

            if (RecordManager.rec != null)
            {
                myHPSlider.maxValue = RecordManager.rec.gvgMap.battle.selfInfo.hp;
                myHPSlider.Value = RecordManager.rec.gvgMap.battle.selfInfo.less;
            }

            CommonObjects.Inst.yamen.Component.battle.RefreshHP();
        }
    }

    /// <summary>
    /// Orders boost ids by config level, lowest first. Equal levels compare as equal, so List.Sort
    /// does not fix their relative order.
    /// </summary>
    int SortStoreList(string a, string b)
    {
        class_Config_YamenBoostTable_hx.Entry aa = ConfigManager.Inst.config_YamenBoostTable.Find(a);
        class_Config_YamenBoostTable_hx.Entry bb = ConfigManager.Inst.config_YamenBoostTable.Find(b);
        if (aa.level > bb.level)
            return 1;

        if (aa.level < bb.level)
            return -1;

        return 0;
    }

    public void OnClick_Close()
    {
        // Clicks within 0.5 s of the panel being enabled are ignored. The animation coroutine
        // closes after at least 2 s, so it passes this check.
        if (Time.time - showedTime < 0.5f)
        {
            return;
        }
        gameObject.SetActive(false);
        if (del != null)
        {
            del.Invoke();
        }
    }

    /// <summary>
    /// Type 1 plays the HP tween, 2 the skill tween and 3 the attack tween. Other values, or a
    /// missing tween, do nothing.
    /// </summary>
    public void PlayUpgradeAnim(int _type)
    {
        if (_type == 2 && skillUpgradeAnim != null)
        {
            StartCoroutine(PlayUpgradeAnimCoroutine(skillUpgradeAnim));
        }
        else if (_type == 3 && attackUpgradeAnim != null)
        {
            StartCoroutine(PlayUpgradeAnimCoroutine(attackUpgradeAnim));
        }
        else if (_type == 1 && hpUpgradeAnim != null)
        {
            StartCoroutine(PlayUpgradeAnimCoroutine(hpUpgradeAnim));
        }
    }

    /// <summary>
    /// The values refresh halfway through, after one anim duration. The panel closes after a second
    /// duration plus two seconds, as its close button does, so the battle view hears of it.
    /// </summary>
    IEnumerator PlayUpgradeAnimCoroutine(DOTweenAnimation anim)
    {
        anim.DOPlay();
        // With a 0.5 s tween, the values refresh at 0.5 s and the panel closes at 3 s.
        yield return new WaitForSeconds(anim.duration);
        OnChange();
        yield return new WaitForSeconds(anim.duration);
        yield return new WaitForSeconds(2.0f);
        OnClick_Close();
    }
}
