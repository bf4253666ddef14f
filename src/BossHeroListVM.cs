/*
 * Lists every hero of the player as a boss battle card. On enable and on each sort toggle,
 * SetHeroes copies the hero ids from the player record and sorts them. SetData then hides all
 * children under the prefab's parent and fills one card per hero, in list order. It reuses
 * inactive clones and clones the prefab only when none is free. Heroes are ordered by fight power,
 * ascending or descending by AscSort, and heroes whose boss_heroMap state is 1 are placed after
 * all others.
 */
using M4u;
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;


[Hotfix(HotfixFlag.Stateless)]
public class BossHeroListVM : M4uContextMonoBehaviour
{
    /// <summary>
    /// 武将卡预制件
    /// </summary>
    public GameObject bossHeroCardPrefab;

    M4uProperty<bool> ascSort = new M4uProperty<bool>();
    /// <summary>
    /// 父物体 用于动态生成子物体
    /// </summary>
    Transform heroCardParent;
    /// <summary>
    /// 武将卡
    /// </summary>
    public List<BossHeroCardVC> cards = new List<BossHeroCardVC>();
    /// <summary>
    /// 武将列表
    /// </summary>
    public List<string> heroes = new List<string>();

    /// <summary>
    /// 是否为升序
    /// </summary>
    public bool AscSort
    {
        get { return ascSort.Value; }
        set { ascSort.Value = value; }
    }

    private void Awake()
    {
        // The prefab's parent serves as the card pool. The prefab stays hidden and is never handed
        // out as a card.
        heroCardParent = bossHeroCardPrefab.transform.parent;
        bossHeroCardPrefab.gameObject.SetActive(false);
        AscSort = true;
    }

    /// <summary>
    /// 对heroes列表按战力排序，状态为1的武将排在最后
    /// </summary>
    /// <param name="asc">true：按战力升序</param>
    public void SortHeroes(bool asc)
    {
        if (asc)
        {
            heroes.Sort(this.CompareVM_Asc);
        }
        else
        {
            heroes.Sort(this.CompareVM_Dec);
        }
    }

    /// <summary>
    /// State 1 outranks fight power, so such a hero sorts after every other state. Among equals,
    /// lower fight power comes first. For example, A (100), B (50, state 1) and C (200) sort to A,
    /// C, B.
    /// </summary>
    int CompareVM_Asc(string h1, string h2)
    {
        class_Record_Hero_hx heroRecord1 = RecordManager.Inst.func_FindHeroRecord_hx(h1);
        class_Record_Hero_hx heroRecord2 = RecordManager.Inst.func_FindHeroRecord_hx(h2);

        Dictionary<string, int> boss_heroMap = RecordManager.Inst.playerRecord.battleMap.boss_heroMap;
        bool h1StatIs1 = boss_heroMap.ContainsKey(h1) && boss_heroMap[h1] == 1;
        bool h2StatIs1 = boss_heroMap.ContainsKey(h2) && boss_heroMap[h2] == 1;

        if (h1StatIs1 && !h2StatIs1)
        {
            return 1;
        }
        else if (!h1StatIs1 && h2StatIs1)
        {
            return -1;
        }

        if (heroRecord1.fightPower > heroRecord2.fightPower)
        {
            return 1;
        }
        else if (heroRecord1.fightPower < heroRecord2.fightPower)
        {
            return -1;
        }

        return 0;
    }

    /// <summary>
    /// Same state rule as the ascending comparer, but higher fight power comes first: A (100), B
    /// (50, state 1) and C (200) sort to C, A, B.
    /// </summary>
    int CompareVM_Dec(string h1, string h2)
    {
        class_Record_Hero_hx heroRecord1 = RecordManager.Inst.func_FindHeroRecord_hx(h1);
        class_Record_Hero_hx heroRecord2 = RecordManager.Inst.func_FindHeroRecord_hx(h2);

        Dictionary<string, int> boss_heroMap = RecordManager.Inst.playerRecord.battleMap.boss_heroMap;
        bool h1StatIs1 = boss_heroMap.ContainsKey(h1) && boss_heroMap[h1] == 1;
        bool h2StatIs1 = boss_heroMap.ContainsKey(h2) && boss_heroMap[h2] == 1;

        if (h1StatIs1 && !h2StatIs1)
        {
            return 1;
        }
        else if (!h1StatIs1 && h2StatIs1)
        {
            return -1;
        }

        if (heroRecord1.fightPower > heroRecord2.fightPower)
        {
            return -1;
        }
        else if (heroRecord1.fightPower < heroRecord2.fightPower)
        {
            return 1;
        }

        return 0;
    }

    private void OnEnable()
    {
        SetHeroes();
        SetData();
    }

    public void SetHeroes()
    {
        // With no player record, the previous list and order are kept.
        if (RecordManager.Inst.playerRecord == null)
        {
            return;
        }
        heroes.Clear();
        Dictionary<string, class_Record_Hero_hx> heroMap = RecordManager.Inst.playerRecord.heroMap;
        heroes = new List<string>(heroMap.Keys);

        SortHeroes(AscSort);
    }

    /// <summary>
    /// 设置武将卡
    /// </summary>
    public void SetData()
    {
        // Hiding all children first makes every existing clone available to FindAvailableHeroCard.
        ResetAllHeroCard();
        for (int i = 0; i < heroes.Count; i++)
        {
            // Each card is activated right after SetData, so the next search skips it and takes
            // the next inactive child.
            GameObject cardObj = FindAvailableHeroCard();
            if (cardObj != null)
            {
                BossHeroCardVC cardVC = cardObj.GetComponent<BossHeroCardVC>();
                if (cardVC != null)
                {
                    cardVC.SetData(heroes[i]);
                    cards.Add(cardVC);
                    cardObj.gameObject.SetActive(true);
                    // Moves the card to position i among its siblings, so the on-screen order
                    // follows the sorted list.
                    cardObj.transform.SetSiblingIndex(i);
                }
            }
        }
    }

    private void ResetAllHeroCard()
    {
        for (int i = heroCardParent.transform.childCount, j = 0; j < i; j++)
        {
            Transform item = heroCardParent.GetChild(j);
            item.gameObject.SetActive(false);
        }

        cards.Clear();
    }

    /// <summary>
    /// Returns the first inactive child that is not the prefab. New clones go under the same
    /// parent, so the pool grows to the largest hero count seen.
    /// </summary>
    private GameObject FindAvailableHeroCard()
    {
        for (int i = heroCardParent.transform.childCount, j = 0; j < i; j++)
        {
            Transform item = heroCardParent.GetChild(j);
            if (item.gameObject != bossHeroCardPrefab && !item.gameObject.activeSelf)
            {
                return item.gameObject;
            }
        }
        //如果没有可用的武将卡，就创建一个
        GameObject obj = GameObject.Instantiate(bossHeroCardPrefab, heroCardParent);
        return obj;
    }

    /// <summary>
    /// 点击排序切换按钮
    /// </summary>
    public void OnClick_Sort()
    {
        // Flips the order and rebuilds the whole list from the records.
        AscSort = !AscSort;
        SetHeroes();
        SetData();
    }
}
