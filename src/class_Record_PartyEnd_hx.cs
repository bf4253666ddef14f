/*
 * Serializable end-of-party result with player count, scores, joins, time and the seat list, using
 * the seat type from class_Record_PartyInst_hx.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_PartyEnd_hx
{
    #region 穩定欄位
    public int foes;            //玩家數量
    public int integral;        //當下分數
    public int up;              //最大積分
    #endregion

    #region//不明欄位
    public int score;           //場次積分
    public int joins;
    public long time;
    #endregion
    public List<class_Record_PartyInst_hx.class_SeatInfo_hx> joinMap;         //玩家列表by class_Record_PartyInst_hx
}
