/*
 * Drives the promotion panel: shows the current and next guanzhi level bonuses, whether promotion
 * is possible, and sends a promotion request on click. Awake creates its own PlayerVM and
 * subscribes OnChange to record changes; OnEnable refreshes and hides the celebrate effect.
 * OnChange refreshes the PlayerVM before reading levels from the config, and OnClick_Promotion
 * compares that PlayerVM's GuanzhiExp and NextExp.
 */
using System.Collections.Generic;
using UnityEngine;
using M4u;
using XLua;

[Hotfix]
public class PromotionVC : M4uContextMonoBehaviour
{
    // 升级特效播放
    public GameObject celebrate;

    // 官职属性
    public M4uProperty<string> currentLvBonus = new M4uProperty<string>();
    public M4uProperty<string> nextLvBonus = new M4uProperty<string>();
    public M4uProperty<string> nextLvName = new M4uProperty<string>();

    // 官职是否最高阶
    private M4uProperty<bool> isLevelUpEnable = new M4uProperty<bool>();
    private M4uProperty<bool> isMaxTitle = new M4uProperty<bool>();

    public PlayerVM Player { get; set; }

    // for Property---------

    public string CurrentLvBonus
    {
        get { return currentLvBonus.Value; }
        set { currentLvBonus.Value = value; }
    }

    public string NextLvBonus
    {
        get { return nextLvBonus.Value; }
        set { nextLvBonus.Value = value; }
    }

    public string NextLvName
    {
        get { return nextLvName.Value; }
        set { nextLvName.Value = value; }
    }

    // for if Button enable
    public bool IsLevelUpEnable
    {
        get
        {
            return isLevelUpEnable.Value;
        }
        set
        {
            isLevelUpEnable.Value = value;
        }
    }

    public bool IsMaxTitle
    {
        get
        {
            return isMaxTitle.Value;
        }
        set
        {
            isMaxTitle.Value = value;
        }

    }

    void Awake()
    {
        //init VMs
        Player = new PlayerVM();
        RecordManager.Inst.onRecordChange += OnChange;
    }

    void OnDestroy()
    {
        RecordManager.Inst.onRecordChange -= OnChange;
    }

    // Use this for initialization
    void OnEnable()
    {
        OnChange();

        celebrate.SetActive(false);
    }

    private void OnChange()
    {
        // Runs first so the values OnClick_Promotion compares match this refresh.
        Player.OnChange();

        if (RecordManager.Inst.playerRecord == null)
        {
            return;
        }

        int playerLevel = RecordManager.Inst.playerRecord.guanzhiLevel;
        int maxGuanzhiLv = ConfigManager.Inst.config_PlayerLevelTable.maxPlayerLevel;

        // At the top level the next level is the top level itself: with max 10, level 3 looks up 4
        // while level 10 looks up 10, so nextLevelCfg is still found and NextLvName shows the
        // current level's name.
        int nextLevelId = maxGuanzhiLv;

        if (playerLevel < maxGuanzhiLv)
        {
            nextLevelId = playerLevel + 1;
        }

        class_Config_PlayerLevelEntry_hx currentPlayerLevelCfg = ConfigManager.Inst.FindPlayerLevel(playerLevel);
        class_Config_PlayerLevelEntry_hx nextLevelCfg = ConfigManager.Inst.FindPlayerLevel(nextLevelId);

        IsMaxTitle = RecordManager.rec.guanzhiLevel >= ConfigManager.Inst.config_PlayerLevelTable.maxPlayerLevel;

        CurrentLvBonus = MakeGuanzhiBonusText(currentPlayerLevelCfg);

        // Only a missing next entry forces the button off; otherwise it is on when guanzhiExp
        // reaches the current level's next_exp, with no check against the top level here.
        if (nextLevelCfg != null)
        {
            NextLvName = nextLevelCfg.level_name;
            NextLvBonus = MakeGuanzhiBonusText(nextLevelCfg);

            // 检查是不是符合升级条件
            IsLevelUpEnable = RecordManager.rec.guanzhiExp >= currentPlayerLevelCfg.next_exp;
        }
        else
        {
            IsLevelUpEnable = false;
        }
    }

