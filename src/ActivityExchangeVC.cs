/*
 * Lists every exchangeable hero of one exchange type under a title taken from that type's name,
 * with one ActivityExchangeItemVC for each config entry returned by FindByType.
 */
using M4u;
using System.Collections.Generic;
using UnityEngine;


[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityExchangeVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;

    int exchangeHeroType;

    M4uProperty<string> title = new M4uProperty<string>();
    public string Title { get { return title.Value; } set { title.Value = value; } }


    /// <summary>
    /// The type is stored before SetHeroList, which reads it to pick the entries.
    /// </summary>
    public void SetData(int _exchangeHeroType)
    {
        exchangeHeroType = _exchangeHeroType;

        Title = ConfigManager.Inst.config_HaloHero.GetTypeName(exchangeHeroType);

        SetHeroList();
    }



    void SetHeroList()
    {
        List<class_Config_HaloHero_hx.class_Entry_hx> heroes = ConfigManager.Inst.config_HaloHero.FindByType(exchangeHeroType);
        alloter.ResetAllItems();
        for (int i = 0; i < heroes.Count; i++)
        {
            GameObject go = alloter.MakeNewItem();
            ActivityExchangeItemVC vc = go.GetComponent<ActivityExchangeItemVC>();
            vc.SetData(heroes[i]);
        }
    }
}
