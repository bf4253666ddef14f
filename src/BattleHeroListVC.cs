using M4u;
using UnityEngine;

/// <summary>
/// The list of heroes to send into a boss fight: one card per hero of the record, each usable,
/// restorable or neither as the list's interface decides.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BattleHeroListVC : M4uContextMonoBehaviour
{
    /// <summary>
    /// What the screen that opens the list decides for each hero, and what it does when one is
    /// chosen or restored.
    /// </summary>
    public interface BattlHeroListInterface
    {
        bool checkHeroUsable(string heroId);

        bool checkHeroRestorable(string heroId);

        void chosenHero(string heroId);

        void restoreHero(string heroId);
    }

    public UIItemAlloter alloter;

    private BattlHeroListInterface listInterface;

    public void SetData(BattlHeroListInterface _interface)
    {
        listInterface = _interface;
        RefreshList();
    }

    /// <summary>
    /// Remakes the cards, so each shows what the interface says of its hero now.
    /// </summary>
    public void RefreshList()
    {
        alloter.ResetAllItems();
        if (null == listInterface || null == RecordManager.rec)
        {
            return;
        }

        foreach (var hero in RecordManager.rec.heroMap)
        {
            var card = alloter.MakeNewItemAndGetComponent<BattleHeroListCardVC>();
            if (null != card)
            {
                card.SetData(hero.Key, listInterface);
            }
        }
    }

    public void OnClick_Close()
    {
        gameObject.SetActive(false);
    }
}
