/*
 * Switches the hero screen between its list and detail panels and fills the list with hero cards.
 * Enabling the screen always returns to the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using M4u;
using UnityEngine.UI;

[XLua.Hotfix]
public class HeroVC : MonoBehaviour
{
    public HeroManager_HeroListVC heroList;
    public HeroDetailVC heroDetail;
    public UIItemAlloter alloter;
    private Transform heroCardParent;

    private void Awake()
    {
    }

    private void OnEnable()
    {
        this.ToList();
    }

    public void ToDetail()
    {
        CommonFunctions.Hide(this.heroList.gameObject);
        CommonFunctions.Show(this.heroDetail.gameObject);
        // Calls the detail panel's OnEnable directly to reset its sub-windows and select the first
        // tab.
        this.heroDetail.OnEnable();
    }

    public void ToList()
    {
        CommonFunctions.Show(this.heroList.gameObject);
        CommonFunctions.Hide(this.heroDetail.gameObject);
        this.UpdateHeroList();
    }

    public void UpdateHeroList(){
        // Without a player record the existing cards are left in place.
        if(RecordManager.Inst.playerRecord == null)
        {
            return;
        }
        this.alloter.ResetAllItems();
        List<string> sortedIds = new List<string>(RecordManager.Inst.playerRecord.heroMap.Keys);
        // Ids are sorted as strings, so "10" comes before "9".
        sortedIds.Sort();
        for(int i = 0; i < sortedIds.Count; ++i){
            GameObject item = this.alloter.MakeNewItem();
            HeroCardVC card = item.GetComponent<HeroCardVC>();
            // Naming each card after its hero id makes it findable by name.
            item.name = string.Format("HeroCard_{0}", sortedIds[i]);
            card.InitWithHeroId(sortedIds[i]);
        }
    }
}
