/*
 * Fills a card with one talent book of the current hero. Init looks the book up in the config by
 * name and in the current hero record's talent list by id. It then writes the name, level, talent
 * type, score, image and stars. If either lookup fails, the card keeps its earlier content.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class BookCardVC : MonoBehaviour {
    public Image image;
    public Text bookNameText;
    public Text bookLevelText;
    public Text talentTypeText;
    public Text talentValueText;
    public Transform starGroup;

    string heroName;
    string bookName;

    private string[] bookImages =
    {
        "Element1",
        "Element2",
        "Element3",
        "Element4"
    };

    //武力 1 智力 2 政治 3 魅力 4
    string GetTalentName(int _bookType)
    {
        // Types 1 to 4 pick a localized attribute name. Any other type leaves the name empty, so
        // only the suffix is returned.
        string talentName = string.Empty;
        if(_bookType == 1)
        {
            talentName = TextRes.Get("PropName_Force");
            
        }
        else if(_bookType == 2)
        {
            talentName = TextRes.Get("PropName_Intelligence");
            
        }
        else if(_bookType == 3)
        {
            talentName = TextRes.Get("PropName_Political");
            
        }
        else if(_bookType == 4)
        {
            talentName = TextRes.Get("PropName_Charm");
        }
        return string.Format("{0}资质", talentName);
    }

    public void Init(string _heroName, string _bookName)
    {
        heroName = _heroName;
        bookName = _bookName;
        class_Config_HeroBookEntry_hx bookConfig = ConfigManager.Inst.FindBook(_bookName);
        class_Record_HeroTalent_hx bookRecord = null;
        class_Record_HeroTalent_hx[] talentAry = RecordManager.Inst.currentHeroRecord.talentMap;
        for (int i = 0; i < talentAry.Length; i++)
        {
            if (talentAry[i].id == _bookName)
            {
                bookRecord = talentAry[i];
                break;
            }
        }

        // Both the config entry and the hero's talent entry are needed; a book the hero does not
        // hold changes nothing.
        if(bookConfig != null && bookRecord != null)
        {
            bookNameText.text = string.Format("《{0}》", bookConfig.book_name);
            bookLevelText.text = string.Format("Lv{0}", bookRecord.level);
            talentTypeText.text = GetTalentName(bookConfig.book_type);
            talentValueText.text = bookRecord.score.ToString();
            // book_type is 1-based: type 1 picks bookImages[0], "Element1", and type 4 the last
            // entry.
            image.sprite = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.bookImagePath, bookImages[bookConfig.book_type - 1]));
            SetStar(bookRecord.quality);
        }
    }

    /// <summary>
    /// Shows the first starNumber children of starGroup and hides the rest. For example, quality 3
    /// with five children leaves children 0 to 2 visible and 3 and 4 hidden. A value above the
    /// child count shows them all, and zero hides every star.
    /// </summary>
    void SetStar(int starNumber)
    {
        for(int i = 0;i<starGroup.childCount;i++)
        {
            bool isActive = i < starNumber;
            GameObject starObj = starGroup.GetChild(i).gameObject;
            if (starObj.activeSelf != isActive)
            {
                starObj.SetActive(isActive);
            }
        }
    }
}
