using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The yamen screen's hero list, hidden when the yamen screen opens: one card per hero of the
/// record, to pick the hero that fights (join, or revenge, hunt or challenge against a player), or
/// to restore one that has fought already (module restore).
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenHeroListVC : MonoBehaviour, BattleHeroListVC.BattlHeroListInterface
{
    public UIItemAlloter alloter;

    YamenHandler.Module module;
    string userId = string.Empty;

    /// <summary>
    /// Opens the list for one request: the picked hero is sent with _module against the player
    /// _userId (empty for join).
    /// </summary>
    public void Show(YamenHandler.Module _module, string _userId)
    {
        module = _module;
        userId = _userId;
        gameObject.SetActive(true);
        RefreshList();
    }

    void RefreshList()
    {
        alloter.ResetAllItems();
        foreach (string heroId in RecordManager.rec.heroMap.Keys)
        {
            alloter.MakeNewItemAndGetComponent<BattleHeroListCardVC>().SetData(heroId, this);
        }
    }

    /// <summary>
    /// OUT的位置: the heroes that have fought already.
    /// </summary>
    List<string> OutMap()
    {
        if (CommonObjects.Inst.yamen.Component.kf == YamenKF.KF)//跨服异民
        {
            return RecordManager.rec.gvgMap.outMap;
        }
        return RecordManager.rec.yamenMap.outMap;
    }

    public bool checkHeroUsable(string heroId)
    {
        return !OutMap().Contains(heroId);
    }

    public bool checkHeroRestorable(string heroId)
    {
        return OutMap().Contains(heroId);
    }

    /// <summary>
    /// Sends the hero; the reply's map holds the battle, which the battle view then shows.
    /// </summary>
    public void chosenHero(string heroId)
    {
        YamenHandler handler = new YamenHandler(module, heroId, userId, string.Empty, string.Empty, (success, retBody) =>
        {
            if (success)
            {
                gameObject.SetActive(false);
                CommonObjects.Inst.yamen.Component.main.ShowBattle();
            }
        });
        handler.func_Send_hx();
    }

    public void restoreHero(string heroId)
    {
        YamenHandler handler = new YamenHandler(YamenHandler.Module.restore, heroId, string.Empty, string.Empty, string.Empty, (success, retBody) =>
        {
            if (success)
            {
                RefreshList();
            }
        });
        handler.func_Send_hx();
    }

    public void OnClick_Close()
    {
        gameObject.SetActive(false);
    }
}
