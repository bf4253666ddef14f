/*
 * One hero card in the battle hero picker. Whether the hero can fight or be restored comes from
 * the list's interface, and the fight and restore actions go back to it. Restoring costs an item
 * named in the constant config and asks the player to confirm first. TryInit runs from both Awake
 * and SetData, so the view model and the item id exist whichever runs first.
 */
using M4u;
using UnityEngine;


[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BattleHeroListCardVC : M4uContextMonoBehaviour
{
    string restoreItem;

    bool inited = false;

    string heroId;
    BattleHeroListVC.BattlHeroListInterface listInterface;

    public HeroVM Hero { get; set; }

    public M4uProperty<bool> usable = new M4uProperty<bool>();
    public bool Usable { get { return usable.Value; } set { usable.Value = value; } }
    public M4uProperty<bool> restorable = new M4uProperty<bool>();
    public bool Restorable { get { return restorable.Value; } set { restorable.Value = value; } }



    private void TryInit()
    {
        if (!inited)
        {
            inited = true;

            // The view model starts empty and SetData later points it at a real hero with
            // UpdateWithHeroId.
            Hero = new HeroVM(string.Empty);
            restoreItem = ConstantConfigManager.Inst.GetValue<string>("DF_HERO_ONCE_AGAIN_BATTLE_PROPS");
        }
    }


    private void Awake()
    {
        TryInit();
    }


    public void SetData(string _heroId, BattleHeroListVC.BattlHeroListInterface _interface)
    {
        TryInit();

        heroId = _heroId;
        Hero.UpdateWithHeroId(heroId);

        listInterface = _interface;

        // Both flags are read once here; they change only when SetData runs again.
        Usable = listInterface.checkHeroUsable(heroId);
        Restorable = listInterface.checkHeroRestorable(heroId);
    }

    public void OnClick_Fight()
    {
        listInterface.chosenHero(heroId);
    }

    /// <summary>
    /// The list's restoreHero callback runs only if the player confirms the dialog.
    /// </summary>
    public void OnClick_Restore()
    {
        UseItemSingleVC.Show(restoreItem, "再次出战", delegate (bool yes, int useNumber)
        {
            if (yes)
            {
                listInterface.restoreHero(heroId);
            }
        });
    }

}
