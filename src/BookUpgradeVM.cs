/*
 * Drives the book upgrade panel for one hero's book. UpdateWithBook loads the BookVM and HeroVM
 * created in Awake, and colours the two costs green when affordable and red otherwise. The two
 * click handlers check the same costs locally, then send a hero request for an item or
 * book-experience upgrade. On the reply they show a message and play a sound, and on success they
 * raise one reward entry per quality point.
 */
using M4u;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class BookUpgradeVM : M4uContextMonoBehaviour
{
    public AudioClip successAC;
    public AudioClip failedAC;
    /// <summary>
    /// BookVM Book.
    /// </summary>
    public BookVM Book { get; set; }

    /// <summary>
    /// HeroVM Hero.
    /// </summary>
    public HeroVM Hero { get; set; }

    public M4uProperty<Color> bookExpColor = new M4uProperty<Color>();
    public M4uProperty<Color> upgradeItemColor = new M4uProperty<Color>();

    public RewardRiser rewardRiser;
    /// <summary>
    /// Color bookExpColor
    /// </summary>
    public Color BookExpColor
    {
        get { return bookExpColor.Value; }
        set { bookExpColor.Value = value; }
    }

    /// <summary>
    /// Color itemColor
    /// </summary>
    public Color UpgradeItemColor
    {
        get { return upgradeItemColor.Value; }
        set { upgradeItemColor.Value = value; }
    }

    /// <summary>
    /// mutil Initiation.
    /// </summary>
    void Awake()
    {
        // Both models must exist before UpdateWithBook or the click handlers run, because those
        // dereference Book and Hero directly.
        Book = new BookVM();
        Hero = new HeroVM(string.Empty);
    }

    /// <summary>
    /// Update the with book.
    /// </summary>
    /// <param name="_heroId">H.</param>
    /// <param name="_bookId">_book.</param>
    public void UpdateWithBook(string _heroId, string _bookId)
    {
        Book.SetData(_heroId, _bookId);
        Hero.UpdateWithHeroId(_heroId);
        // For example, 120 book experience against a cost of 100 gives green, and 80 gives red.
        BookExpColor = Hero.BookExp >= Book.UpgradeBookExp ? Color.green : Color.red;
        UpgradeItemColor = Book.UpgradeItem.InventoryNumber >= 1 ? Color.green : Color.red;
    }

    void ShowPlus1()
    {
        rewardRiser.ClearItems();
        // One entry per quality point: quality 3 queues three entries before the rise starts.
        for (int i = 0; i < Book.Quality; i++)
        {
            rewardRiser.AddThing(string.Empty, 1);
        }
        rewardRiser.Rise();
    }

    /// <summary>
    /// OnClick_ItemUpgrade.
    /// </summary>
    public void OnClick_ItemUpgrade()
    {
        // The count is checked locally first, so no request goes out without at least one item
        // held.
        if (Book.UpgradeItem.InventoryNumber >= 1)
        {
            HeroHandler msg = new HeroHandler(HeroModule.mk_book_props, Hero.heroId, Book.bookId, (retType, retObj) =>
            {
                if (retType == false)
                {
                    //发送升级异常时回退道具数量
                    int number = Book.UpgradeItem.InventoryNumber;
                    // On failure, the held count minus one is written into propsMap before the
                    // record update call. With 4 items held, 3 is stored.
                    RecordManager.rec.propsMap[Book.UpgradeItem.itemId] = number - 1;
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                else
                {
                    ShowPlus1();
                }
                MessageVC.Show(retType == true ? "升级成功!!" : "升级失败");
                if (retType ==true && successAC != null)
                {
                    UISoundHelper.Inst.PlaySE(successAC);
                }
                else if (retType == false && failedAC != null)
                {
                    UISoundHelper.Inst.PlaySE(failedAC);
                }
            });
            msg.func_Send_hx();
        }
        else
        {
            MessageVC.Show("道具不足");
        }

    }


    /// <summary>
    /// OnClick_BookExpUpgrade.
    /// </summary>
    public void OnClick_BookExpUpgrade()
    {
        // Uses the same comparison as BookExpColor in UpdateWithBook, so the colour shown and this
        // check agree.
        if (Hero.BookExp >= Book.UpgradeBookExp)
        {
            HeroHandler msg = new HeroHandler(HeroModule.mk_book_exp, Hero.heroId, Book.bookId, (retType, retObj) =>
            {
                if (retType == true)
                {
                    ShowPlus1();
                }
                if (retType == true && successAC != null)
                {
                    UISoundHelper.Inst.PlaySE(successAC);
                }
                else if (retType == false && failedAC != null)
                {
                    UISoundHelper.Inst.PlaySE(failedAC);
                }
                MessageVC.Show(retType == true ? "升级成功!!" : "升级失败");
            });
            msg.func_Send_hx();
        }
        else
        {
            // The failure sound also plays here, when no request is sent at all.
            UISoundHelper.Inst.PlaySE(failedAC);
            MessageVC.Show("书籍经验不足");
        }

    }
}
