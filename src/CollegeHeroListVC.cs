/*
 * Fills the college hero picker for one seat. It takes every hero key in the player record, sorts
 * them, and hands each one to a pooled card item together with the seat id. Cards come from the
 * UIItemAlloter on the same object, which is reset before each fill.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using M4u;
using System;
using XLua;

[Hotfix]
public class CollegeHeroListVC : M4uContextMonoBehaviour
{
    UIItemAlloter alloter;
    public int seatId;
    private void Awake()
    {
        alloter = this.GetComponent<UIItemAlloter>();
    }

    private void OnEnable()
    {
    }

    public void func_SetData_hx(int _seatId)
    {
        seatId = _seatId;
        func_Refresh_hx();
    }

    /// <summary>
    /// Comparison for List.Sort: heroes outside the college come first, then higher property first.
    /// For example, a with property 500 and b with 300, both outside the college, returns -1, so a
    /// comes before b.
    /// </summary>
    private int SortHero(string a, string b)
    {
        class_Record_Hero_hx hero_a = RecordManager.Inst.func_FindHeroRecord_hx(a);
        class_Record_Hero_hx hero_b = RecordManager.Inst.func_FindHeroRecord_hx(b);
        bool isCollege_a = RecordManager.Inst.IsHeroInCollege(a);
        bool isCollege_b = RecordManager.Inst.IsHeroInCollege(b);//是否在大学中
        if (isCollege_a && !isCollege_b)
        {//a在大学中，b不在，则a排在后面
            return 1;
        }
        if (!isCollege_a && isCollege_b)
        {//b在大学中，a不在，则b排在后面
            return -1;
        }
        //都在大学或都不在，则按战斗力排序
        if (hero_a.property > hero_b.property)
        {
            return -1;
        }
        if (hero_a.property < hero_b.property)
        {
            return 1;
        }
        return 0;
    }

    void func_Refresh_hx()
    {
        List<string> heroList = new List<string>();
        heroList = new List<string>(RecordManager.Inst.playerRecord.heroMap.Keys);

        //排序
        heroList.Sort(SortHero);

        // Resetting first frees every card, so cards left over from an earlier seat or a longer
        // list do not stay visible.
        alloter.ResetAllItems();
        for (int i = 0; i < heroList.Count; i++)
        {
            GameObject availableItem = alloter.FindAvailableItem();
            // If the alloter has no free item the hero is skipped, so the list can show fewer
            // cards than there are heroes.
            if (availableItem != null)
            {
                availableItem.SetActive(true);
                CollegeHeroCardVC heroRawImage = availableItem.GetComponent<CollegeHeroCardVC>();
                if (heroRawImage != null)
                {
                    heroRawImage.func_SetData_hx(heroList[i], seatId);
                }
            }
        }
    }


    int CompareVM_Asc(string h1, string h2)
    {
        return 0;
    }
}