    /// <summary>
    /// Checks experience locally before sending; the handler callback acts only on a true result,
    /// showing a message and turning on the celebrate effect, which OnEnable turns off again. When
    /// experience is short a message naming that resource is shown and nothing is sent.
    /// </summary>
    public void OnClick_Promotion()
    {
        // 减少群众的代码读取成本，所以直接写成方法
        if (Player.GuanzhiExp >= Player.NextExp)
        {
            PromotionHandler _handler = new PromotionHandler((x) =>
            {
                if (x)
                {
                    MessageVC.Show("成功!");
                    celebrate.SetActive(true);
                }
            });
            _handler.func_Send_hx();
        }
        else
        {
            MessageVC.Show(string.Format("{0}不足", TextRes.Get("ResName_GuanzhiExp")));
        }
    }

    // Bonus text creator
    private string MakeGuanzhiBonusText(class_Config_PlayerLevelEntry_hx cfg)
    {
        // Builds one "n. text\n" line per bonus. A hero line comes first only when the level has
        // heroes and is not level 1, listing those found in the hero config; if none are found it
        // is left out and numbering starts at the resource lines. Four resource lines share
        // getres_limit and the salary line comes last, giving five or six lines.
        int id = 1;
        // multiple bonus text
        List<string> bonusEntries = new List<string>();

        // ==================================================================

        // level up to unlock hero 
        if ((cfg.heroList.Count > 0) && (cfg.player_level != 1))
        {
            string appendHeroString = string.Empty;

            for (int i = 0; i < cfg.heroList.Count; i++)
            {
                class_Config_HeroEntry_hx heroCfg = ConfigManager.Inst.FindHero(cfg.heroList[i]);
                if (heroCfg != null)
                {
                    // The separator goes in only after a first name, so ids missing from the
                    // config leave no stray commas.
                    if (appendHeroString != string.Empty)
                    {
                        appendHeroString += ", ";
                    }
                    appendHeroString += heroCfg.member_name;
                }
            }
            if (appendHeroString != string.Empty)
            {
                string heroString = string.Format("解锁弟子-{0}", appendHeroString);
                AddString(ref bonusEntries, ref id, heroString);
            }
        }

        // bonus1 （银钱）
        AddString(ref bonusEntries, ref id, string.Format("{0}累积上限提升至{1}", TextRes.Get("manage_res1"), cfg.getres_limit));

        // bonus2 （谷物）
        AddString(ref bonusEntries, ref id, string.Format("{0}累积上限提升至{1}", TextRes.Get("manage_res2"), cfg.getres_limit));

        // bonus3 （士兵）
        AddString(ref bonusEntries, ref id, string.Format("{0}累积上限提升至{1}", TextRes.Get("manage_res3"), cfg.getres_limit));

        // bonus4 （事务）
        AddString(ref bonusEntries, ref id, string.Format("{0}累积上限提升至{1}", TextRes.Get("FunName_Affair", "事务"), cfg.getres_limit));

        // bonus5 （奉禄）
        // 偷换逻辑，设计的时候为了让效果文字能排到第五行，所以写死
        AddString(ref bonusEntries, ref id, string.Format("每日{0}{1}{2}", TextRes.Get("FunName_Worship", "膜拜"), cfg.salary, TextRes.Get("ResName_Gold")));

        return string.Concat(bonusEntries.ToArray());
    }

    private void AddString(ref List<string> bonusEntries, ref int id, string str)
    {
        // Example: id 2 and "x" add "2. x\n" and leave id at 3.
        bonusEntries.Add(string.Format("{0}. {1}\n", id, str));
        id++;
    }
}
