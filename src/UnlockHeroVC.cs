/*
 * Shows a hero to unlock with one card per book of that hero. SetData shows the object, stores the
 * id, updates the HeroVM made in Awake, then builds the book cards, which read that stored id.
 */
using UnityEngine;
using M4u;

/// <summary>
/// ViewModel for Unlock and recruit hero
/// </summary>
public class UnlockHeroVC : M4uContextMonoBehaviour
{
    public UIItemAlloter bookCardAlloter;

    public HeroVM Hero { get; set; }
    private string heroId;


    // Default-----------------------
    void Awake()
    {
        Hero = new HeroVM();
    }

    // 解锁武将
    public void SetData(string _heroId)
    {
        gameObject.SetActive(true);
        heroId = _heroId;
        Hero.UpdateWithHeroId(_heroId);
        SetBooksData();
    }

    // 解锁武将
    public void SetBooksData()
    {
        bookCardAlloter.ResetAllItems();
        class_Config_HeroEntry_hx heroCfg = ConfigManager.Inst.FindHero(heroId);

        string[] bookIds = heroCfg.member_book_list;
        for (int i = 0; i < bookIds.Length; ++i)
        {
            GameObject item = bookCardAlloter.MakeNewItem();
            M4uContextRoot context = item.GetComponent<M4uContextRoot>();
            // Cards may come back from the alloter with a BookVM already attached; one is created
            // only when missing.
            if (context.Context == null)
            {
                context.Context = new BookVM();
            }
            BookVM vm = (BookVM)context.Context;

            vm.SetData(heroId, bookIds[i]);
        }
    }
}
