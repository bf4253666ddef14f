/*
 * Shows one hero book by id, looking it up in the config and binding its name and quality, with
 * quality shown as the star count.
 */
using M4u;
using UnityEngine;


[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ExchangeHeroBookVC : M4uContextMonoBehaviour
{
    string bookId;

    M4uProperty<string> name = new M4uProperty<string>();
    M4uProperty<int> star = new M4uProperty<int>();

    public string Name { get { return name.Value; } set { name.Value = value; } }
    public int Star { get { return star.Value; } set { star.Value = value; } }


    public void SetData(string _bookId)
    {
        bookId = _bookId;

        // The result is used without a null check, so the id must exist in the book config.
        class_Config_HeroBookEntry_hx cfg = ConfigManager.Inst.FindBook(bookId);
        Name = cfg.book_name;
        Star = cfg.quality;
    }
}
