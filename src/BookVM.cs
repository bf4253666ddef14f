/*
 * View model for one hero's talent book that keeps its bound properties in step with the player
 * records. SetData stores the hero and book ids and reloads at once. After that, every record
 * change raised by RecordManager reloads it again through the weak subscription made in the
 * constructor. Each reload joins the book's config entry with the matching talent entry in the
 * hero record, then copies name, level, score, quality, upgrade costs, icon, upgrade item and
 * availability from them. Until SetData supplies both ids, reloads do nothing.
 */
using M4u;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class BookVM : M4uContext
{
    /// <summary>
    /// Kept so that the same delegate instance that was added can be removed from onRecordChange.
    /// </summary>
    WeakRecordHandler<BookVM> recordHandler;

    M4uProperty<string> name = new M4uProperty<string>();
    M4uProperty<int> level = new M4uProperty<int>();
    M4uProperty<Sprite> icon = new M4uProperty<Sprite>();
    M4uProperty<string> typeText = new M4uProperty<string>();
    M4uProperty<int> score = new M4uProperty<int>();
    M4uProperty<int> nextScore = new M4uProperty<int>();
    M4uProperty<int> quality = new M4uProperty<int>();
    M4uProperty<int> upgradeBookExp = new M4uProperty<int>();
    M4uProperty<float> scrollUpgradeRate = new M4uProperty<float>();
    M4uProperty<bool> isMaxLevel = new M4uProperty<bool>();
    M4uProperty<bool> isUpgradeAvailable = new M4uProperty<bool>();


    public string heroId;
    public string bookId;

    /// <summary>
    /// Indexed by book_type - 1, so type 1 maps to "Element1" and type 4 to "Element4".
    /// </summary>
    private string[] bookImages =
    {
        "Element1",
        "Element2",
        "Element3",
        "Element4"
    };

    /// <summary>
    /// Upgrade item ids per book type, indexed by book_type - 1 like bookImages; type 2 uses the
    /// second entry.
    /// </summary>
    private string[] bookUpgradeItem =
    {
        "dj048",
        "dj049",
        "dj050",
        "dj051"
    };

    /// <summary>
    /// 书籍升级消耗道具
    /// </summary>
    public ItemVM UpgradeItem { get; set; }

    public BookVM()
    {
        // Subscribes through a weak handler, which removes itself once the object is collected.
        // BookVM is a plain context, so OnDestroy is not called by Unity.
        recordHandler = new WeakRecordHandler<BookVM>(this, vm => vm.OnChange());
        RecordManager.Inst.onRecordChange += recordHandler.Invoke;
        // Creating UpgradeItem after subscribing is harmless: a reload during construction returns
        // early, because the ids are still null.
        UpgradeItem = new ItemVM();
    }

    //武力 1 智力 2 政治 3 魅力 4
    string GetTalentName(int _bookType)
    {
        // Types 1 to 4 select a localized attribute name. Other values leave it empty, so only the
        // suffix remains.
        string talentName = string.Empty;
        if (_bookType == 1)
        {
            talentName = TextRes.Get("PropName_Force");
        }
        else if (_bookType == 2)
        {
            talentName = TextRes.Get("PropName_Intelligence");
        }
        else if (_bookType == 3)
        {
            talentName = TextRes.Get("PropName_Political");
        }
        else if (_bookType == 4)
        {
            talentName = TextRes.Get("PropName_Charm");
        }
        return string.Format("{0}资质", talentName);
    }

    /// <summary>
    /// name
    /// </summary>
    public string Name
    {
        get { return name.Value; }
        set { name.Value = value; }
    }

    /// <summary>
    /// level
    /// </summary>
    public int Level
    {
        get { return level.Value; }
        set { level.Value = value; }
    }

    /// <summary>
    /// icon
    /// </summary>
    public Sprite Icon
    {
        get { return icon.Value; }
        set { icon.Value = value; }
    }

    /// <summary>
    /// typeText
    /// </summary>
    public string TypeText
    {
        get { return typeText.Value; }
        set { typeText.Value = value; }
    }

    /// <summary>
    /// score
    /// </summary>
    public int Score
    {
        get { return score.Value; }
        set { score.Value = value; }
    }

    /// <summary>
    /// nextScore
    /// </summary>
    public int NextScore
    {
        get { return nextScore.Value; }
        set { nextScore.Value = value; }
    }

    /// <summary>
    /// quality
    /// </summary>
    public int Quality
    {
        get { return quality.Value; }
        set { quality.Value = value; }
    }

    /// <summary>
    /// upgradeBookExp
    /// </summary>
    public int UpgradeBookExp
    {
        get { return upgradeBookExp.Value; }
        set { upgradeBookExp.Value = value; }
    }

    /// <summary>
    /// scrollUpgradeRate
    /// </summary>
    public float ScrollUpgradeRate
    {
        get { return scrollUpgradeRate.Value; }
        set { scrollUpgradeRate.Value = value; }
    }

    /// <summary>
    /// isMaxLevel
    /// </summary>
    public bool IsMaxLevel
    {
        get { return isMaxLevel.Value; }
        set { isMaxLevel.Value = value; }
    }

    /// <summary>
    /// convenient method.
    /// </summary>
    public bool IsUpgradeAvailable
    {
        get { return isUpgradeAvailable.Value; }
        set { isUpgradeAvailable.Value = value; }
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
        RecordManager.Inst.onRecordChange -= recordHandler.Invoke;
    }

    void OnChange()
    {
        // Guards against record-change reloads that arrive before SetData has been called.
        if (bookId == null || heroId == null)
        {
            return;
        }
        class_Config_HeroBookEntry_hx bookConfig = ConfigManager.Inst.FindBook(bookId);
        class_Record_Hero_hx heroRecord = RecordManager.Inst.func_FindHeroRecord_hx(heroId);

        // If the config entry or the hero record is missing, every property keeps its previous
        // value.
        if (bookConfig != null && heroRecord != null)
        {
            class_Record_HeroTalent_hx bookRecord = null;
            class_Record_HeroTalent_hx[] talentAry = heroRecord.talentMap;
            // Linear search by id: the first talent entry whose id equals bookId wins. If no entry
            // matches, all properties stay unchanged.
            for (int i = 0; i < talentAry.Length; i++)
            {
                if (talentAry[i].id == bookId)
                {
                    bookRecord = talentAry[i];
                    break;
                }
            }

            if (bookConfig != null && bookRecord != null)
            {
                Name = bookConfig.book_name;
                Level = bookRecord.level;
                TypeText = GetTalentName(bookConfig.book_type);
                Score = bookRecord.score;
                NextScore = bookRecord.nextScore;
                // book_type must be 1 to 4 here, because it indexes both bookImages and
                // bookUpgradeItem.
                Icon = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.bookImagePath, bookImages[bookConfig.book_type - 1]));
                Quality = bookRecord.quality;
                UpgradeBookExp = bookRecord.upgradeBookExp;
                ScrollUpgradeRate = bookRecord.scrollUpgradeRate; IsMaxLevel = bookRecord.isMaxLevel;
                UpgradeItem.SetData(bookUpgradeItem[bookConfig.book_type - 1]);
                // The talent record works out availability against the hero's current book
                // experience, so each reload re-evaluates it.
                IsUpgradeAvailable = bookRecord.IsUpgradeAvailable(heroRecord.bookExp);
            }
        }

    }
    /// <summary>
    /// Sets the data.
    /// </summary>
    /// <param name="_heroId">_hero.</param>
    /// <param name="_bookId">_book.</param>
    public void SetData(string _heroId, string _bookId)
    {
        heroId = _heroId;
        bookId = _bookId;
        // Reloads immediately instead of waiting for the next record change.
        OnChange();
    }
}
