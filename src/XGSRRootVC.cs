/*
 * Acts as the event's UI root. On enable it loads the battle config and opens only the main menu.
 * battle.Init runs before the panels are hidden, so battle's cfg is ready for later RefreshWeapon
 * calls from other panels.
 */
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class XGSRRootVC : MonoBehaviour
{
    public XGSRMainVC main;
    public XGSRBattleVC battle;
    public XGSRWeaponVC weapon;
    public XGSRStoreVC store;
    public XGSRRankVC rank;

    void OnEnable()
    {
        battle.Init();
        CommonFunctions.Show(main);
        CommonFunctions.SetActive(battle.gameObject, false);
        CommonFunctions.Hide(battle);
        CommonFunctions.Hide(weapon);
        CommonFunctions.Hide(store);
        CommonFunctions.Hide(rank);
    }

    private void OnDisable()
    {
    }
}
