/*
 * Fills a promotion report for one hero: the current and previous rank titles, the book level
 * limits derived from both ranks, the previous level limit and the previous rank's book
 * experience. SetData looks up the hero record, finds the level-limit entry matching the record
 * and the entry whose id is one lower, and copies their fields into bound properties.
 */
using M4u;
using UnityEngine;

/// <summary>
/// 进阶报告面板虚拟化
/// </summary>
[XLua.Hotfix]
public class HeroPromotionReportVC : M4uContextMonoBehaviour
{
    #region 数据绑定属性

    private M4uProperty<string> title = new M4uProperty<string>();

    private M4uProperty<string> prevTitle = new M4uProperty<string>();

    /// <summary>
    /// Holds the current entry's level minus 50.
    /// </summary>
    private M4uProperty<int>  bookLevelLimit = new M4uProperty<int>();

    private M4uProperty<int> prevBookLevelLimit = new M4uProperty<int>();

    private M4uProperty<int> prevLevelLimit = new M4uProperty<int>();

    private M4uProperty<int> promotionReward = new M4uProperty<int>();

    public HeroVM Hero { get; set; }

    public string Title
    {
        get
        {
            return this.title.Value;
        }
        set
        {
            this.title.Value = value;
        }
    }

    public string PrevTitle
    {
        get
        {
            return this.prevTitle.Value;
        }
        set
        {
            this.prevTitle.Value = value;
        }
    }

    // 图鉴将要达到的级别
    public int BookLevelLimit
    {
        get
        {
            return this.bookLevelLimit.Value;
        }
        set
        {
            this.bookLevelLimit.Value = value;
        }
    }
    // 上一次图鉴级别
    public int PrevBookLevelLimit
    {
        get
        {
            return this.prevBookLevelLimit.Value;
        }
        set
        {
            this.prevBookLevelLimit.Value = value;
        }
    }

    // 上一次进阶级别
    public int PrevLevelLimit
    {
        get
        {
            return this.prevLevelLimit.Value;
        }
        set
        {
            this.prevLevelLimit.Value = value;
        }
    }
    // 历战
    public int PromotionReward
    {
        get
        {
            return this.promotionReward.Value;
        }
        set
        {
            this.promotionReward.Value = value;
        }
    }

    #endregion 数据绑定属性

    // 是否已初始化
    private bool inited = false;

    /// <summary>
    /// 尝试初始化
    /// </summary>
    private void TryInit()
    {
        if (!this.inited)
        {
            this.inited = true;

            this.Hero = new HeroVM();
        }
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(string _heroId)
    {
        this.TryInit();
        class_Record_Hero_hx record = RecordManager.Inst.func_FindHeroRecord_hx(_heroId);
        // Heroes with a level limit of 100 or less leave every bound value unchanged, e.g. 100
        // returns here while 120 goes on.
        if (record == null || record.levelLimit <= 100)
        {
            return;
        }
        this.Hero.SetData(_heroId);
        Config_LevelLimitEntry cfg = ConfigManager.Inst.config_LevelLimitTable.func_FindWithLevelLimit_hx(record.levelLimit);
        // The previous rank is the entry whose id is one less, e.g. id 5 reads id 4.
        Config_LevelLimitEntry prevCfg = ConfigManager.Inst.config_LevelLimitTable.func_FindWithId_hx(cfg.id - 1);

        this.Title = cfg.name;
        this.PrevTitle = prevCfg.name;
        // Book levels sit 50 below the rank level: a level of 150 gives 100.
        this.BookLevelLimit = cfg.level - 50;
        this.PrevBookLevelLimit = prevCfg.level - 50;
        this.PrevLevelLimit = prevCfg.level;
        // The reward shown comes from the previous entry's bookexp, not the current one.
        this.PromotionReward = prevCfg.bookexp;
    }
}
